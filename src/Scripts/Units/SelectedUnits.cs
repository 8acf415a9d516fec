using System.Collections.Generic;
using UnityEngine;

namespace Beltenex
{
    /// <summary>
    /// The units that the player takes to the battle
    /// </summary>
    public class SelectedUnits : MonoBehaviour
    {
        [SerializeField]
        private List<AIUnitStateMachine> m_selectedUnits;

        // Getters
        public List<AIUnitStateMachine> selectedUnits
        {
            get
            {
                return m_selectedUnits;
            }
        }

        // Unity methods

        private void Awake()
        {
            ReferencesHolder.selectedUnits = this;
        }
    }
}

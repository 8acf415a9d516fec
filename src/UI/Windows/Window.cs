using UnityEngine;
using UnityEngine.UI;

namespace Beltenex
{
    /// <summary>
    /// A popup window with its button, it starts closed
    /// </summary>
    public class Window : MonoBehaviour
    {
        [SerializeField]
        private Button m_button;

        // Getters
        public Button button
        {
            get
            {
                return m_button;
            }
        }

        // Unity methods

        private void Start()
        {
            gameObject.SetActive(false);
        }

        // Methods

        /// <summary>
        /// Opens the window, then calls the action
        /// </summary>
        public void Show(System.Action onShown)
        {
            gameObject.SetActive(true);
            onShown();
        }
    }
}

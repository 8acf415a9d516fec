using UnityEngine;

namespace Beltenex
{
    /// <summary>
    /// One soldier: while the game is playing it walks to its destination and stops there
    /// </summary>
    public class AIUnitStateMachine : MonoBehaviour
    {
        [SerializeField]
        private float m_speed = 2f;

        public Vector3 destination;
        public Team unitTeam;
        public int unitLevel;

        private bool m_arrived;

        // Getters
        public Vector3 targetPos
        {
            get
            {
                return transform.position;
            }
        }

        // Unity methods

        private void Update()
        {
            GameManager gameManager = ReferencesHolder.gameManager;

            if (m_arrived || gameManager.gameState != GameState.Playing)
            {
                return;
            }

            transform.position = Vector3.MoveTowards(transform.position, destination, m_speed * Time.deltaTime);

            if (Vector3.Distance(transform.position, destination) == 0)
            {
                m_arrived = true;

                // An AI unit at its destination is at the player's base

                if (unitTeam == Team.AI)
                {
                    gameManager.LevelFailed();
                }
            }
        }

        // Methods

        /// <summary>
        /// Readies a spawned unit to walk to its destination
        /// </summary>
        public void Initialize()
        {
            m_arrived = false;
        }
    }
}

/*
 * Sends the player's queued units out of the pool one at a time, but only while the game is
 * Playing. LoadUnits copies the list and zeroes the timer, so the first unit goes out on the first
 * Playing frame and each later one m_spawnDelay seconds after the one before. Each spawn places
 * the pooled instance at the spawn point, aims it at the enemy base and marks it Player. It also
 * adds the unit to GameManager.playerUnits and calls Initialize to clear its arrived flag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Beltenex
{
    /// <summary>
    /// Marches the player's units out, one after the other, to the AI castle
    /// </summary>
    public class UnitGeneration : MonoBehaviour
    {
        [SerializeField]
        private Transform m_spawnPoint;

        [SerializeField]
        private Transform m_enemyBase;

        [SerializeField]
        private float m_spawnDelay = 1f;

        private List<AIUnitStateMachine> m_units = new List<AIUnitStateMachine>();
        private float m_timer;

        // Unity methods

        private void Awake()
        {
            ReferencesHolder.unitGeneration = this;
        }

        private void Update()
        {
            GameManager gameManager = ReferencesHolder.gameManager;

            // The timer does not count down while the game is not Playing, so a pause delays the
            // next unit by the time spent paused.
            if (gameManager.gameState != GameState.Playing || m_units.Count == 0)
            {
                return;
            }

            m_timer -= Time.deltaTime;

            if (m_timer > 0)
            {
                return;
            }

            GameObject spawned = PoolSystem.Beltenex.Spawn(m_units[0].gameObject, m_spawnPoint.position);
            AIUnitStateMachine unit = spawned.GetComponent<AIUnitStateMachine>();
            m_units.RemoveAt(0);
            m_timer = m_spawnDelay;

            unit.destination = m_enemyBase.position;
            unit.unitTeam = Team.Player;
            gameManager.playerUnits.Add(unit);
            unit.Initialize();
        }

        // Methods

        /// <summary>
        /// Takes the player's units to march out while the game is playing
        /// </summary>
        public void LoadUnits(List<AIUnitStateMachine> units)
        {
            // The copy keeps later changes to the caller's list out of the queue.
            m_units = new List<AIUnitStateMachine>(units);
            m_timer = 0;
        }
    }
}

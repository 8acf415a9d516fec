/*
 * Runs the AI base. While the game is playing, Update steps through m_actions as a looping script
 * of waits and unit spawns. Units come from the pool at m_spawnPoint, head for the object tagged
 * PlayerBase and are added to the GameManager's enemyUnits list. m_timer holds the delay after
 * each spawn and pauses the script until it runs out. Separately, a coroutine checks every
 * m_dangerZoneUpdate seconds whether any player unit's target lies within m_dangerZoneRadius. If
 * one does, it gives the castle the player's material and reports the level complete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Beltenex
{
    public class AIBaseController : MonoBehaviour
    {
        [SerializeField]
        private List<AIAction> m_actions;

        [SerializeField]
        private Transform m_spawnPoint;

        [SerializeField]
        [Range(0, 20)]
        private float m_dangerZoneRadius = 1f;

        [SerializeField]
        [Range(0, 1)]
        private float m_dangerZoneUpdate = 0.2f;

        /// <summary>
        /// Seconds left before any action runs again. It is set from a spawn's delay and blocks
        /// Wait, RandomSpawn and Spawn alike.
        /// </summary>
        private float m_timer;
        private int m_actionIndex;
        private Transform m_playerBase;
        private MeshRenderer m_render;
        private GameManager m_gameManager;

        // Getters
        public List<AIAction> actions
        {
            get
            {
                return m_actions;
            }
        }

        // Unity methods

        void Start()
        {
            // The player base is found once, by tag. Every spawned unit is sent to its position as
            // it stands at spawn time.
            m_playerBase = GameObject.FindGameObjectWithTag("PlayerBase").transform;
            m_gameManager = ReferencesHolder.gameManager;
            m_render = GetComponent<MeshRenderer>();

            // Start the coroutine

            StartCoroutine(CO_FindTargets());
        }

        private void Update()
        {
            // If we are not playing the nothing to do

            if (m_gameManager.gameState == GameState.GameOver || m_gameManager.gameState == GameState.Pause ||
                m_gameManager.gameState == GameState.UpgradingUnits)
            {
                // Spawning is paused in GameOver, Pause and UpgradingUnits, but the danger-zone
                // coroutine keeps running in those states.
                return;
            }

            // If we reach the final index then we need to repeat level everyhting

            if (m_actionIndex == m_actions.Count)
            {
                // On wrapping, every action's timer is cleared so that Wait and RandomSpawn
                // actions last their full time again.
                m_actionIndex = 0;

                for (int i = 0; i < m_actions.Count; i++)
                {
                    m_actions[i].timer = 0;
                }
            }

            // If we have to wait then just wait

            if (m_timer > 0)
            {
                m_timer -= Time.deltaTime;
                return;
            }
            
            // Here we decide what to do

            if (m_actions[m_actionIndex].actionType == AI_ActionType.Wait)
            {
                // A Wait action adds frame time to its own timer until it reaches time, then gives
                // way to the next action.
                m_actions[m_actionIndex].timer += Time.deltaTime;

                if (m_actions[m_actionIndex].timer >= m_actions[m_actionIndex].time)
                {
                    m_actionIndex++;
                }
            }
            else if (m_actions[m_actionIndex].actionType == AI_ActionType.RandomSpawn)
            {
                m_actions[m_actionIndex].timer += Time.deltaTime;

                // For example, with time 10 and a single entry with delay 2, each spawn adds 2 to
                // the timer plus one frame, so about five units spawn before the action ends.
                if (m_actions[m_actionIndex].timer >= m_actions[m_actionIndex].time)
                {
                    Debug.Log("ending random action");
                    m_actionIndex++;
                    return;
                }
                
                // Random.Range on ints excludes the upper bound, so any entry in unitSpawnData can
                // be picked.
                int index = Random.Range(0, m_actions[m_actionIndex].unitSpawnData.Count);
                SpawnUnit(m_actions[m_actionIndex].unitSpawnData[index].unit, m_actions[m_actionIndex].lvl);
                m_timer = m_actions[m_actionIndex].unitSpawnData[index].delay;
                m_actions[m_actionIndex].timer += m_actions[m_actionIndex].unitSpawnData[index].delay;

            }
            else if (m_actions[m_actionIndex].actionType == AI_ActionType.Spawn)
            {
                // A Spawn action uses only the first unitSpawnData entry and advances at once. Its
                // delay then holds back whatever action comes next.
                SpawnUnit(m_actions[m_actionIndex].unitSpawnData[0].unit, m_actions[m_actionIndex].lvl);
                m_timer = m_actions[m_actionIndex].unitSpawnData[0].delay;
                m_actionIndex++;
            }
        }

        // Methods

        private void SpawnUnit(AIUnitStateMachine unit, int lvl)
        {
            GameObject spawned = Beltenex.PoolSystem.Beltenex.Spawn(unit.gameObject, m_spawnPoint.position);
            AIUnitStateMachine spawnedComponent = spawned.GetComponent<AIUnitStateMachine>();

            spawnedComponent.destination = m_playerBase.position;
            // Spawned units face the same way as the base's forward axis.
            spawnedComponent.transform.rotation = Quaternion.LookRotation(transform.forward);
            m_gameManager.enemyUnits.Add(spawnedComponent);
            
            // Team and level are set before Initialize so the unit can use them during setup.
            spawnedComponent.unitTeam = Team.AI;
            spawnedComponent.unitLevel = lvl;
            spawnedComponent.Initialize();
        }

        private void ChangeCastleTeam()
        {
            Material[] materials = m_render.materials;
            materials[1] = m_gameManager.playerCastleMaterial;
            m_render.materials = materials;

            m_gameManager.LevelComplete();
        }

        private void FindTargets()
        {
            List<AIUnitStateMachine> playerUnits = m_gameManager.playerUnits;

            if(playerUnits.Count == 0)
            {
                return;
            }

            for (int i = 0; i < playerUnits.Count; i++)
            {
                // Null entries and units on the AI team are skipped. The distance is measured to
                // the unit's targetPos, not to where the unit is now.
                if (playerUnits[i] != null && playerUnits[i].unitTeam != Team.AI)
                {
                    float distance = Vector3.Distance(transform.position, playerUnits[i].targetPos);

                    if (distance <= m_dangerZoneRadius)
                    {
                        // The first qualifying unit ends the check, so one unit inside the radius
                        // is enough.
                        ChangeCastleTeam();
                        return;
                    }
                }
            }
        }

        private IEnumerator CO_FindTargets()
        {
            while (true)
            {
                FindTargets();
                yield return new WaitForSeconds(m_dangerZoneUpdate);
            }
        }

        private void OnDrawGizmosSelected()
        {
            Color init = Gizmos.color;
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, m_dangerZoneRadius);
        }
    }

    // Helper classes

    [System.Serializable]
    public class AIAction
    {
        public AI_ActionType actionType;
        public List<UnitSpawnData> unitSpawnData;
        public float time;
        public int lvl;

        [HideInInspector]
        public float timer;
    }

    [System.Serializable]
    public class UnitSpawnData
    {
        public AIUnitStateMachine unit;
        public float delay;
    }
}

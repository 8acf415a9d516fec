/*
 * Runs the main menu. Two screens and the settings button slide sideways by one screen width, and
 * the second screen's level containers animate in one after another. Start marks three unit types
 * as unlocked. It jumps straight to the level screen when a finished battle has set SHOW_LEVELS.
 * Awake resets timeScale and starts the menu music.
 */
using GoogleMobileAds;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Beltenex
{
    /// <summary>
    /// Principal menu manager where we control the menu ui and the music
    /// </summary>
    public class MainMenuManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_screen_1;

        [SerializeField]
        private GameObject m_screen_2;
        [SerializeField]
        private GameObject settingsButton;

        public GameObject loading;
        public const float moveTime = 0.3f;

        [SerializeField]
        private float m_levelsAnimDelay = 0.1f;

        [SerializeField]
        private List<LevelsContainer> m_levelsContainers;


        void Awake()
        {
            // Undoes the timeScale of 0 left by a battle's result window.
            Time.timeScale = 1;

            Singleton<MusicManager>.instance.PlayMenuMusic();
            loading.SetActive(false);
        }

        void Start()
        {
            PlayerPrefs.SetInt("Archer_UNLOCKED", 1);
            PlayerPrefs.SetInt("Warrior_UNLOCKED", 1);
            PlayerPrefs.SetInt("Calvalry_UNLOCKED", 1);

            // A zero-length tween places the second screen one screen width right of the first.
            // Its completion then checks SHOW_LEVELS, clearing it so the jump happens only once.
            LeanTween.moveX(m_screen_2, m_screen_1.transform.position.x + Screen.width, 0).setOnComplete(
                () =>
                {
                    if (PlayerPrefs.GetInt("SHOW_LEVELS") == 1)
                    {
                        PlayerPrefs.SetInt("SHOW_LEVELS", 0);
                        MoveToSecondPage();
                    }
                });
        }

        // methods

        public void Exit()
        {
            System.GC.Collect();
            Application.Quit();
        }

        private void ShowLevelsContainers()
        {
            // The banner is requested when the level list appears. GameManager hides it when a
            // battle starts.
            Beltenex.Singleton<Beltenex.ADManager>.instance.RequestBanner(GoogleMobileAds.Api.AdPosition.Bottom);

            for (int i = 0; i < m_levelsContainers.Count; i++)
            {
                // Delays grow with the index. With 0.1, containers start at 0, 0.1, 0.2 seconds
                // and so on.
                m_levelsContainers[i].Show(m_levelsAnimDelay * i);
            }
        }

        /// <summary>
        /// Move from page 1 of the menu to the page 2
        /// </summary>
        public void MoveToSecondPage()
        {
            // All three objects shift by the same Screen.width, so they keep their positions
            // relative to each other and MoveToFirstPage reverses the move exactly.
            LeanTween.moveX(settingsButton, settingsButton.transform.position.x - Screen.width, moveTime);
            LeanTween.moveX(m_screen_1, m_screen_1.transform.position.x - Screen.width, moveTime);
            LeanTween.moveX(m_screen_2, m_screen_2.transform.position.x - Screen.width, moveTime).setOnComplete(() =>
            {
                ShowLevelsContainers();
            });
        }

        /// <summary>
        /// Move from page 2 of the menu to the page 1
        /// </summary>
        public void MoveToFirstPage()
        {
            LeanTween.moveX(settingsButton, settingsButton.transform.position.x + Screen.width, moveTime);
            LeanTween.moveX(m_screen_1, m_screen_1.transform.position.x + Screen.width, moveTime);
            LeanTween.moveX(m_screen_2, m_screen_2.transform.position.x + Screen.width, moveTime).setOnComplete(() =>
            {
                for (int i = 0; i < m_levelsContainers.Count; i++)
                {
                    m_levelsContainers[i].Hide();
                }
            });
        }
    }
}

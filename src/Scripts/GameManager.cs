/*
 * Holds the match state and wiring for a battle scene. Awake registers this object in
 * ReferencesHolder, finds the result, tutorial, upgrade and ads UI by tag, and starts in
 * UpgradingUnits. StartGame then switches to Playing. LevelComplete and LevelFailed share the
 * lvlDone guard, write the PlayerPrefs keys the main menu reads, count toward an interstitial ad,
 * and open a result window whose button loads scene 0. Debug builds also draw a smoothed
 * frame-time readout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Beltenex
{
    /// <summary>
    /// Principal Game Manager class
    /// </summary>   
    public class GameManager : MonoBehaviour
    {
        // inspector properties

        [SerializeField]
        private Material m_playerCastleMaterial;

        [SerializeField]
        private Material m_AICastleMaterial;

        [SerializeField]
        private float m_adsPanelTravelDistance = 50;

        [SerializeField]
        private float m_adsPanelTravelTime = 5;

        /// <summary>
        /// The number of finished levels counted in PlayerPrefs before an interstitial is shown;
        /// see ViewInterstitial.
        /// </summary>
        [SerializeField]
        int WinOrLoseToAds = 2;

        // priv vars

        private GameState m_gameState;
        private SelectedUnits m_selectedUnits;
        private UnitGeneration m_unitGeneration;
        private List<AIUnitStateMachine> m_playerUnits = new List<AIUnitStateMachine>();
        private List<AIUnitStateMachine> m_enemyUnits = new List<AIUnitStateMachine>();

        private GameObject m_upgradeUnitsUI;
        private Window m_levelCompleteWindow;
        private Window m_levelFailedWindow;
        private Window m_tutorialWindow;

        private GameObject m_adsPanel;

        /// <summary>
        /// The smoothed frame time in seconds, used only by the debug readout in OnGUI.
        /// </summary>
        private float deltaTime = 0.0f;
        /// <summary>
        /// Set by the first result of a level, so a second LevelComplete or LevelFailed call is
        /// ignored until CancelLvlDone clears it.
        /// </summary>
        private bool lvlDone = false;

        public bool TutorialIsDone = true;

        const string ppKeyAds = "winCount";

        // getters
        public GameState gameState
        {
            get
            {
                return m_gameState;
            }
        }

        // getters

        public List<AIUnitStateMachine> playerUnits
        {
            get
            {
                return m_playerUnits;
            }
        }

        public List<AIUnitStateMachine> enemyUnits
        {
            get
            {
                return m_enemyUnits;
            }
        }

        public Material playerCastleMaterial
        {
            get { return m_playerCastleMaterial; }
        }

        public Material AICastleMaterial
        {
            get { return m_AICastleMaterial; }
        }

        // unity methods

        private void Awake()
        {
            // This runs in Awake so that other components can read ReferencesHolder.gameManager in
            // their own Start, as AIBaseController does.
            ReferencesHolder.gameManager = this;
            m_levelCompleteWindow = GameObject.FindGameObjectWithTag("LevelCompleteWindow").GetComponent<Window>();
            m_levelFailedWindow = GameObject.FindGameObjectWithTag("LevelFailedWindow").GetComponent<Window>();
            m_tutorialWindow = GameObject.FindGameObjectWithTag("TutorialWindow").GetComponent<Window>();
            m_upgradeUnitsUI = GameObject.FindGameObjectWithTag("UpgradeUnitsUI");
            m_adsPanel = GameObject.FindGameObjectWithTag("ADS_Panel");

            Beltenex.Singleton<Beltenex.ADManager>.instance.RequestBanner(GoogleMobileAds.Api.AdPosition.Bottom);
            // The match opens on the upgrade screen. AIBaseController does no spawning in this
            // state.
            m_gameState = GameState.UpgradingUnits;
        }
        void Update()
        {
            if (!Debug.isDebugBuild)
                return;
            // This is a moving average that covers 10% of the gap each frame. For example, a
            // stored 0.020 and a new frame of 0.030 give 0.021.
            deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        }

        void OnGUI()
        {
            if (!Debug.isDebugBuild)
                return;

            int w = Screen.width, h = Screen.height;

            GUIStyle style = new GUIStyle();

            // Integer math sizes the label at 2% of screen height. For example, h = 1080 gives
            // 2160 / 100 = 21 pixels.
            Rect rect = new Rect(0, 0, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = Color.green;
            float msec = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;
            string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
            GUI.Label(rect, text, style);
        }

        private void Start()
        {        
            m_selectedUnits = ReferencesHolder.selectedUnits;
            m_unitGeneration = ReferencesHolder.unitGeneration;

            // Clearing runtime listeners first leaves the button with exactly one handler that
            // returns to the menu.
            m_levelFailedWindow.button.onClick.RemoveAllListeners();
            m_levelFailedWindow.button.onClick.AddListener(() =>
            {
                LoadMainMenu();
            });

            m_levelCompleteWindow.button.onClick.RemoveAllListeners();
            m_levelCompleteWindow.button.onClick.AddListener(() =>
            {
                LoadMainMenu();
            });

            Singleton<MusicManager>.instance.PlayBattleMusic();
        }

        // methods

        public void StartGame()
        {
            if (!TutorialIsDone)
                return;

            Singleton<ADManager>.instance.HideBanner();
            Beltenex.Singleton<Beltenex.ADManager>.instance.RequestInterstitial();

            // The int range 1 to 11 excludes 11, giving values 1 to 10. rnd >= 5 matches six of
            // them, so the ads panel shows 60% of the time.
            int rnd = UnityEngine.Random.Range(1, 11);
            int WantToShow = 5;
            if (rnd >= WantToShow)
            {
                m_adsPanel.SetActive(true);
                // The panel slides right by m_adsPanelTravelDistance over m_adsPanelTravelTime
                // seconds and is hidden when the tween ends.
                LeanTween.moveX(m_adsPanel, m_adsPanel.transform.position.x + m_adsPanelTravelDistance, m_adsPanelTravelTime).setOnComplete(
                    () =>
                    {
                        m_adsPanel.SetActive(false);
                    });
            }
            else
            {
                m_adsPanel.SetActive(false);
            }

            m_unitGeneration.LoadUnits(m_selectedUnits.selectedUnits);
            m_upgradeUnitsUI.SetActive(false);
            // Switching to Playing is what lets AIBaseController start its action script.
            m_gameState = GameState.Playing;
        }

        public void LevelComplete()
        {
            if (lvlDone)
                return;

            lvlDone = true;

            // MainMenuManager reads this flag to open straight on the level page after a battle.
            PlayerPrefs.SetInt("SHOW_LEVELS", 1);

            ViewInterstitial();

            // Marks this scene's level as completed under a key built from the scene name.
            PlayerPrefs.SetInt("LEVEL_" + SceneManager.GetActiveScene().name, 1);

            Singleton<MusicManager>.instance.PlayWinSound();
            m_levelCompleteWindow.Show(() =>
            {
                // The game is frozen once the window has finished showing. MainMenuManager sets
                // timeScale back to 1.
                Time.timeScale = 0;
            });

            Invoke("CancelLvlDone", 3f);
        }

        public void LevelFailed()
        {
            if (lvlDone)
                return;

            lvlDone = true;

            PlayerPrefs.SetInt("SHOW_LEVELS", 1);

            ViewInterstitial();

            Singleton<MusicManager>.instance.PlayFailSound();
            m_levelFailedWindow.Show(() =>
            {
                Time.timeScale = 0;
            });

            Invoke("CancelLvlDone", 3f);
        }

        private void CancelLvlDone()
        {
            lvlDone = false;
        }

        /// <summary>
        /// let the user load the main menu
        /// </summary>
        public void LoadMainMenu()
        {
            SceneManager.LoadScene(0);
        }

        private void ViewInterstitial()
        {
            // With WinOrLoseToAds at 2, the first call stores 1, the second stores 2, and the
            // third resets the count to 0 and shows the ad. After that, every third result shows
            // one.
            if (PlayerPrefs.HasKey(ppKeyAds))
            {
                int AdsCount = PlayerPrefs.GetInt(ppKeyAds);

                if (AdsCount >= WinOrLoseToAds)
                {
                    PlayerPrefs.SetInt(ppKeyAds, 0);
                    Beltenex.Singleton<Beltenex.ADManager>.instance.ShowInterstitial();
                }
                else
                {
                    PlayerPrefs.SetInt(ppKeyAds, ++AdsCount);
                }
            }
            else
            {
                PlayerPrefs.SetInt(ppKeyAds, 1);
            }
        }
    }
}

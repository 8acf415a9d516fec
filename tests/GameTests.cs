using System.Collections.Generic;
using System.Linq;
using Beltenex.Constants;
using Beltenex.EventSystem;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Beltenex.Example.Scenes;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Beltenex.Tests
{
    // One test for each thing the game does, through the example's scenes; then the rules they rest on
    public class GameTests
    {
        private static GameManager Game => ReferencesHolder.gameManager;

        private static GameObject UnitPrefab => ReferencesHolder.selectedUnits.selectedUnits[0].gameObject;

        private static string CastleBanner => Object.FindObjectOfType<AIBaseController>().GetComponent<MeshRenderer>().materials[1].name;

        private static void Open(int scene)
        {
            // Engine, prefs and random state are static, so each test starts from a cleared world
            // and seed 1 to make Random.Range draws repeatable.
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            Random.InitState(1);
            Register();
            SceneManager.LoadScene(scene);
            // LoadScene only records the scene; this frame loads it.
            Engine.Frame(0.02f);
        }

        private static void Run(float seconds)
        {
            // Steps are 0.02 s each, and the float sum can add one frame, so 0.32 s runs 16 or 17
            // frames.
            for (float time = 0; time < seconds; time += 0.02f)
                Engine.Frame(0.02f);
        }

        private static float X(string name) => Find(name).position.x;

        private static float Scale(string name) => Find(name).localScale.x;

        /// <summary>
        /// Index 0 carries the music, index 1 the button sounds.
        /// </summary>
        private static AudioSource Audio(int index) => Singleton<MusicManager>.instance.GetComponents<AudioSource>()[index];

        private static void ClickLoadsTheMenu(string button)
        {
            Click(button);
            // The scene load waits for the next frame.
            Run(0.02f);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void MainMenuOpensAndAfterALevelOnTheLevelsPage()
        {
            Open(0);
            Assert.Equal(("Menu theme", true), (Audio(0).clip.name, Audio(0).isPlaying));
            Assert.False(Object.FindObjectOfType<MainMenuManager>().loading.activeSelf);
            Assert.All(new[] { "Archer", "Warrior", "Calvalry" }, unit => Assert.Equal(1, PlayerPrefs.GetInt(unit + "_UNLOCKED")));
            Run(0.02f);
            Assert.Equal(640 + 1280, X("Screen2"));

            // This flag makes the menu open on the levels page, and the menu clears it once used.
            PlayerPrefs.SetInt("SHOW_LEVELS", 1);
            SceneManager.LoadScene(0);
            Run(1);
            Assert.Equal((-640f, 640f), (X("Screen1"), X("Screen2")));
            Assert.Equal(0, PlayerPrefs.GetInt("SHOW_LEVELS"));
        }

        [Fact]
        public void MenuPagesSlideAndShowTheLevelsADelayApart()
        {
            Open(0);
            Run(0.02f);
            MainMenuManager menu = Object.FindObjectOfType<MainMenuManager>();
            menu.MoveToSecondPage();
            Run(0.32f);
            Assert.Equal((-1280f, -640f, 640f), (X("Settings"), X("Screen1"), X("Screen2")));
            // Levels2 is still at scale 0 after 0.32 s but at 1 after 0.12 s more, so the levels
            // grow one after another.
            Assert.Equal((1f, 0f), (Scale("Levels1"), Scale("Levels2")));
            Run(0.12f);
            Assert.Equal(1, Scale("Levels2"));
            Assert.Equal((Values.ANDROID_BANNER_ID, AdPosition.Bottom), (BannerView.current.adUnitId, BannerView.current.position));

            menu.MoveToFirstPage();
            Run(0.32f);
            Assert.Equal((0f, 640f, 1920f), (X("Settings"), X("Screen1"), X("Screen2")));
            Assert.Equal((0f, 0f), (Scale("Levels1"), Scale("Levels2")));
        }

        [Fact]
        public void LevelButtonShowsLoadingAndOpensItsLevel()
        {
            Open(0);
            Click("Level1");
            Assert.True(Object.FindObjectOfType<MainMenuManager>().loading.activeSelf);
            Run(0.02f);
            Assert.Equal("Level1", SceneManager.GetActiveScene().name);
            Assert.NotNull(Object.FindObjectOfType<GameManager>());
        }

        [Fact]
        public void BattleStartsBehindTheTutorialAndTheUnitsMarch()
        {
            Open(1);
            Assert.Equal((GameState.UpgradingUnits, "Battle theme", false), (Game.gameState, Audio(0).clip.name, BannerView.current.hidden));
            // While the tutorial is not done, StartGame leaves the state unchanged.
            Game.TutorialIsDone = false;
            Game.StartGame();
            Assert.Equal(GameState.UpgradingUnits, Game.gameState);

            Game.TutorialIsDone = true;
            // The seed is set again so that Start makes the same first draw; the ads panel shows
            // when it is 5 to 10.
            Random.InitState(1);
            bool adsShown = Random.Range(1, 11) >= 5;
            Random.InitState(1);
            Click("Start");
            Assert.True(BannerView.current.hidden);
            Assert.Equal((Values.ANDROID_INTERSTATIAL_ID, true), (InterstitialAd.current.adUnitId, InterstitialAd.current.loaded));
            Assert.Null(GameObject.FindGameObjectWithTag("UpgradeUnitsUI"));
            Assert.Equal(adsShown, GameObject.FindGameObjectWithTag("ADS_Panel") != null);
            Assert.Equal(GameState.Playing, Game.gameState);
            Run(1.5f);
            Assert.Equal(2, Game.playerUnits.Count);
            Assert.All(Game.playerUnits, unit => Assert.True(unit.unitTeam == Team.Player && unit.destination.x == 20 && unit.targetPos.x > 1));
        }

        [Fact]
        public void AiScriptSpawnsItsActionsInOrderAndRepeatsOnlyWhilePlaying()
        {
            Open(1);
            Run(2);
            Assert.Empty(Game.enemyUnits);
            // With no units selected the player spawns nothing, so only the AI script runs.
            ReferencesHolder.selectedUnits.selectedUnits.Clear();
            Game.StartGame();
            Run(0.9f);
            Assert.Empty(Game.enemyUnits);
            Run(0.2f);
            AIUnitStateMachine first = Assert.Single(Game.enemyUnits);
            Assert.Equal((1, Team.AI, 0f), (first.unitLevel, first.unitTeam, first.destination.x));
            Assert.InRange(first.targetPos.x, 18.8f, 19f);

            Run(8.5f);
            // A level-1 unit, then level-2 units, then level 1 again shows the script restarting
            // from its first action.
            Assert.Matches("^12+12*$", string.Concat(Game.enemyUnits.Select(unit => unit.unitLevel)));
        }

        [Fact]
        public void TakingTheCastleCompletesTheLevel()
        {
            Open(1);
            Click("Start");
            Run(8);
            Assert.Equal("Player banner", CastleBanner);
            Assert.Equal((1, 1), (PlayerPrefs.GetInt("LEVEL_Level1"), PlayerPrefs.GetInt("SHOW_LEVELS")));
            // A level end pauses the game by setting timeScale to 0.
            Assert.Equal(("Level complete", 0f), (Audio(0).lastOneShot.name, Time.timeScale));
            ClickLoadsTheMenu("LevelCompleteWindowButton");
        }

        [Fact]
        public void AnEnemyAtThePlayerBaseFailsTheLevel()
        {
            Open(1);
            ReferencesHolder.selectedUnits.selectedUnits.Clear();
            Game.StartGame();
            Run(15);
            Assert.Equal(("Level failed", 0f), (Audio(0).lastOneShot.name, Time.timeScale));
            ClickLoadsTheMenu("LevelFailedWindowButton");
        }

        [Fact]
        public void EveryThirdLevelEndShowsTheInterstitial()
        {
            Open(1);
            for (int end = 1; end <= 3; end++)
            {
                Game.StartGame();
                Game.LevelComplete();
                // winCount counts modulo 3: the third end resets it to 0 and shows the
                // interstitial.
                Assert.Equal((end % 3, end == 3), (PlayerPrefs.GetInt("winCount"), InterstitialAd.current.shown));
                SceneManager.LoadScene(1);
                Run(0.02f);
            }
        }

        [Fact]
        public void MusicSwitchAndButtonSoundsWithOneMusicManager()
        {
            Open(0);
            MusicManager music = Singleton<MusicManager>.instance;
            music.musicOn = false;
            // The switch is stored as the string form of the bool.
            Assert.Equal((false, "False"), (Audio(0).isPlaying, PlayerPrefs.GetString("MUSIC_ON", null)));
            music.musicOn = true;
            Assert.True(Audio(0).isPlaying);
            Click("Play");
            Assert.Equal(("Click", 0f), (Audio(1).clip.name, Audio(1).time));
            Run(0.04f);
            Click("Back");
            // A click while the sound is still playing leaves it running, so its time stays above
            // zero.
            Assert.True(Audio(1).time > 0);
            Run(0.02f);
            Click("Back");
            Assert.Equal(0, Audio(1).time);

            SceneManager.LoadScene(1);
            Run(0.1f);
            // The manager carries over the scene load, and no second one remains.
            Assert.Same(music, Assert.Single(Object.FindObjectsOfType<MusicManager>()));
            Click("Upgrade");
            Assert.Equal("Upgrade", Audio(1).clip.name);
            music.musicOn = false;
            SceneManager.LoadScene(0);
            Run(0.02f);
            // The music-off choice holds across the scene load.
            Assert.False(Audio(0).isPlaying);
        }

        [Fact]
        public void EventManagerDeliversToItsListenersOnly()
        {
            Open(0);
            List<object> first = new List<object>(), second = new List<object>();
            EventManager.OnEvent toFirst = (sender, type, args) => first.Add(args);
            EventManager events = EventManager.instance;
            events.AddListener(EventTypes.LevelComplete, toFirst);
            events.AddListener(EventTypes.LevelComplete, (sender, type, args) => second.Add(args));
            events.TriggerEvent(EventTypes.LevelComplete, null, 1);
            events.TriggerEvent(EventTypes.LevelFailed, null, 2);
            // Event 2 goes to another type, so no list gets it; after RemoveEvent nobody gets
            // event 4.
            events.RemoveListener(EventTypes.LevelComplete, toFirst);
            events.TriggerEvent(EventTypes.LevelComplete, null, 3);
            events.RemoveEvent(EventTypes.LevelComplete);
            events.TriggerEvent(EventTypes.LevelComplete, null, 4);
            Assert.Equal(new object[] { 1 }, first);
            Assert.Equal(new object[] { 1, 3 }, second);
        }

        [Fact]
        public void BillboardMirrorsAndFacesTheCamera()
        {
            Open(1);
            Transform billboard = Object.FindObjectOfType<LookToCamera>().transform;
            // The billboard is mirrored on x.
            Assert.Equal(-1, billboard.localScale.x);
            Run(0.02f);
            Vector3 toCamera = Camera.main.transform.position - billboard.position;
            // Dividing by the magnitude makes the camera direction a unit vector, comparable with
            // forward.
            Assert.True(Vector3.Distance(billboard.forward, toCamera * (1 / toCamera.magnitude)) < 1e-4);
        }

        private class Selector : GenericScrollSelector<Button>
        {
            public Button reported;

            protected override void OnSelectionChange(Button item) => reported = item;
        }

        // Both selectors over items 220 apart from contentX, flung at the velocity while touched; returns the generic one
        private static Selector Fling(float contentX, int items, float velocity)
        {
            Engine.Reset();
            Screen.width = 1280;
            Selector selector = null;
            Engine.AddScene("Scroll", () =>
            {
                // The generic row starts half a row (items × 110, 550 for five) left of the plain
                // one.
                ScrollRect generic = Scroll("Generic", contentX - items * 110, items);
                selector = generic.gameObject.AddComponent<Selector>();
                GridLayoutGroup grid = generic.gameObject.AddComponent<GridLayoutGroup>();
                grid.cellSize = new Vector2(200, 200);
                grid.spacing = new Vector2(20, 0);
                // Engine.Set fills the selectors' private fields, which a scene would otherwise
                // supply.
                Engine.Set(selector, "m_scroll", generic);
                Engine.Set(selector, "m_grid", grid);
                TouchArea touch = generic.gameObject.AddComponent<TouchArea>();
                Engine.Set(selector, "m_touchArea", touch);
                ScrollSelection plain = generic.gameObject.AddComponent<ScrollSelection>();
                Engine.Set(plain, "m_scroll", Scroll("Plain", contentX, items));
                Engine.Set(plain, "m_touchArea", touch);
            });
            SceneManager.LoadScene(0);
            Engine.Frame(0.02f);
            // Held touch: neither selector may snap while the finger is down.
            Object.FindObjectOfType<TouchArea>().OnPointerDown(null);
            // Both rows get the same fling, so both must end on the same item.
            Object.FindObjectsOfType<ScrollRect>().ToList().ForEach(scroll => scroll.velocity = new Vector2(velocity, 0));
            Run(4);
            return selector;
        }

        private static void Release()
        {
            Object.FindObjectOfType<TouchArea>().OnPointerUp(null);
            // After release, one second lets the content slow and snap.
            Run(1);
        }

        private static ScrollRect Scroll(string name, float contentX, int items)
        {
            ScrollRect scroll = new GameObject(name).AddComponent<ScrollRect>();
            scroll.content = (RectTransform)new GameObject(name + "Content", typeof(RectTransform)).transform;
            scroll.content.position = new Vector3(contentX, 0, 0);
            for (int i = 0; i < items; i++)
            {
                GameObject item = new GameObject(name + i, typeof(RectTransform), typeof(Button));
                item.transform.SetParent(scroll.content);
                item.transform.localPosition = new Vector3(i * 220, 0, 0);
            }
            return scroll;
        }

        [Fact]
        public void ScrollSelectorsCentreTheClosestItemOnceAFlingSlows()
        {
            Selector selector = Fling(0, 5, 700);
            // No snap has happened during the held fling.
            Assert.NotEqual(640, X("Plain1"), 0);
            Release();
            // 640 is the middle of the 1280-wide screen.
            Assert.Equal(640, X("Generic1"), 2);
            Assert.Equal(640, X("Plain1"), 2);
            Assert.Equal(Find("Generic1").GetComponent<Button>(), selector.reported);
            Assert.Same(selector.reported, selector.currentSelection);
        }

        [Fact]
        public void DebugBuildDrawsTheFrameTime()
        {
            Open(1);
            GUI.lastText = null;
            Run(0.1f);
            Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", GUI.lastText);
        }

        [Fact]
        public void ExitQuitsTheApplication()
        {
            Open(0);
            bool quit = false;
            System.Action onQuit = () => quit = true;
            // quitting is a static event, so the handler is removed before the next test.
            Application.quitting += onQuit;
            Click("Exit");
            Application.quitting -= onQuit;
            Assert.True(quit);
        }

        [Fact]
        public void OnlyAPlayerUnitInsideTheDangerZoneTakesTheCastle()
        {
            Open(1);
            AIUnitStateMachine unit = PoolSystem.Beltenex.Spawn(UnitPrefab, new Vector3(18.9f, 0, 0)).GetComponent<AIUnitStateMachine>();
            Game.playerUnits.Add(unit);
            // At 18.9 the player unit is still outside the danger zone, so the banner stays.
            Run(0.3f);
            Assert.Equal("AI banner", CastleBanner);
            unit.transform.position = new Vector3(19.5f, 0, 0);
            unit.unitTeam = Team.AI;
            // Inside the zone an AI unit leaves the castle as it was.
            Run(0.3f);
            Assert.Equal("AI banner", CastleBanner);
            unit.unitTeam = Team.Player;
            Run(0.3f);
            Assert.Equal("Player banner", CastleBanner);
        }

        [Fact]
        public void ALevelEndIsNotRepeatedWithinThreeSeconds()
        {
            Open(1);
            Game.LevelComplete();
            Game.LevelFailed();
            Assert.Equal(("Level complete", 1), (Audio(0).lastOneShot.name, PlayerPrefs.GetInt("winCount")));
            // The level end set timeScale to 0, and it goes back to 1 so time passes for the
            // three-second wait.
            Time.timeScale = 1;
            Run(2.9f);
            // At 2.9 s a second end is still ignored; at 3.1 s it goes through.
            Game.LevelFailed();
            Assert.Equal("Level complete", Audio(0).lastOneShot.name);
            Run(0.2f);
            Game.LevelFailed();
            Assert.Equal(("Level failed", 2), (Audio(0).lastOneShot.name, PlayerPrefs.GetInt("winCount")));
        }

        [Fact]
        public void PoolHandsBackAnInactiveInstance()
        {
            Open(1);
            GameObject first = PoolSystem.Beltenex.Spawn(UnitPrefab, Vector3.zero);
            Assert.NotSame(first, PoolSystem.Beltenex.Spawn(UnitPrefab, Vector3.zero));
            first.SetActive(false);
            // The inactive instance is reused, activated again and moved to the new position.
            Assert.Same(first, PoolSystem.Beltenex.Spawn(UnitPrefab, new Vector3(5, 0, 0)));
            Assert.Equal((true, 5f), (first.activeSelf, first.transform.position.x));
        }

        [Fact]
        public void ScrollSnapPicksOnlyItemsOnScreen()
        {
            // Plain items sit at 1300 and 1520, past the 1280-wide screen, so there is no item on
            // screen to pick.
            Fling(1300, 2, 2);
            Release();
            // Plain item 6 sits at -640 + 6 × 220 = 680, the on-screen item closest to the 640
            // middle.
            Fling(-640, 8, 2);
            Release();
            Assert.Equal(640, X("Generic6"), 1);
            Assert.Equal(640, X("Plain6"), 1);
        }
    }
}

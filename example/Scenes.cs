// Builds the objects that the scene files of the main menu and of Level1 hold, with their fields set.
using System.Collections.Generic;
using System.Linq;
using Beltenex.EventSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beltenex.Example
{
    public static class Scenes
    {
        /// <summary>
        /// Sets the screen and registers the main menu (0) and Level1 (1)
        /// </summary>
        public static void Register()
        {
            // Objects placed at x 640 sit at half of this 1280 width.
            Screen.width = 1280;
            Screen.height = 720;
            // The build methods are handed over as delegates; they are not run here.
            Engine.AddScene("MainMenu", BuildMenu);
            Engine.AddScene("Level1", BuildLevel);
        }

        /// <summary>
        /// The main menu scene
        /// </summary>
        public static void BuildMenu()
        {
            BuildCommon();
            Make("EventManager").AddComponent<EventManager>();
            MainMenuManager menu = Make("MainMenuManager").AddComponent<MainMenuManager>();
            GameObject screen1 = Make("Screen1", null, 640);
            GameObject screen2 = Make("Screen2", null, 640);
            // Play and Exit sit on page 1 and Back on page 2; each is bound to the MainMenuManager
            // instance made just above.
            MakeButton("Play", screen1, menu.MoveToSecondPage);
            MakeButton("Exit", screen1, menu.Exit);
            MakeButton("Back", screen2, menu.MoveToFirstPage);
            // Make sets the parent before the position, so 440 is a world x: with Screen2 at 640
            // the local x is -200, and Levels2 below gets +200.
            LevelsContainer levels1 = Make("Levels1", screen2.transform, 440).AddComponent<LevelsContainer>();
            // The button gets no listener here, because LevelsContainer's Awake gives each child
            // button one that loads the scene named like the button. The name must therefore be
            // Level1.
            MakeButton("Level1", levels1.gameObject, null);
            LevelsContainer levels2 = Make("Levels2", screen2.transform, 840).AddComponent<LevelsContainer>();
            // Engine.Set fills private serialized fields by their names, in place of what a scene
            // file would store.
            Engine.Set(menu, "m_screen_1", screen1);
            Engine.Set(menu, "m_screen_2", screen2);
            Engine.Set(menu, "settingsButton", MakeButton("Settings", null, null).gameObject);
            Engine.Set(menu, "m_levelsContainers", new List<LevelsContainer> { levels1, levels2 });
            menu.loading = Make("Loading");
        }

        /// <summary>
        /// The scene of Level1: the player's base on the left, the AI castle on the right
        /// </summary>
        public static void BuildLevel()
        {
            BuildCommon();
            foreach (string tag in new[] { "LevelCompleteWindow", "LevelFailedWindow", "TutorialWindow" })
            {
                // Each window's object carries a tag equal to its name, and FindGameObjectWithTag
                // finds it only while the window is active.
                Window window = Make(tag, null, 640, tag).AddComponent<Window>();
                // The button is named as the tag plus Button, so Program clicks
                // LevelCompleteWindowButton to leave a completed level.
                Engine.Set(window, "m_button", MakeButton(tag + "Button", window.gameObject, null));
            }
            GameObject upgradeUI = Make("UpgradeUnitsUI", null, 640, "UpgradeUnitsUI");
            MakeButton("Upgrade", upgradeUI, null).gameObject.tag = "UpgradeUnitButton";
            GameObject adsPanel = Make("AdsPanel", null, 0, "ADS_Panel");
            GameObject playerBase = Make("PlayerBase", null, 0, "PlayerBase");
            GameObject castle = Make("AICastle", null, 20);

            // The second argument is m_speed in units per second. A unit leaving the player spawn
            // at x 1 for the castle at x 20 covers 19 units, which takes 4.75 s at the Archer's
            // speed of 4.
            AIUnitStateMachine archer = MakeUnit("Archer", 4);
            AIUnitStateMachine warrior = MakeUnit("Warrior", 3);
            AIUnitStateMachine goblin = MakeUnit("Goblin", 1.5f);
            AIUnitStateMachine orc = MakeUnit("Orc", 1);
            // Only the Archer and the Warrior are the player's selection; the Goblin and the Orc
            // appear only in the AI's actions.
            Engine.Set(Make("SelectedUnits").AddComponent<SelectedUnits>(), "m_selectedUnits", new List<AIUnitStateMachine> { archer, warrior });
            UnitGeneration generation = Make("UnitGeneration").AddComponent<UnitGeneration>();
            Engine.Set(generation, "m_spawnPoint", Make("PlayerSpawn", playerBase.transform, 1).transform);
            Engine.Set(generation, "m_enemyBase", castle.transform);

            AIBaseController ai = castle.AddComponent<AIBaseController>();
            // AISpawn is at world x 19, so its local x under the castle at 20 is -1.
            Engine.Set(ai, "m_spawnPoint", Make("AISpawn", castle.transform, 19).transform);
            // There are three actions in list order: a Wait with time 1, a Spawn of one Goblin,
            // and a RandomSpawn listing the Goblin and the Orc.
            Engine.Set(ai, "m_actions", new List<AIAction>
            {
                new AIAction { actionType = AI_ActionType.Wait, time = 1 },
                new AIAction { actionType = AI_ActionType.Spawn, lvl = 1, unitSpawnData = new List<UnitSpawnData> { new UnitSpawnData { unit = goblin, delay = 2 } } },
                new AIAction { actionType = AI_ActionType.RandomSpawn, lvl = 2, time = 3, unitSpawnData = new List<UnitSpawnData> { new UnitSpawnData { unit = goblin, delay = 1 }, new UnitSpawnData { unit = orc, delay = 1.5f } } }
            });
            // This one Material instance goes both into the castle's second slot and into
            // GameManager's m_AICastleMaterial. Program prints the name in slot 1 to see which
            // banner the castle shows.
            Material aiBanner = new Material { name = "AI banner" };
            castle.AddComponent<MeshRenderer>().materials = new[] { new Material { name = "Stone" }, aiBanner };
            Make("CastleBillboard", castle.transform, 20).AddComponent<LookToCamera>();

            GameManager gameManager = Make("GameManager").AddComponent<GameManager>();
            Engine.Set(gameManager, "m_playerCastleMaterial", new Material { name = "Player banner" });
            Engine.Set(gameManager, "m_AICastleMaterial", aiBanner);
            // The Start button is made last because gameManager.StartGame binds to this
            // GameManager instance, so that instance has to exist first.
            MakeButton("Start", upgradeUI, gameManager.StartGame);
        }

        /// <summary>
        /// The live object of that name
        /// </summary>
        public static Transform Find(string name)
        {
            // Only live Transforms are searched. First throws InvalidOperationException when no
            // object has the name, and if two objects share it, the one the engine lists first
            // wins.
            return Object.FindObjectsOfType<Transform>().First(t => t.gameObject.name == name);
        }

        /// <summary>
        /// Clicks the live button of that name, as the player does
        /// </summary>
        public static void Click(string button)
        {
            // If the object found has no Button, GetComponent gives null and Invoke throws
            // NullReferenceException.
            Find(button).GetComponent<Button>().onClick.Invoke();
        }

        // The camera and the MusicManager that both scenes hold
        private static void BuildCommon()
        {
            GameObject camera = Make("Main Camera", null, 0, "MainCamera");
            camera.AddComponent<Camera>();
            camera.transform.position = new Vector3(10, 5, -10);
            GameObject musicObject = Make("MusicManager");
            MusicManager music = musicObject.AddComponent<MusicManager>();
            musicObject.AddComponent<AudioSource>();
            musicObject.AddComponent<AudioSource>();
            music.VolumeSound = 1;
            Engine.Set(music, "m_menuMusic", new List<Audio> { Sound("Menu theme", 90) });
            Engine.Set(music, "m_battleMusic", new List<Audio> { Sound("Battle theme", 120) });
            Engine.Set(music, "m_lvlCompleteSound", Sound("Level complete", 3));
            Engine.Set(music, "m_lvlFailedSound", Sound("Level failed", 3));
            // The click and upgrade fields take the bare AudioClip, while the others take the
            // Audio wrapper around it.
            Engine.Set(music, "m_clickSound", Sound("Click", 0.3f).sound);
            Engine.Set(music, "m_upgradeUnitSound", Sound("Upgrade", 0.5f).sound);
        }

        // A placeholder clip: a name and a length, no sound
        private static Audio Sound(string name, float length)
        {
            return new Audio { sound = new AudioClip { name = name, length = length } };
        }

        /// <summary>
        /// The parent is set before the position, so x is always a world x, and y and z are always
        /// zero.
        /// </summary>
        private static GameObject Make(string name, Transform parent = null, float x = 0, string tag = "Untagged")
        {
            GameObject gameObject = new GameObject(name) { tag = tag };
            gameObject.transform.SetParent(parent);
            gameObject.transform.position = new Vector3(x, 0, 0);
            return gameObject;
        }

        private static Button MakeButton(string name, GameObject parent, UnityAction onClick)
        {
            Button button = Make(name, parent == null ? null : parent.transform).AddComponent<Button>();
            if (onClick != null)
                button.onClick.AddListener(onClick);
            return button;
        }

        // An inactive unit prefab
        private static AIUnitStateMachine MakeUnit(string name, float speed)
        {
            GameObject prefab = Make(name);
            // The prefab is deactivated before the component goes on. Pool's Spawn sets each
            // instance it hands out active and leaves the prefab itself inactive.
            prefab.SetActive(false);
            AIUnitStateMachine unit = prefab.AddComponent<AIUnitStateMachine>();
            Engine.Set(unit, "m_speed", speed);
            return unit;
        }
    }
}

// Loads the main menu and plays a player's path through both scenes, printing what the game's objects show.
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Console = System.Console;

namespace Beltenex.Example
{
    public static class Program
    {
        /// <summary>
        /// Each step clicks a button as the player would, runs frames, then prints what changed;
        /// later steps rely on the state the earlier ones left, so the order matters.
        /// </summary>
        private static void Main()
        {
            // This handler is registered first so that the closing Exit click can print the last
            // line.
            Application.quitting += () => Console.WriteLine("> Exit: the application quits");
            Scenes.Register();
            SceneManager.LoadScene(0);
            Run(0.5f);
            // This is the first of the two AudioSources that each scene puts on the MusicManager
            // object, and the same reference is read again in later steps.
            AudioSource music = Singleton<MusicManager>.instance.GetComponents<AudioSource>()[0];
            Console.WriteLine($"> Menu opens: '{music.clip.name}' playing {music.isPlaying}, loading shown {Object.FindObjectOfType<MainMenuManager>().loading.activeSelf}");

            Scenes.Click("Play");
            Run(1);
            Console.WriteLine($"> Play: page 2 at x {Scenes.Find("Screen2").position.x}, levels shown {Scenes.Find("Levels2").localScale.x == 1}, banner at {BannerView.current.position}");

            Scenes.Click("Level1");
            // This line prints before any frame runs, to show that the level button's listener
            // turns the loading object on at once.
            Console.WriteLine($"> Level button: loading shown {Object.FindObjectOfType<MainMenuManager>().loading.activeSelf}");
            Run(0.5f);
            GameManager gameManager = ReferencesHolder.gameManager;
            Console.WriteLine($"> {SceneManager.GetActiveScene().name} opens: '{music.clip.name}' playing {music.isPlaying}, state {gameManager.gameState}");

            Scenes.Click("Start");
            Run(2);
            Console.WriteLine($"> StartGame: state {gameManager.gameState}, ads panel shown {GameObject.FindGameObjectWithTag("ADS_Panel") != null}, units at {string.Join(" ", gameManager.playerUnits.Select(u => u.targetPos))}");

            // The loop steps a tenth of a second at a time until the time scale reaches zero,
            // which the next line reports as the castle being taken.
            while (Time.timeScale > 0)
                Run(0.1f);
            Console.WriteLine($"> Castle taken: banner '{Scenes.Find("AICastle").GetComponent<MeshRenderer>().materials[1].name}', LEVEL_Level1 {PlayerPrefs.GetInt("LEVEL_Level1")}, window open {GameObject.FindGameObjectWithTag("LevelCompleteWindow") != null}, time scale {Time.timeScale}, overlay '{GUI.lastText}'");

            Scenes.Click("LevelCompleteWindowButton");
            Run(1);
            Console.WriteLine($"> Back to {SceneManager.GetActiveScene().name}: page 2 at x {Scenes.Find("Screen2").position.x}");

            Scenes.Click("Back");
            Run(1);
            Console.WriteLine($"> MoveToFirstPage: page 1 at x {Scenes.Find("Screen1").position.x}");

            Singleton<MusicManager>.instance.musicOn = false;
            Console.WriteLine($"> Music off: playing {music.isPlaying}");

            Scenes.Click("Exit");
        }

        private static void Run(float seconds)
        {
            // Frames are fixed steps of 1/30 s, so Run(2) advances about 60 frames; float rounding
            // of the running sum can add one more.
            for (float time = 0; time < seconds; time += 1 / 30f)
                Engine.Frame(1 / 30f);
        }
    }
}

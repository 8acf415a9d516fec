// The start: loads the main menu and plays a player's path through both scenes, printing what the game's objects show.
using Console = System.Console;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Beltenex.Example
{
    public static class Program
    {
        private const float FrameTime = 1 / 30f;

        private static void Main()
        {
            Application.quitting += () => Console.WriteLine("> Exit: the application quits");
            Scenes.Register();
            SceneManager.LoadScene(0);
            Run(0.5f);
            AudioSource music = Singleton<MusicManager>.instance.GetComponents<AudioSource>()[0];
            Console.WriteLine($"> Menu opens: '{music.clip.name}' playing {music.isPlaying}, loading shown {Object.FindObjectOfType<MainMenuManager>().loading.activeSelf}");

            Click("Play");
            Run(1);
            Console.WriteLine($"> Play: page 2 at x {Find("Screen2").position.x}, levels shown {Find("Levels1").localScale.x == 1 && Find("Levels2").localScale.x == 1}, banner {BannerView.current.adUnitId} at {BannerView.current.position}");

            Click("Level1");
            Console.WriteLine($"> Level button: loading shown {Object.FindObjectOfType<MainMenuManager>().loading.activeSelf}");
            Run(0.5f);
            GameManager gameManager = Object.FindObjectOfType<GameManager>();
            Console.WriteLine($"> {SceneManager.GetActiveScene().name} opens: '{music.clip.name}' playing {music.isPlaying}, state {gameManager.gameState}");

            Click("Start");
            Run(2);
            Console.WriteLine($"> StartGame: state {gameManager.gameState}, ads panel shown {GameObject.FindGameObjectWithTag("ADS_Panel") != null}, units marching {gameManager.playerUnits.Count}, at {string.Join(" ", gameManager.playerUnits.Select(u => u.targetPos))}");

            MeshRenderer castle = Object.FindObjectOfType<AIBaseController>().GetComponent<MeshRenderer>();
            for (int frame = 0; frame < 900 && Time.timeScale > 0; frame++)
                Engine.Frame(FrameTime);
            Console.WriteLine($"> Castle taken: banner '{castle.materials[1].name}', LEVEL_Level1 {PlayerPrefs.GetInt("LEVEL_Level1")}, window open {GameObject.FindGameObjectWithTag("LevelCompleteWindow") != null}, time scale {Time.timeScale}, overlay '{GUI.lastText}'");

            Click("LevelCompleteWindowButton");
            Run(1);
            Console.WriteLine($"> Back to {SceneManager.GetActiveScene().name}: page 2 at x {Find("Screen2").position.x}, SHOW_LEVELS {PlayerPrefs.GetInt("SHOW_LEVELS")}");

            Click("Back");
            Run(1);
            Console.WriteLine($"> MoveToFirstPage: page 1 at x {Find("Screen1").position.x}, levels hidden {Find("Levels1").localScale.x == 0}");

            Singleton<MusicManager>.instance.musicOn = false;
            Console.WriteLine($"> Music off: playing {music.isPlaying}, MUSIC_ON {PlayerPrefs.GetString("MUSIC_ON", "")}");

            Click("Exit");
        }

        private static void Run(float seconds)
        {
            for (float time = 0; time < seconds; time += FrameTime)
                Engine.Frame(FrameTime);
        }

        private static Transform Find(string name)
        {
            return Object.FindObjectsOfType<Transform>().First(t => t.gameObject.name == name);
        }

        private static void Click(string button)
        {
            Find(button).GetComponent<Button>().onClick.Invoke();
        }
    }
}

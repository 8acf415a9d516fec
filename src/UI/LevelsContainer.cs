using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Beltenex
{
    /// <summary>
    /// A page of level buttons in the main menu, each button is named after the scene of its level
    /// </summary>
    public class LevelsContainer : MonoBehaviour
    {
        // Unity methods

        private void Awake()
        {
            Hide();

            for (int i = 0; i < transform.childCount; i++)
            {
                Button button = transform.GetChild(i).GetComponent<Button>();
                string scene = button.gameObject.name;

                button.onClick.AddListener(() =>
                {
                    FindObjectOfType<MainMenuManager>().loading.SetActive(true);
                    SceneManager.LoadScene(scene);
                });
            }
        }

        // Methods

        /// <summary>
        /// Makes the container appear after the delay
        /// </summary>
        public void Show(float delay)
        {
            Invoke("Appear", delay);
        }

        /// <summary>
        /// Hides the container at once
        /// </summary>
        public void Hide()
        {
            transform.localScale = Vector3.zero;
        }

        private void Appear()
        {
            transform.localScale = Vector3.one;
        }
    }
}

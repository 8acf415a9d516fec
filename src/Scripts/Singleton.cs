using UnityEngine;

namespace Beltenex
{
    /// <summary>
    /// A component that lives once and is kept across the scenes
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T m_instance;

        // Getters
        public static T instance
        {
            get
            {
                if (!m_instance)
                {
                    m_instance = FindObjectOfType<T>();

                    if (!m_instance)
                    {
                        m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }

                return m_instance;
            }
        }

        // Unity methods

        protected virtual void Start()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}

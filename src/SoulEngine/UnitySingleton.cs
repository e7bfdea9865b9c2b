using UnityEngine;

namespace SoulEngine
{
    /// <summary>
    /// The one T of the game: found in the scene or made on first use, and kept across scene loads.
    /// </summary>
    public class UnitySingleton<T> where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Object.FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    Object.DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }
    }
}

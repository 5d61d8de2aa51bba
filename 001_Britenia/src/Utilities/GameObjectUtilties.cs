/*
 * Creates a new named GameObject and returns the component of type T added to it.
 */
using UnityEngine;

namespace Britenia.Utilities
{
    static class GameObjectUtilties
    {
        public static T CreateObjectWithBehaviour<T>(string name) where T : MonoBehaviour
        {
            var gameObject = new GameObject(name);
            return gameObject.AddComponent<T>();
        }
    }
}

/*
 * Instantiates a prefab from Resources without blocking. Each call creates a temporary
 * PrefabLoader object that loads the asset asynchronously, instantiates it at the given pose,
 * hands the instance to the optional callback and then destroys itself.
 */
using System.Collections;
using UnityEngine;

namespace Britenia.Utilities
{
    public class AsyncPrefabFromResource : MonoBehaviour
    {
        public static void Instantiate(string prefabName)
        {
            // Defaults to the world origin, no rotation and no callback.
            Instantiate(prefabName, Vector3.zero, Quaternion.identity, null);
    }

        public static void Instantiate(string prefabName, Vector3 position, Quaternion rotation)
        {
            Instantiate(prefabName, position, rotation, null);
        }

        public static void Instantiate(string prefabName, Vector3 position, Quaternion rotation, System.Action<GameObject> onReadyCallback)
        {
            var loader = GameObjectUtilties.CreateObjectWithBehaviour<AsyncPrefabFromResource>("PrefabLoader");
            loader.StartCoroutine(loader.AsyncInstantiate(prefabName, position, rotation, onReadyCallback));
        }

        private IEnumerator AsyncInstantiate(string prefabName, Vector3 position, Quaternion rotation, System.Action<GameObject> onReadyCallback)
        {
            Debug.Log("Starting load");
            ResourceRequest async = Resources.LoadAsync(prefabName);
            yield return async;

            Debug.Log("resource ready");
            // The argument is an Object, so this resolves to UnityEngine.Object.Instantiate, not
            // the string overloads above.
            var asyncObj = Instantiate(async.asset, position, rotation) as GameObject;

            if (onReadyCallback != null)
                onReadyCallback(asyncObj);
            Destroy(gameObject);
        }
    }
}

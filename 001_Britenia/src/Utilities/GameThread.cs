/*
 * Persistent MonoBehaviour that runs queued cross-thread commands at the start of each Update,
 * then raises OnUpdate, and forwards pause changes to OnPause.
 */
using UnityEngine;
using System;

namespace Britenia.Utilities
{
    public class GameThread : MonoBehaviour
    {
        public event Action OnUpdate;
        public event Action<bool> OnPause;

        CrossThreadCommandQueue _commands;

        private void Awake()
        {
            _commands = new CrossThreadCommandQueue();
            // Kept across scene loads so queued callbacks and trackers keep running.
            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            _commands.Execute();
            if (OnUpdate != null)
                OnUpdate();
        }

        public void Enqueue(Action command)
        {
            _commands.Enqueue(command);
        }

        private void OnApplicationPause(bool pauseState)
        {
            if (OnPause != null)
                OnPause(pauseState);
        }
    }
}

/*
 * Per-camera full-screen fade. FadeIn and FadeOut start coroutines that move the material's alpha
 * between 1 and 0 over fadeTime, and OnPostRender draws a quad over the camera's view with that
 * alpha. Ads adds it to each camera via GetCameraFadeObjects, subscribes a one-shot handler to the
 * finish event, then starts the fade. Finish events are cleared after firing, so callers subscribe
 * again for each fade. After a fade out, lastAlpha stays 1, so the screen remains covered until a
 * fade in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Britenia.Utilities
{
    public class ScreenFade : MonoBehaviour
    {
        public event Action OnFadeInFinished;
        public event Action OnFadeOutFinished;

        /// <summary>
        /// Applies a fade to the camera when a level is launched
        /// </summary>
        public bool FadeOnLevelLoad;
        /// <summary>
        /// The amount of time it takes for the fade to complete
        /// </summary>
        public float fadeTime = 1;
        /// <summary>
        /// The color of the fade
        /// </summary>
        public Color fadeColor = new Color(0, 0, 0, 1);

        /// <summary>
        /// Alpha last written by a fade; OnPostRender draws nothing while it is 0 or less.
        /// </summary>
        private float lastAlpha = 0;

        /// <summary>
        /// the fade material applied to the camera
        /// </summary>
        private Material fadeMaterial = null;

        /// <summary>
        /// Set while either coroutine runs, and read by FadeOut to skip a second fade.
        /// </summary>
        private bool isFading = false;

        void Awake()
        {
            // Needs a shader at Britenia/FullscreenFade inside a Resources folder.
            var shader = Resources.Load("Britenia/FullscreenFade") as Shader;
            fadeMaterial = new Material(shader);
        }

        void OnEnable()
        {
            if (FadeOnLevelLoad)
            {
                StartCoroutine(FadeInProcedure());
            }
        }

        void OnLevelWasLoaded(int level)
        {
            if (FadeOnLevelLoad)
            {
                StartCoroutine(FadeInProcedure());
            }
        }

        void OnDestroy()
        {
            if (fadeMaterial != null)
            {
                GameObject.Destroy(fadeMaterial);
            }
        }

        public void FadeIn()
        {
            StartCoroutine(FadeInProcedure());
        }

        /// <summary>
        /// Applies a fade to the black to the current scene from transparent
        /// </summary>
        public void FadeOut()
        {
            if (isFading)
                return;
            StartCoroutine(FadeOutProcedure());
        }

        private IEnumerator FadeInProcedure()
        {
            float elapsedTime = 0.0f;
            var color = fadeColor;
            fadeMaterial.color = color;

            var c = color;
            // Only the RGB of fadeColor is used; alpha is driven by the fade.
            c.a = 1;
            fadeMaterial.color = c;

            isFading = true;
            while (elapsedTime < fadeTime)
            {
                yield return new WaitForEndOfFrame();
                elapsedTime += Time.deltaTime;
                // With fadeTime 1 and 0.25 s frames, alpha goes 0.75, 0.5, 0.25, 0, and then the
                // loop ends.
                c.a = 1.0f - Mathf.Clamp01(elapsedTime / fadeTime);
                lastAlpha = c.a;
                fadeMaterial.color = c;
            }
            isFading = false;
            lastAlpha = 0;
            if (OnFadeInFinished != null)
            {
                OnFadeInFinished();
                // Cleared after firing, so a handler runs once per fade.
                OnFadeInFinished = null;
            }
        }

        private IEnumerator FadeOutProcedure()
        {
            float elapsedTime = 0.0f;
            var color = fadeColor;
            fadeMaterial.color = color;

            var c = color;
            c.a = 0;
            fadeMaterial.color = c;

            isFading = true;
            while (elapsedTime < fadeTime)
            {
                yield return new WaitForEndOfFrame();
                elapsedTime += Time.deltaTime;
                c.a = Mathf.Clamp01(elapsedTime / fadeTime);
                lastAlpha = c.a;
                fadeMaterial.color = c;
            }
            isFading = false;
            lastAlpha = 1;
            if (OnFadeOutFinished != null)
            {
                OnFadeOutFinished();
                OnFadeOutFinished = null;
            }
        }

        public static ScreenFade GetCameraFadeObjects(Camera camera)
        {
            var fade = camera.GetComponent<ScreenFade>();
            // Reuses the camera's existing fade, so repeated calls share one component and its
            // events.
            if (fade == null)
            {
                fade = camera.gameObject.AddComponent<ScreenFade>();
            }
            return fade;
        }

        public static void ClearFades(Camera camera)
        {
            var fade = camera.GetComponent<ScreenFade>();
            if (fade != null)
            {
                GameObject.Destroy(fade);
            }
        }

        void OnPostRender()
        {
            if (lastAlpha <= 0)
                return;

            fadeMaterial.SetPass(0);
            GL.PushMatrix();
            // Ortho space runs 0 to 1 on both axes, so the quad below covers the whole viewport.
            GL.LoadOrtho();
            GL.Begin(GL.QUADS);

            GL.Vertex3(0, 0, 0.0f);
            GL.Vertex3(0, 1, 0.0f);
            GL.Vertex3(1, 1, 0.0f);
            GL.Vertex3(1, 0, 0.0f);

            GL.End();
            GL.PopMatrix();
        }
    }

}

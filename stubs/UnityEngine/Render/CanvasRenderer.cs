// Stand-in for Unity's UnityEngine.CanvasRenderer (headless engine): the drawn alpha of a UI graphic, with its cross-fade.
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        static readonly List<CanvasRenderer> fading = new List<CanvasRenderer>();

        float alphaValue = 1f, fadeFrom, fadeTo, fadeTime, fadeDuration;
        bool fadeUnscaled;

        static CanvasRenderer()
        {
            Engine.FrameUpdate += Tick;
            Engine.OnReset += fading.Clear;
        }

        /// <summary>Sets the alpha now (stopping a running fade).</summary>
        public void SetAlpha(float alpha)
        {
            alphaValue = alpha;
            fading.Remove(this);
        }

        /// <summary>Fades the alpha to target over duration seconds (unscaled time if asked); 0 sets it at once.</summary>
        internal void FadeTo(float target, float duration, bool ignoreTimeScale)
        {
            SetAlpha(duration <= 0f ? target : alphaValue);
            if (duration <= 0f) return;
            fadeFrom = alphaValue; fadeTo = target; fadeTime = 0f; fadeDuration = duration; fadeUnscaled = ignoreTimeScale;
            fading.Add(this);
        }

        /// <summary>Advances the fades of renderers on active objects; a fade stops when its object goes.</summary>
        static void Tick()
        {
            foreach (CanvasRenderer r in fading.ToArray())
            {
                if (r == null) { fading.Remove(r); continue; }
                if (!r.gameObject.activeInHierarchy) continue;
                r.fadeTime += r.fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                r.alphaValue = Mathf.Lerp(r.fadeFrom, r.fadeTo, r.fadeTime / r.fadeDuration);
                if (r.fadeTime >= r.fadeDuration) fading.Remove(r);
            }
        }
    }
}

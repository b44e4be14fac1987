// Stand-in for the Chronos time-control library: a Timekeeper singleton of the current scene holding named clocks whose time scales lerp on unscaled time.
using System.Collections.Generic;
using UnityEngine;

namespace Chronos
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T _instance;

        public static T instance
        {
            get
            {
                if ((UnityEngine.Object)_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if ((UnityEngine.Object)_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return _instance;
            }
        }
    }

    public class Timekeeper : Singleton<Timekeeper>
    {
        readonly Dictionary<string, Clock> clocks = new Dictionary<string, Clock>();

        public Clock Clock(string key)
        {
            // In this stub an unknown key silently creates a new clock. Chronos's Timekeeper
            // instead throws for a key that no global clock defines.
            if (!clocks.TryGetValue(key, out var clock)) clocks[key] = clock = new Clock(key);
            return clock;
        }

        void Update()
        {
            foreach (var clock in clocks.Values) clock.Tick(Time.unscaledDeltaTime);
        }
    }

    public class Clock
    {
        float scale = 1, lerpFrom, lerpTo, lerpDuration, lerpTime;
        bool lerping;

        public Clock(string key) { }

        public float localTimeScale
        {
            get => scale;
            set { lerping = false; scale = value; }
        }

        public void LerpTimeScale(float timeScale, float duration)
        {
            if (duration <= 0) { localTimeScale = timeScale; return; }
            lerpFrom = scale; lerpTo = timeScale; lerpDuration = duration; lerpTime = 0; lerping = true;
        }

        internal void Tick(float dt)
        {
            if (!lerping) return;
            lerpTime += dt;
            float k = Mathf.Clamp01(lerpTime / lerpDuration);
            scale = lerpFrom + (lerpTo - lerpFrom) * k;
            if (k >= 1) lerping = false;
        }
    }
}

// Stand-in for UnityEngine (Unity is not here): animators, curves and particle systems; state only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal int state;
        internal int layer;
        internal float normalized_time;
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (char c in name)
            {
                crc ^= c;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // Only records the requested state, layer and time; no state machine runs, unlike
            // Unity, where the Animator plays and advances the state.
            state = stateNameHash;
            this.layer = layer;
            normalized_time = normalizedTime;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetFloat(int id, float value)
        {
            floats[id] = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        internal readonly List<Vector2> points = new List<Vector2>();

        public float Evaluate(float time)
        {
            if (points.Count == 0)
                return 0f;
            if (time <= points[0].x)
                return points[0].y;
            for (int i = 1; i < points.Count; i++)
            {
                Vector2 a = points[i - 1];
                Vector2 b = points[i];
                if (time <= b.x)
                    return a.y + (b.y - a.y) * (time - a.x) / (b.x - a.x);
            }
            return points[points.Count - 1].y;
        }
    }

    public class ParticleSystem : Component
    {
        internal float duration = 5f;
        internal bool playing;

        public MainModule main => new MainModule(this);

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }
        }
    }
}

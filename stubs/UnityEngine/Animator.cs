// Stand-in for Unity: an Animator that plays states by name and keeps its parameters. Part of the
// engine stand-in, not Unity's code. There are no clips: a played state is the current state, and
// the host calls any animation events itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string stateName) { this.stateName = stateName; }

        public bool IsName(string name) { return stateName != null && stateName == name; }

        // A state without a clip lasts one second, as an empty state does in Unity.
        public float length { get { return 1f; } }
    }

    public class Animator : Behaviour
    {
        float m_Speed = 1f;

        [NonSerialized] string currentState;
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            currentState = stateName;
        }

        // Hash 0 restarts the current state, as in Unity; states are known by name only here, so
        // another hash leaves no named state.
        public void Play(int stateNameHash)
        {
            if (stateNameHash != 0) currentState = null;
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            floats.TryGetValue(name, out value);
            return value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(currentState);
        }

        // Nothing to evaluate without clips.
        public void Update(float deltaTime) { }
    }
}

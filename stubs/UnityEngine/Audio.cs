// Stand-in for Unity: audio types that hold state only (no sound is made). Part of the engine
// stand-in, not Unity's code. A non-looping AudioSource stops playing once its clip's length has
// passed on the stand-in's clock (Time.realtimeSinceStartup, which the host advances).
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

    public sealed class AudioClip : Object
    {
        float clipLength;

        AudioClip() { }

        public float length { get { return clipLength; } }

        // Unity's signature; the clip is blank, only its name and length are kept.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.clipLength = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        AudioMixerGroup m_Output;
        bool m_Mute;
        bool m_BypassEffects;
        bool m_BypassListenerEffects;
        bool m_BypassReverbZones;
        bool m_PlayOnAwake = true;
        bool m_Loop;
        int m_Priority = 128;
        float m_Volume = 1f;
        float m_Pitch = 1f;
        float m_PanStereo;
        float m_SpatialBlend;
        float m_ReverbZoneMix = 1f;
        float m_DopplerLevel = 1f;
        bool m_IgnoreListenerPause;
        bool m_IgnoreListenerVolume;
        float m_MaxDistance = 500f;
        float m_MinDistance = 1f;
        AudioRolloffMode m_RolloffMode;
        bool m_Spatialize;
        float m_Spread;
        AudioVelocityUpdateMode m_VelocityUpdateMode;

        [NonSerialized] bool playing;
        [NonSerialized] bool paused;
        [NonSerialized] float startTime;
        [NonSerialized] float pausedAt;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public AudioMixerGroup outputAudioMixerGroup { get { return m_Output; } set { m_Output = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool bypassEffects { get { return m_BypassEffects; } set { m_BypassEffects = value; } }
        public bool bypassListenerEffects { get { return m_BypassListenerEffects; } set { m_BypassListenerEffects = value; } }
        public bool bypassReverbZones { get { return m_BypassReverbZones; } set { m_BypassReverbZones = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public int priority { get { return m_Priority; } set { m_Priority = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public float panStereo { get { return m_PanStereo; } set { m_PanStereo = value; } }
        public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = value; } }
        public float reverbZoneMix { get { return m_ReverbZoneMix; } set { m_ReverbZoneMix = value; } }
        public float dopplerLevel { get { return m_DopplerLevel; } set { m_DopplerLevel = value; } }
        public bool ignoreListenerPause { get { return m_IgnoreListenerPause; } set { m_IgnoreListenerPause = value; } }
        public bool ignoreListenerVolume { get { return m_IgnoreListenerVolume; } set { m_IgnoreListenerVolume = value; } }
        public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }
        public float minDistance { get { return m_MinDistance; } set { m_MinDistance = value; } }
        public AudioRolloffMode rolloffMode { get { return m_RolloffMode; } set { m_RolloffMode = value; } }
        public bool spatialize { get { return m_Spatialize; } set { m_Spatialize = value; } }
        public float spread { get { return m_Spread; } set { m_Spread = value; } }
        public AudioVelocityUpdateMode velocityUpdateMode { get { return m_VelocityUpdateMode; } set { m_VelocityUpdateMode = value; } }

        // Playing until stopped or paused; without loop, until the clip's length (at this pitch)
        // has passed since Play.
        public bool isPlaying
        {
            get
            {
                if (!playing || paused) return false;
                if (m_Clip == null || (!m_Loop && (Time.realtimeSinceStartup - startTime) * Mathf.Abs(m_Pitch) >= m_Clip.length)) playing = false;
                return playing;
            }
        }

        // Starts the clip from its beginning, or resumes it where Pause left it; without a clip
        // nothing plays.
        public void Play()
        {
            startTime = paused ? Time.realtimeSinceStartup - pausedAt : Time.realtimeSinceStartup;
            playing = m_Clip != null;
            paused = false;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            paused = true;
            pausedAt = Time.realtimeSinceStartup - startTime;
        }
    }
}

namespace UnityEngine.Audio
{
    // A mixer holds the float parameters set on it; one never set reads as not exposed.
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        readonly AudioMixer mixer;

        // For the host: Unity makes mixer groups in the editor.
        public AudioMixerGroup(AudioMixer audioMixer, string name)
        {
            mixer = audioMixer;
            this.name = name;
        }

        public AudioMixer audioMixer { get { return mixer; } }
    }
}

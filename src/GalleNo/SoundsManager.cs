/*
 * Plays music and sound effects by clip name, copying settings from prefab "packs" of AudioSources
 * into pooled sources that sit on one persistent manager object. Every static entry point calls
 * Init first, which spawns the manager prefab from Resources when no instance exists, and the
 * copy's Awake then builds the pools and the mixer link. Music plays through musicSource and can
 * fade through FadeAudio entries that Update advances each frame, while sound effects play through
 * soundSource with no fading. Volumes are exposed mixer parameters, stored by Save and restored by
 * Load, which Start calls once.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

namespace GalleNo {
	[RequireComponent(typeof(AudioListener))]
	public class SoundsManager : MonoBehaviour {
		/// <summary>
		/// Set by the first Awake; later copies destroy themselves, so only one manager survives
		/// across scene loads.
		/// </summary>
		private static SoundsManager instance;

		[Header("Music")]
		public AudioMixerGroup musicGroup;
		/// <summary>
		/// Name of the exposed mixer parameter that MusicVolume reads and writes.
		/// </summary>
		public string musicVolumeID;
		public GameObject musicPack;

		[Header("Sound")]
		public AudioMixerGroup soundGroup;
		public string soundVolumeID;
		public GameObject soundPack;

		/// <summary>
		/// Template sources found in the music pack, only those with a clip; PlayMusic and
		/// PlayMusicFade copy settings from these into musicSource.
		/// </summary>
		private List<AudioSource> musicPackSource = new List<AudioSource>();
		/// <summary>
		/// Pool of sources on the manager object that actually play music; it grows on demand and
		/// nothing here removes entries.
		/// </summary>
		private List<AudioSource> musicSource = new List<AudioSource>();

		private List<AudioSource> soundPackSource = new List<AudioSource>();
		private List<AudioSource> soundSource = new List<AudioSource>();

		private AudioMixer mixer;
		/// <summary>
		/// Active fades; an entry is finished once Clear has set its source to null.
		/// </summary>
		private List<FadeAudio> fadeAudio = new List<FadeAudio>();

		private AudioListener listener;

		public static void Init() {
			if (instance != null) return;
			// Instantiate runs the copy's Awake immediately, and that Awake assigns instance, so
			// callers can use it right after Init returns.
			Instantiate(Resources.Load("SoundsManager", typeof(GameObject)));
		}

		private void Awake() {
			// A second manager, for example one placed in a scene, removes itself and leaves the
			// first one's state in place.
			if (instance != null) {
				Destroy(gameObject);
				return;
			}

			instance = this;
			DontDestroyOnLoad(gameObject);

			listener = gameObject.GetComponent<AudioListener>();

			// The pack prefabs are instantiated and kept across scenes, and the fields are then
			// pointed at these live copies instead of the assets.
			GameObject sPack = Instantiate(soundPack);
			DontDestroyOnLoad(sPack);
			sPack.SetActive(true);
			soundPack = sPack;
			SearchAudioSource(sPack, ref soundPackSource);

			GameObject mPack = Instantiate(musicPack);
			DontDestroyOnLoad(mPack);
			mPack.SetActive(true);
			musicPack = mPack;
			SearchAudioSource(mPack, ref musicPackSource);

			// Five idle sound sources are made up front; GetSoundSource adds more only when all of
			// them are busy.
			for (int i = 0; i < 5; i++) soundSource.Add(CreateSoundSource());

			// Routing the pack templates to the groups means CopyAudioSource carries that routing
			// into every pooled copy.
			foreach (AudioSource a in soundPackSource) a.outputAudioMixerGroup = soundGroup;
			foreach (AudioSource a in musicPackSource) a.outputAudioMixerGroup = musicGroup;

			// The mixer comes from the music group, else from the sound group; with neither,
			// SetFloat does nothing and GetFloat returns 0.
			mixer = musicGroup != null ? musicGroup.audioMixer : soundGroup != null ? soundGroup.audioMixer : null;
		}

		private void Start() {
			Load();
		}

		private void Update() {
			if (fadeAudio.Count > 0) {
				bool anyFinished = false;
				for (int i = 0; i < fadeAudio.Count; i++) {
					FadeAudio fade = fadeAudio[i];
					if (fade != null && fade.source != null && fade.source.isPlaying) {
						float v = fade.source.volume;
						// Moves the volume toward the target with factor deltaTime × speed, so
						// speed 3 at 60 fps gives a factor of 0.05 each frame.
						v = QuamelixUtility.Lerp(v, fade.volumeDest, Time.deltaTime * fade.speed);
						fade.source.volume = v;

						// A fade to 0 stops the source, which leaves it idle for GetMusicSource to
						// hand out again.
						if (Mathf.Approximately(v, fade.volumeDest)) {
							if (fade.volumeDest == 0)
								fade.source.Stop();
							fade.Clear();
							anyFinished = true;
						}

					} else anyFinished = true;
				}
				if (anyFinished) {
					// Pruning waits until after the loop so indices stay valid during iteration;
					// only entries with a null source are removed.
					fadeAudio.RemoveAll((FadeAudio fade) => fade == null || fade.source == null);
				}
			}
		}

		/// <summary>
		/// Depth-first: the object's own sources that have a clip come first, then each child in
		/// order, so a later Find by name returns the earliest match in this order.
		/// </summary>
		private void SearchAudioSource(GameObject owner, ref List<AudioSource> list) {
			if (owner != null) {
				foreach (AudioSource audio in owner.GetComponents<AudioSource>()) {
					if (audio.clip != null) list.Add(audio);
				}
				for (int i = 0; i < owner.transform.childCount; i++)
					SearchAudioSource(owner.transform.GetChild(i).gameObject, ref list);
			}
		}

		/// <summary>
		/// Copies playback settings, including the mixer group, but not playback state, so callers
		/// call Play afterward.
		/// </summary>
		public static void CopyAudioSource(AudioSource original, AudioSource destination) {
			destination.clip = original.clip;
			destination.mute = original.mute;
			destination.bypassEffects = original.bypassEffects;
			destination.bypassListenerEffects = original.bypassListenerEffects;
			destination.bypassReverbZones = original.bypassReverbZones;
			destination.playOnAwake = original.playOnAwake;
			destination.loop = original.loop;
			destination.priority = original.priority;
			destination.volume = original.volume;
			destination.pitch = original.pitch;
			destination.panStereo = original.panStereo;
			destination.spatialBlend = original.spatialBlend;
			destination.reverbZoneMix = original.reverbZoneMix;
			destination.dopplerLevel = original.dopplerLevel;
			destination.ignoreListenerPause = original.ignoreListenerPause;
			destination.ignoreListenerVolume = original.ignoreListenerVolume;
			destination.maxDistance = original.maxDistance;
			destination.minDistance = original.minDistance;
			destination.ignoreListenerPause = original.ignoreListenerPause;
			destination.rolloffMode = original.rolloffMode;
			destination.spatialize = original.spatialize;
			destination.spread = original.spread;
			destination.velocityUpdateMode = original.velocityUpdateMode;
			destination.outputAudioMixerGroup = original.outputAudioMixerGroup;
		}

		private void SetFloat(string id, float value) { if (mixer != null) mixer.SetFloat(id, value); }
		private float GetFloat(string id) {
			if (mixer != null) {
				float r = 0;
				mixer.GetFloat(id, out r);
				return r;
			}
			return 0;
		}

		private AudioSource GetSoundSource() {
			// The first idle pooled source is reused; a new one is added only when every pooled
			// source is playing.
			AudioSource source = soundSource.Find((AudioSource audio) => !audio.isPlaying);
			if (source != null) return source;
			source = CreateSoundSource();
			soundSource.Add(source);
			return source;
		}
		private AudioSource GetMusicSource() {
			AudioSource source = musicSource.Find((AudioSource audio) => !audio.isPlaying);
			if (source != null) return source;
			source = CreateMusicSource();
			musicSource.Add(source);
			return source;
		}

		private AudioSource AddAudioSource() {
			// Every pooled source lives on the manager object itself; playOnAwake is off so each
			// stays silent until Play.
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			return source;
		}

		private AudioSource CreateSoundSource() {
			AudioSource source = AddAudioSource();
			source.outputAudioMixerGroup = instance.soundGroup;
			return source;
		}

		private AudioSource CreateMusicSource() {
			AudioSource source = AddAudioSource();
			source.outputAudioMixerGroup = instance.musicGroup;
			return source;
		}

		public static AudioMixerGroup GetMusicGroup() {
			Init();
			return instance.musicGroup;
		}

		public static AudioMixerGroup GetSoundGroup() {
			Init();
			return instance.soundGroup;
		}

		/// <summary>
		/// The value of the exposed mixer parameter; it reads 0 when there is no mixer.
		/// </summary>
		public static float MusicVolume {
			get { Init(); return instance.GetFloat(instance.musicVolumeID); }
			set { Init(); instance.SetFloat(instance.musicVolumeID, value); }
		}
		public static float SoundVolume {
			get { Init(); return instance.GetFloat(instance.soundVolumeID); }
			set { Init(); instance.SetFloat(instance.soundVolumeID, value); }
		}

		public static void PlayMusic(string name) {
			Init();
			foreach (AudioSource audio in instance.musicSource) {
				// Each music source holding a different clip is stopped, so PlayMusic switches
				// tracks without a crossfade.
				if (!audio.clip.name.Equals(name)) audio.Stop();
			}
			// Fades of the stopped sources end with them, so a source reused for another clip
			// carries no fade over.
			instance.fadeAudio.RemoveAll((FadeAudio fade) => fade.source != null && !fade.source.isPlaying);
			AudioSource mSource = instance.musicSource.Find((AudioSource audio) => audio.clip.name.Equals(name));
			if (mSource != null) {
				// When a source already holds this clip, it is restarted only if it is stopped or
				// faded to silence, and its pack volume is restored; a track that is already
				// playing and audible is left alone.
				if (!mSource.isPlaying || mSource.volume == 0) {
					AudioSource source = instance.musicPackSource.Find((AudioSource audio) => audio != null && audio.clip != null && audio.clip.name.Equals(name));
					mSource.volume = source.volume;
					mSource.Play();
				}
			} else {
				// On first use of this clip, the pack template is copied into an idle or new pool
				// source; a name with no template does nothing.
				AudioSource source = instance.musicPackSource.Find((AudioSource audio) => audio != null && audio.clip != null && audio.clip.name.Equals(name));
				if (source != null) {
					mSource = instance.GetMusicSource();
					CopyAudioSource(source, mSource);
					mSource.Play();
				}
			}
		}

		/// <summary>
		/// Unlike PlayMusic, this leaves other tracks playing, so fading one to 0 and another one
		/// up crossfades them.
		/// </summary>
		public static void PlayMusicFade(string name, float volumeDest, float speed) {
			Init();
			AudioSource music = instance.musicSource.Find((AudioSource audio) => audio.clip.name.Equals(name));
			AudioSource source = instance.musicPackSource.Find((AudioSource audio) => audio != null && audio.clip != null && audio.clip.name.Equals(name));
			if (music != null) {
				if (!music.isPlaying) {
					// A stopped track restarts silent and fades in from 0, while a track still
					// playing keeps its current volume as the fade start.
					music.volume = 0;
					music.Play();
				}
			} else if (source != null) {
				music = instance.GetMusicSource();
				CopyAudioSource(source, music);
				music.volume = 0;
				music.Play();
			}
			if (music != null) {
				// The target is clamped to the pack volume: with a pack volume of 0.8, a request
				// of 1.5 fades to 0.8; the sign of speed is dropped.
				volumeDest = Mathf.Clamp(volumeDest, 0, source.volume);
				speed = Mathf.Abs(speed);

				// Each source has one fade; a repeat call retargets the existing fade instead of
				// adding a second one.
				FadeAudio f = instance.fadeAudio.Find((FadeAudio fade) => fade.source == music);
				if (f != null) {
					f.Set(volumeDest, speed);
				} else {
					f = new FadeAudio(music, source.volume);
					f.Set(volumeDest, speed);
					instance.fadeAudio.Add(f);
				}
			}
		}

		/// <summary>
		/// Stops every music source and drops all fades, including those still in progress.
		/// </summary>
		public static void StopMusic() {
			Init();
			foreach (AudioSource s in instance.musicSource) {
				s.Stop();
			}
			foreach (FadeAudio f in instance.fadeAudio) {
				if (f != null && f.source != null) {
					f.source.Stop();
					f.Clear();
				}
			}
			instance.fadeAudio.Clear();
		}

		public static void StopMusic(string name) {
			Init();
			foreach (AudioSource s in instance.musicSource) {
				if (s.clip.name.Equals(name)) s.Stop();
			}
			// Drops fades whose sources are now stopped so Update does not keep them around.
			instance.fadeAudio.RemoveAll((FadeAudio fade) => fade.source != null && !fade.source.isPlaying);
		}

		/// <summary>
		/// Returns the pooled source so the caller can adjust it; once it stops, GetSoundSource can
		/// hand it out again. Returns null when no pack source has this clip name.
		/// </summary>
		public static AudioSource PlaySound(string name) {
			Init();
			AudioSource source = instance.soundPackSource.Find((AudioSource audio) => audio != null && audio.clip != null && audio.clip.name.Equals(name));
			if (source != null) {
				AudioSource sSource = instance.GetSoundSource();
				CopyAudioSource(source, sSource);
				sSource.Play();
				return sSource;
			}
			return null;
		}

		/// <summary>
		/// Stops every pooled sound source; the fade list is left untouched.
		/// </summary>
		public static void StopSound() {
			Init();
			foreach (AudioSource s in instance.soundSource) {
				s.Stop();
			}
		}

		public static void StopSound(string name) {
			Init();
			foreach (AudioSource s in instance.soundSource) {
				if (s.clip != null && s.clip.name.Equals(name)) s.Stop();
			}
		}

		public static bool IsPlayingSound(string name) {
			Init();		
			// Any pooled source playing this clip counts.
			AudioSource source = instance.soundSource.Find((AudioSource audio) => audio.clip != null && audio.clip.name.Equals(name) && audio.isPlaying);
			return source != null && source.isPlaying;
		}

		public static AudioClip GetSoundClip(string name) {
			Init();
			AudioSource source = instance.soundPackSource.Find((AudioSource audio) => audio.clip.name.Equals(name));
			return source != null ? source.clip : null;
		}
		/// <summary>
		/// Returns the pack template itself, not a pooled copy, so changes made to it apply to
		/// every later PlaySound of this clip.
		/// </summary>
		public static AudioSource GetSoundSource(string name) {
			Init();
			return instance.soundPackSource.Find((AudioSource audio) => audio.clip.name.Equals(name));
		}

		public static void SetActiveListener(bool active) {
			Init();
			// Toggles the AudioListener that RequireComponent keeps on this object.
			instance.listener.enabled = active;
		}

		public static void Save() {
			Init();
			// Stores the raw mixer parameter values under the keys "MusicVolume" and
			// "SoundVolume", which Load reads back.
			QuamelixUtility.SetFloat("MusicVolume", MusicVolume);
			QuamelixUtility.SetFloat("SoundVolume", SoundVolume);
		}

		public static void Load() {
			Init();
			MusicVolume = QuamelixUtility.GetFloat("MusicVolume");
			SoundVolume = QuamelixUtility.GetFloat("SoundVolume");
		}

		/// <summary>
		/// Fade state for one music source; volumeMax is the pack volume clamped to [0, 1], and it
		/// bounds volumeDest.
		/// </summary>
		private class FadeAudio {
			public AudioSource source { get; private set; }
			public float speed { get; private set; }

			public float volumeMax { get; private set; }
			public float volumeDest { get; private set; }

			public FadeAudio(AudioSource source, float volumeMax) {
				this.source = source;
				this.volumeMax = Mathf.Clamp(volumeMax, 0, 1);
			}

			public void Set(float volumeDest, float speed) {
				this.volumeDest = Mathf.Clamp(volumeDest, 0, volumeMax);
				this.speed = Mathf.Abs(speed);
			}

			public void Clear() {
				// A null source marks the fade as finished, so Update prunes it.
				source = null;
			}

		}
	}
}

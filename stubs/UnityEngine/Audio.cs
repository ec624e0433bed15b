// Stand-in for the Unity engine's audio: AudioClip and AudioSource, with the play time advancing with the
// frames. No sound is made; PlayOneShot is kept in Engine.OneShots so a run can see what played.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal int samples;
		internal int frequency = 44100;
		public float length { get { return frequency == 0 ? 0f : (float)samples / frequency; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		[NonSerialized] float playTime;
		[NonSerialized] float delay;
		[NonSerialized] bool playing;
		[NonSerialized] bool paused;

		public bool isPlaying { get { return playing; } }
		public float time { get { return playTime; } set { playTime = value; } }

		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy)
				return;
			if (!paused)
				playTime = 0f;
			paused = false;
			delay = 0f;
			playing = clip != null;
		}
		public void PlayDelayed(float seconds)
		{
			Play();
			delay = seconds;
		}
		public void Pause()
		{
			if (playing)
				paused = true;
			playing = false;
		}
		public void Stop()
		{
			playing = false;
			paused = false;
			playTime = 0f;
		}
		public void PlayOneShot(AudioClip shot) { PlayOneShot(shot, 1f); }
		/// <summary>
		/// volumeScale is ignored in this stub, whereas Unity scales the shot's loudness by it.
		/// </summary>
		public void PlayOneShot(AudioClip shot, float volumeScale) { if (enabled && gameObject.activeInHierarchy) Engine.OneShots.Add(shot); }

		internal override void Tick(float deltaTime)
		{
			if (!playing || !enabled)
				return;
			if (delay > 0f)
			{
				delay -= deltaTime;
				if (delay >= 0f)
					return;
				deltaTime = -delay;
				delay = 0f;
			}
			playTime += deltaTime;
			if (playTime >= clip.length)
				Stop();
		}
	}
}

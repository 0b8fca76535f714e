// Stands in for Unity's AudioSource and AudioClip here: no Unity exists in this build. A sound played is printed.
using System;

namespace UnityEngine {

public class AudioClip : Object {
	internal float seconds;
	public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
	{
		return new AudioClip { name = name, seconds = frequency > 0 ? (float)lengthSamples / frequency : 0 };
	}
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public float volume = 1, pitch = 1;
	public bool loop, mute, playOnAwake = true;
	bool playing;
	double until;
	// Until stopped, or to the clip's end unless looping
	public bool isPlaying { get { return playing && clip != null && (loop || Host.clock < until); } }
	public void Play()
	{
		if (clip == null) return;
		playing = true;
		until = Host.clock + clip.seconds / Math.Max(Math.Abs(pitch), 0.01f);
		if (!mute) Host.Print("sound: " + clip.name);
	}
	public void Stop() { playing = false; }
	public void Pause() { playing = false; }
}

}

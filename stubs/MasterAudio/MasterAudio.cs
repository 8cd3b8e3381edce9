// Stand-in for Master Audio's MasterAudio (no audio device): the scene's sound groups and buses; it keeps the
// looped sounds that are playing and writes each sound started, and each stopped, to the log.
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
	public List<MasterAudioGroup> groups = new List<MasterAudioGroup>();
	public List<GroupBus> buses = new List<GroupBus>();

	static MasterAudio instance;
	static bool mixerPaused;
	readonly List<SoundVoice> playing = new List<SoundVoice>();

	void Awake()
	{
		instance = this;
		mixerPaused = false;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	/// <summary>Fades run in unscaled time (sound goes on at time scale 0) and wait while the mixer is paused.</summary>
	void Update()
	{
		if (mixerPaused) return;
		foreach (SoundVoice voice in playing.ToArray())
			if (voice.fadeTime > 0f)
			{
				voice.fadeLeft -= Time.unscaledDeltaTime;
				if (voice.fadeLeft <= 0f) Stop(voice);
			}
	}

	public static void PlaySound(string sType, float volumePercentage = 1f)
	{
		Play(sType, null, volumePercentage);
	}

	/// <summary>Plays a group's sound from a transform; pitch, delay, variation and chaining are not modelled.</summary>
	public static void PlaySound3DAtTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null,
		float delaySoundTime = 0f, string variationName = null, bool attachToSource = false, bool isChaining = false)
	{
		Play(sType, sourceTrans, volumePercentage);
	}

	public static void StopAllOfSound(string sType)
	{
		StopWhere(v => v.group.name == sType);
	}

	/// <summary>The group's playing sounds fade to silence over fadeTime seconds, then stop.</summary>
	public static void FadeOutAllOfSound(string sType, float fadeTime)
	{
		if (instance == null) return;
		foreach (SoundVoice voice in instance.playing)
			if (voice.group.name == sType && voice.fadeTime == 0f)
			{
				voice.fadeTime = fadeTime;
				voice.fadeLeft = fadeTime;
			}
	}

	public static void StopBus(string busName)
	{
		StopWhere(v => v.group.bus == busName);
	}

	public static void StopAllSoundsOfTransform(Transform sourceTrans)
	{
		StopWhere(v => v.source == sourceTrans);
	}

	public static GroupBus GrabBusByName(string busName)
	{
		return instance == null ? null : instance.buses.Find(b => b.busName == busName);
	}

	/// <summary>Holds the sounds that are playing (the playlists' music is theirs) until UnpauseMixer.</summary>
	public static void PauseMixer()
	{
		mixerPaused = true;
		Debug.Log("MasterAudio: mixer paused");
	}

	public static void UnpauseMixer()
	{
		mixerPaused = false;
		Debug.Log("MasterAudio: mixer resumed");
	}

	/// <summary>True while a looped sound of the group plays.</summary>
	public static bool IsSoundGroupPlaying(string sType)
	{
		return instance != null && instance.playing.Exists(v => v.group.name == sType);
	}

	static void Play(string sType, Transform source, float volumePercentage)
	{
		MasterAudioGroup group = instance == null ? null : instance.groups.Find(g => g.name == sType);
		if (group == null)
		{
			Debug.Log("MasterAudio: no sound group " + sType);
			return;
		}
		SoundVoice voice = new SoundVoice { group = group, source = source, volumePercentage = volumePercentage };
		// A sound that does not loop is over once started: there is no clip to last.
		if (group.loop) instance.playing.Add(voice);
		Debug.Log("MasterAudio: play " + sType + (source != null ? " at " + source.name : "") + " on bus "
		          + (group.bus ?? "none") + ", volume " + instance.VolumeOf(voice).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)
		          + (group.loop ? ", looped" : ""));
	}

	static void StopWhere(System.Predicate<SoundVoice> match)
	{
		if (instance == null) return;
		foreach (SoundVoice voice in instance.playing.FindAll(match)) instance.Stop(voice);
	}

	void Stop(SoundVoice voice)
	{
		playing.Remove(voice);
		Debug.Log("MasterAudio: stop " + voice.group.name + (voice.source != null ? " at " + voice.source.name : ""));
	}

	/// <summary>What the listener hears: the call's share of the group volume, times its bus volume.</summary>
	float VolumeOf(SoundVoice voice)
	{
		GroupBus bus = voice.group.bus == null ? null : buses.Find(b => b.busName == voice.group.bus);
		return voice.volumePercentage * voice.group.volume * (bus != null ? bus.volume : 1f);
	}
}

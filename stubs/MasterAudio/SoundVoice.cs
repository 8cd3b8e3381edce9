// Stand-in for a playing Master Audio variation: one started sound of a group, from a transform or none.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class SoundVoice
	{
		public MasterAudioGroup group;
		public Transform source;
		public float volumePercentage;
		public float fadeTime;
		public float fadeLeft;
	}
}

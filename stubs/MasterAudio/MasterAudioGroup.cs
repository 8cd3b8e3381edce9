// Stand-in for Master Audio's sound group: a named sound on a bus, with its volume and whether it loops.
namespace DarkTonic.MasterAudio
{
	public class MasterAudioGroup
	{
		public string name;
		public string bus;
		public float volume = 1f;
		public bool loop;
	}
}

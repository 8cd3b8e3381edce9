// Stand-in for Master Audio's GroupBus: a named bus whose volume scales the groups routed to it.
namespace DarkTonic.MasterAudio
{
	public class GroupBus
	{
		public string busName;
		public float volume = 1f;
	}
}

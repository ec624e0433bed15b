// Stand-in for the engine's UNet networking (UnityEngine.Networking). The match's network is not rebuilt:
// the host sets isServer and isLocalPlayer as the match would, [SyncVar] and [Command] are markers, and a
// Command runs where it is called, as on the match's host.
using System;

namespace UnityEngine.Networking
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SyncVarAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public class CommandAttribute : Attribute { }

	public class NetworkBehaviour : MonoBehaviour
	{
		public bool isServer;
		public bool isLocalPlayer;
	}
}

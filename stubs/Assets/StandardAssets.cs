// Stand-ins for the outside assets that the scripts use: Unity's Standard Assets (BlurOptimized,
// CrossPlatformInput, the lobby sample's NetworkSpaceship) and a native-audio plug-in (AndroidAudioBypass).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>The camera blur effect: holds its settings, blurs nothing.</summary>
	public class BlurOptimized : MonoBehaviour
	{
		public int downsample = 1;
		public float blurSize = 3f;
		public int blurIterations = 2;
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	/// <summary>Only imported by the scripts.</summary>
	public static class CrossPlatformInputManager { }
}

namespace UnityStandardAssets.Network
{
	/// <summary>The lobby sample's ship; NetworkSpaceshipBullet only holds a reference to one.</summary>
	public class NetworkSpaceship : UnityEngine.Networking.NetworkBehaviour { }
}

namespace AndroidAudioBypass
{
	/// <summary>The native-audio plug-in's source: plays its clip through the AudioSource on its object, at m_volume.</summary>
	public class BypassAudioSource : MonoBehaviour
	{
		public float m_volume = 1f;

		public void Play()
		{
			AudioSource source = GetComponent<AudioSource>();
			source.volume = m_volume;
			source.Play();
		}
	}
}

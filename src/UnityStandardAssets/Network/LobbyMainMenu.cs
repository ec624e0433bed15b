using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Network{
	/// <summary>
	/// The lobby panel ("MainPanel"): the match's phase, the song chosen for it and the match name field.
	/// </summary>
	public class LobbyMainMenu : MonoBehaviour {

		public int tempPhase;
		public int mysongSerial;
		public InputField matchNameInput;
	}
}

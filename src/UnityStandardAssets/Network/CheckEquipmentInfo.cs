/*
 * Shows the local player's chosen cap and cloth on myAvatar, and mirrors the other player's outfit
 * and name through networked fields. Each frame it first finds the lobby panel named MainPanel,
 * then uses its tempPhase to pick a side. Above 2, this instance writes its own choices into the
 * player1 fields and draws the player2 ones. Otherwise it writes the player2 fields and draws the
 * player1 ones. Start hides the other avatar and the countdown, and Update shows them again once
 * the phase or scene allows.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace UnityStandardAssets.Network{
	public class CheckEquipmentInfo : NetworkBehaviour {

		public LobbyMainMenu lobbyMainMenu;


		/// <summary>
		/// Cap and cloth serials are indexes into Caps and Clothes, so a value outside either array
		/// throws when drawn.
		/// </summary>
		[SyncVar] public int player1CapSerial;
		[SyncVar] public int player1ClothSerial;
		[SyncVar] public int player2CapSerial;
		[SyncVar] public int player2ClothSerial;
		[SyncVar] public string player1name;
		[SyncVar] public string player2name;
		// The setters that the engine's network build step writes for each [SyncVar] field.
		public int Networkplayer1CapSerial { get { return player1CapSerial; } set { player1CapSerial = value; } }
		public int Networkplayer1ClothSerial { get { return player1ClothSerial; } set { player1ClothSerial = value; } }
		public int Networkplayer2CapSerial { get { return player2CapSerial; } set { player2CapSerial = value; } }
		public int Networkplayer2ClothSerial { get { return player2ClothSerial; } set { player2ClothSerial = value; } }
		public string Networkplayer2name { get { return player2name; } set { player2name = value; } }
		public Sprite[] Caps,Clothes;
		public GameObject myAvatar;
		public GameObject othersAvatar, localAvatar,countDownNumber,othersNameTag;
		// Use this for initialization
		void Start () {
			myAvatar.transform.FindChild("Equipment_1_1").GetComponent<SpriteRenderer>().sprite = Caps[Vars.capSerial];
			myAvatar.transform.FindChild("Equipment_1_0").GetComponent<SpriteRenderer>().sprite = Clothes[Vars.clothSerial];
			// Only the sprite renderer is turned off, so localAvatar stays active and its
			// localAvatarInfo name can still be read each frame.
			localAvatar.GetComponentInChildren<SpriteRenderer>().enabled = false;
			othersAvatar.SetActive(false);
			countDownNumber.SetActive(false);
			othersNameTag.SetActive(true);
		}
		
		// Update is called once per frame
		void Update () {

			// The lobby panel is looked up by name until found.
			if(!lobbyMainMenu)
			{
				if(GameObject.Find("MainPanel"))
				{
					lobbyMainMenu = GameObject.Find("MainPanel").GetComponent<LobbyMainMenu>();
				}
			}
			else
			{
				// The panel is reactivated on every frame once found, so if anything else hides
				// it, this undoes that on the next frame.
				lobbyMainMenu.gameObject.SetActive(true);
                // From phase 4 on, the other avatar and countdown show regardless of which branch
                // below runs.
                if(lobbyMainMenu.tempPhase >= 4)
                {
                    othersAvatar.SetActive(true);
                    countDownNumber.SetActive(true);
                }

				if(lobbyMainMenu.tempPhase > 2)
				{
					// These fields are rewritten every frame from Vars and the local name, so they
					// keep following the current local choice.
					player1CapSerial = Vars.capSerial;
					player1ClothSerial = Vars.clothSerial;
					player1name =  localAvatar.GetComponent<localAvatarInfo>().myname;

					othersAvatar.transform.FindChild("Equipment_1_1").GetComponent<SpriteRenderer>().sprite = Caps[player2CapSerial];
					othersAvatar.transform.FindChild("Equipment_1_0").GetComponent<SpriteRenderer>().sprite = Clothes[player2ClothSerial];
					
				    othersNameTag.SetActive(true);
				    othersNameTag.GetComponent<Text>().text = player2name;


				}
				else
				{
					othersAvatar.transform.FindChild("Equipment_1_1").GetComponent<SpriteRenderer>().sprite = Caps[player1CapSerial];
					othersAvatar.transform.FindChild("Equipment_1_0").GetComponent<SpriteRenderer>().sprite = Clothes[player1ClothSerial];
					othersNameTag.GetComponent<Text>().text = player1name;

					player2CapSerial = Vars.capSerial;
					player2ClothSerial = Vars.clothSerial;
					player2name = localAvatar.GetComponent<localAvatarInfo>().myname;

					// In this branch the other avatar and countdown appear only once an object
					// named Player1 exists in the scene.
					if(GameObject.Find("Player1"))
					{
						othersAvatar.SetActive(true);
						countDownNumber.SetActive(true);
					}
				}
			}
		}
	}
}

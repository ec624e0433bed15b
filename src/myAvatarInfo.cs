/*
 * Publishes this player's cap, cloth and name to the shared avatar component, which it finds by
 * object name. The host writes the player 1 fields directly. A client's own player writes the
 * player 2 fields locally and sends them to the server by command every frame.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityStandardAssets.Network;

public class myAvatarInfo : NetworkBehaviour 
{
	public CheckEquipmentInfo equipmentInfo;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (equipmentInfo == null) 
		{
			if (GameObject.Find ("Avatars") != null)
			{
				equipmentInfo = GameObject.Find ("Avatars").GetComponent<CheckEquipmentInfo> ();
			}
		}
		else
		{
			if (isServer) 
			{
				equipmentInfo.Networkplayer1CapSerial = Vars.capSerial;
				equipmentInfo.Networkplayer1ClothSerial = Vars.clothSerial;
			}
			else if(isLocalPlayer)
			{
				equipmentInfo.Networkplayer2CapSerial = Vars.capSerial;
				equipmentInfo.Networkplayer2ClothSerial = Vars.clothSerial;
				CmdRefreshEquipments(Vars.capSerial,Vars.clothSerial,equipmentInfo.localAvatar.GetComponent<localAvatarInfo>().myname);
			}
		}
	}

	[Command]
	void CmdRefreshEquipments(int cap, int cloth, string name)
	{
		// The server ignores indices outside the Caps and Clothes arrays and keeps the previous
		// value.
		if (cap >= 0 && cap < equipmentInfo.Caps.Length)
		{
			equipmentInfo.Networkplayer2CapSerial = cap;
		}
		if (cloth >= 0 && cloth < equipmentInfo.Clothes.Length)
		{
			equipmentInfo.Networkplayer2ClothSerial = cloth;
		}
		equipmentInfo.Networkplayer2name = name;
	}
}

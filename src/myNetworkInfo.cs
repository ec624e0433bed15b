/*
 * Once the canvas object is found, copies the local score into the canvas's synced score fields
 * each frame. The host fills player 1, while a client's own player fills player 2 locally and
 * sends it to the server by command so it syncs.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityStandardAssets.Network;
using UnityStandardAssets.CrossPlatformInput;

public class myNetworkInfo : NetworkBehaviour
{
	public networkCanvasInfo myNTCanvasInfo;
	public GameObject myNTCanvas;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (myNTCanvas == null) 
		{
			if (GameObject.Find ("NC")!=null) 
			{
				myNTCanvas = GameObject.Find ("NC");
				myNTCanvasInfo = myNTCanvas.GetComponent<networkCanvasInfo> ();
			}
		} 
		else
		{
			if (isServer) 
			{
				myNTCanvasInfo.player1Score = Score.score;

			}
			else if(isLocalPlayer)
			{
				myNTCanvasInfo.player2Score = Score.score;
				CmdRefreshScore (Score.score);
			}
		}
	}

	[Command]
	void CmdRefreshScore(float tempscore)
	{
		myNTCanvasInfo.player2Score = tempscore;
	}
}

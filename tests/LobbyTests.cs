using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityStandardAssets.Network;
using Xunit;

/// <summary>The online lobby and battle: each side of the match is the same objects, with isServer or
/// isLocalPlayer set as the match would set them; what the other side sends is set as it would arrive.</summary>
public class LobbyTests : GameTest
{
	// The online play screen's canvas "NC" over a Game_Play board, and one player object.
	static networkCanvasInfo ScoreCanvas(board_Controller bc, bool server)
	{
		GameObject nc = new GameObject("NC");
		networkCanvasInfo info = nc.AddComponent<networkCanvasInfo>();
		// isServer picks the slot the local Score.score goes to: the two tests below expect it in
		// player1Score on the host and in player2Score on the client.
		info.isServer = server;
		info.myBoardController = bc;
		info.scoreText1 = new GameObject("score1").AddComponent<Text>();
		info.scoreText2 = new GameObject("score2").AddComponent<Text>();
		// Fill reads an Image on this bar, so the object Scenes.UI makes here must carry one or
		// Fill throws.
		info.myRivalsProgressLine = Scenes.UI("rivalProgress", nc.transform, 400, 20, Vector3.zero);
		return info;
	}

	// A player object of the match, as the network would spawn it on this side.
	static T Player<T>(bool server, bool local) where T : NetworkBehaviour
	{
		T p = new GameObject("Player").AddComponent<T>();
		p.isServer = server;
		p.isLocalPlayer = local;
		return p;
	}

	/// <summary>
	/// The bar follows the rival's score as a share of mMaxScore: a rival at 0.4 of it gives a fill
	/// asserted between 0.39 and 0.4.
	/// </summary>
	static float Fill(networkCanvasInfo info) { return info.myRivalsProgressLine.GetComponent<Image>().fillAmount; }

	[Fact]
	public void OnlineScoresShowBothAndTheHostsBarFollowsPlayerTwo()
	{
		Scenes.Board board = Program.StartPlay(9);
		networkCanvasInfo nc = ScoreCanvas(board.controller, true);
		Player<myNetworkInfo>(true, true);
		Score.score = 2000f;
		Run(0.2f);
		// mMaxScore is read only after 0.2 s of running and must be above zero, since every
		// expected fill is a fraction of it.
		float max = board.controller.song.mMaxScore;
		Assert.True(max > 0f);
		nc.player2Score = max * 0.4f; // the client's score, as its command set it on the host

		Run(2f);
		Assert.Equal(2000f, nc.player1Score);
		Assert.Equal("2000", nc.scoreText1.text);
		Assert.Equal((max * 0.4f).ToString(), nc.scoreText2.text);
		// The lower bound of 0.39 leaves room for a fill still closing in on 0.4 after 2 s.
		Assert.InRange(Fill(nc), 0.39f, 0.4f);
	}

	[Fact]
	public void OnTheClientTheBarFollowsPlayerOneHeldWithinZeroAndOne()
	{
		Scenes.Board board = Program.StartPlay(9);
		networkCanvasInfo nc = ScoreCanvas(board.controller, false);
		Player<myNetworkInfo>(false, true);
		Player<myNetworkInfo>(false, false); // the host's player object as the client sees it: writes nothing
		Score.score = 700f;
		nc.player1Score = 5000f; // the host's score, as synced
		Run(0.5f);
		Assert.Equal(700f, nc.player2Score);
		Assert.Equal(5000f, nc.player1Score);
		// Asserted strictly below 5000 / mMaxScore after 0.5 s, so the bar is still on its way to
		// the host's share.
		Assert.True(Fill(nc) > 0f && Fill(nc) < 5000f / board.controller.song.mMaxScore);

		nc.player1Score = board.controller.song.mMaxScore * 3f;
		Run(2f);
		// Three times the maximum gives progress above 1 but a fill of exactly 1; progress is kept
		// as computed while the fill is held to 0..1.
		Assert.True(nc.progress > 1f);
		Assert.Equal(1f, Fill(nc));

		nc.player1Score = -board.controller.song.mMaxScore * 3f;
		Run(2f);
		Assert.True(nc.progress < 0f);
		Assert.Equal(0f, Fill(nc));
	}

	/// <summary>
	/// Handles on the four lobby scripts the tests drive and read.
	/// </summary>
	class Lobby
	{
		public LobbyMainMenu menu;
		public CheckEquipmentInfo avatars;
		public localAvatarInfo local;
		public diffChoiceForNetwork diff;
	}

	static GameObject Avatar(string name)
	{
		// The asserts read the cap from child Equipment_1_1 and the cloth from child
		// Equipment_1_0, so both children must keep these names.
		GameObject a = new GameObject(name);
		foreach (string part in new[] { "Equipment_1_1", "Equipment_1_0" })
			new GameObject(part).AddComponent<SpriteRenderer>().transform.SetParent(a.transform);
		return a;
	}

	/// <summary>
	/// A part name that is not a child gives null from FindChild, and the chained GetComponent then
	/// throws.
	/// </summary>
	static Sprite Worn(GameObject avatar, string part) { return avatar.transform.FindChild(part).GetComponent<SpriteRenderer>().sprite; }

	/// <summary>
	/// The file comes from a TextAssets folder beside the test assembly; the first lobby test reads
	/// the same two files to check the generated name.
	/// </summary>
	static TextAsset List(string file) { return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "TextAssets", file))); }

	// The Lobby scene: the lobby panel, the avatars with the synced equipment, the local avatar and the song and
	// difficulty picker.
	static Lobby BuildLobby(int phase)
	{
		Lobby l = new Lobby();
		l.menu = new GameObject("MainPanel").AddComponent<LobbyMainMenu>();
		// The tests use 1 for player two's side and 3 on the host, later raising it to 4 to show
		// the rival.
		l.menu.tempPhase = phase;
		l.menu.matchNameInput = new GameObject("matchName").AddComponent<InputField>();

		CheckEquipmentInfo eq = l.avatars = new GameObject("Avatars").AddComponent<CheckEquipmentInfo>();
		// Four sprites each, so valid serials run 0 to 3; the host test expects 9 and -1 to be
		// turned away.
		eq.Caps = Scenes.BlankSprites("cap", 4);
		eq.Clothes = Scenes.BlankSprites("cloth", 4);
		eq.myAvatar = Avatar("myAvatar");
		eq.othersAvatar = Avatar("othersAvatar");
		eq.localAvatar = Avatar("localAvatar");
		eq.countDownNumber = new GameObject("countDown");
		eq.othersNameTag = new GameObject("othersName").AddComponent<Text>().gameObject;
		l.local = eq.localAvatar.AddComponent<localAvatarInfo>();
		l.local.netAvatars = eq;
		l.local.nameListTXT = List("names.txt");
		l.local.subNameListTXT = List("subnames.txt");
		l.local.myNameTag = new GameObject("myName").AddComponent<Text>();

		GameObject picker = new GameObject("diffChoice");
		// Engine.OneShots only records clips passed to an enabled, active AudioSource's
		// PlayOneShot, so the picker object carries a source for its sound effects.
		picker.AddComponent<AudioSource>();
		diffChoiceForNetwork d = l.diff = picker.AddComponent<diffChoiceForNetwork>();
		d.difficultyIcons = new RectTransform[3];
		// Three icons 200 apart, each 175 by 80 with a child myframe; the asserts expect the
		// chosen icon's frame widened to about 289-290 and the others left near 175.
		for (int i = 0; i < 3; i++)
		{
			d.difficultyIcons[i] = Scenes.UI("diff" + i, null, 175, 80, new Vector3(i * 200, 0, 0)).GetComponent<RectTransform>();
			Scenes.UI("myframe", d.difficultyIcons[i], 175, 80, Vector3.zero);
		}
		// Six sprites: the asserts show the chosen icon i wearing sprite 3 + i, so difficulty 1
		// shows sprite 4 and hard (2) shows sprite 5.
		d.difficultySprites = Scenes.BlankSprites("diffIcon", 6);
		// Order matters: the difficulty test expects exactly these three, in this order, in
		// Engine.OneShots.
		d.SEs = new[] { Scenes.BlankClip("choose", 0.2f), Scenes.BlankClip("nmOn", 0.2f), Scenes.BlankClip("nmOff", 0.2f) };
		d.tempTransSPD = 0.25f;
		d.mysongPic = Scenes.UI("songPic", null, 200, 200, Vector3.zero).GetComponent<Image>();
		d.mySongPics = Scenes.BlankSprites("songPic", 12);
		d.songNameCanvas = new GameObject("songNameCanvas");
		d.songName = Scenes.UI("songName", d.songNameCanvas.transform, 300, 60, Vector3.zero).GetComponent<Image>();
		d.songNames = Scenes.BlankSprites("songName", 12);
		// Starts hidden; the lobby tests expect the picker to show it once the lobby panel is
		// there.
		d.songNameCanvas.SetActive(false);
		return l;
	}

	[Fact]
	public void LobbyOnPlayerTwosSideSendsMyOutfitAndShowsTheHostsOnceThereIsAPlayerOne()
	{
		Vars.capSerial = 1;
		Vars.clothSerial = 2;
		// tempSerial packs song * 4 + difficulty: 13 is song 3 with difficulty 1, and the asserts
		// later expect 21 for song 5.
		playerData.tempSerial = 3 * 4 + 1;
		Lobby l = BuildLobby(1);
		l.menu.mysongSerial = 5;
		// Player two's own player object: a client that is the local player.
		Player<myAvatarInfo>(false, true);
		CheckEquipmentInfo eq = l.avatars;
		eq.player1CapSerial = 3; // the host's outfit and name, as synced
		eq.player1ClothSerial = 0;
		eq.player1name = "Host";
		Run(0.5f);

		Assert.Same(eq.Caps[1], Worn(eq.myAvatar, "Equipment_1_1"));
		Assert.Same(eq.Clothes[2], Worn(eq.localAvatar, "Equipment_1_0"));
		string[] names = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "TextAssets", "names.txt"));
		string[] subs = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "TextAssets", "subnames.txt"));
		// The name must be one line of names.txt followed directly by one line of subnames.txt.
		Assert.Contains(l.local.myname, names.SelectMany(n => subs.Select(s => n + s)));
		Assert.Equal(l.local.myname, l.local.myNameTag.text);
		Assert.InRange(int.Parse(l.menu.matchNameInput.text), 0, 8);
		// This side's outfit (cap 1, cloth 2 from Vars) and its name land in the player2 fields,
		// the slots the host reads.
		Assert.Equal(new object[] { 1, 2, l.local.myname }, new object[] { eq.player2CapSerial, eq.player2ClothSerial, eq.player2name });
		Assert.Same(eq.Caps[3], Worn(eq.othersAvatar, "Equipment_1_1"));
		Assert.Same(eq.Clothes[0], Worn(eq.othersAvatar, "Equipment_1_0"));
		Assert.Equal("Host", eq.othersNameTag.GetComponent<Text>().text);
		// Until an object named Player1 exists, the rival avatar and countdown stay hidden even
		// though the host's outfit is already worn.
		Assert.False(eq.othersAvatar.activeSelf);
		Assert.False(eq.countDownNumber.activeSelf);
		Assert.Equal(5 * 4 + 1, playerData.tempSerial);
		Assert.Same(l.diff.mySongPics[5], l.diff.mysongPic.sprite);
		Assert.Same(l.diff.songNames[5], l.diff.songName.sprite);
		Assert.True(l.diff.songNameCanvas.activeSelf);

		// An empty object with this name is enough to bring up the rival and the countdown.
		new GameObject("Player1");
		Run(0.1f);
		Assert.True(eq.othersAvatar.activeSelf);
		Assert.True(eq.countDownNumber.activeSelf);
	}

	// The match hands a client's command to the host's copy of the client's player object.
	static void Deliver(myAvatarInfo onHost, int cap, int cloth, string name)
	{
		// The command is private, so it is found by name and invoked; a renamed method makes
		// GetMethod return null and this call throw.
		typeof(myAvatarInfo).GetMethod("CmdRefreshEquipments", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(onHost, new object[] { cap, cloth, name });
	}

	[Fact]
	public void OnTheHostAbovePhaseTwoIAmPlayerOneAndTheRivalShowsAtPhaseFour()
	{
		Vars.capSerial = 2;
		Vars.clothSerial = 3;
		Lobby l = BuildLobby(3);
		CheckEquipmentInfo eq = l.avatars;
		Player<myAvatarInfo>(true, true);
		// The client's player object as the host holds it: server-side but not the local player,
		// the object its commands arrive on.
		myAvatarInfo client = Player<myAvatarInfo>(true, false);
		new GameObject("Player1");
		Run(0.2f);
		Deliver(client, 1, 0, "Guest");
		Run(0.2f);
		// On the host, this side's own Vars outfit (2, 3) and name fill the player1 slots.
		Assert.Equal(new object[] { 2, 3, l.local.myname }, new object[] { eq.player1CapSerial, eq.player1ClothSerial, eq.player1name });
		Assert.Same(eq.Caps[1], Worn(eq.othersAvatar, "Equipment_1_1"));
		Assert.Same(eq.Clothes[0], Worn(eq.othersAvatar, "Equipment_1_0"));
		Assert.Equal("Guest", eq.othersNameTag.GetComponent<Text>().text);
		Assert.False(eq.othersAvatar.activeSelf); // Player1 alone does not show the rival to player 1

		// Serials outside the outfit lists are kept out; the name is taken.
		Deliver(client, 9, -1, "Guest2");
		l.menu.tempPhase = 4;
		Run(0.2f);
		// Cap 9 and cloth -1 fall outside the four-entry lists, so the 1 and 0 from the first
		// command stay; only the name changes.
		Assert.Equal(new object[] { 1, 0, "Guest2" }, new object[] { eq.player2CapSerial, eq.player2ClothSerial, eq.player2name });
		Assert.Equal("Guest2", eq.othersNameTag.GetComponent<Text>().text);
		// Phase 4 is what brings the rival up here, with Player1 already present.
		Assert.True(eq.othersAvatar.activeSelf);
		Assert.True(eq.countDownNumber.activeSelf);
	}

	[Fact]
	public void LobbyDifficultyStartsFromTempSerialAndTheExtraModeIsAToggleWhereEnabled()
	{
		// Song 2 with difficulty 1 (2 * 4 + 1 = 9).
		playerData.tempSerial = 2 * 4 + 1;
		Lobby l = BuildLobby(1);
		l.menu.mysongSerial = 2;
		diffChoiceForNetwork d = l.diff;
		// Two seconds let the frame animation settle before sizes are checked.
		Run(2f);
		Assert.Equal(1, d.difficulty);
		Assert.Same(d.difficultySprites[4], d.difficultyIcons[1].GetComponent<Image>().sprite);
		Assert.InRange(d.difficultyIcons[1].FindChild("myframe").GetComponent<RectTransform>().sizeDelta.x, 289f, 290f);
		Assert.InRange(d.difficultyIcons[0].FindChild("myframe").GetComponent<RectTransform>().sizeDelta.x, 174f, 176f);

		d.OnChangeDiff(1); // already chosen: no sound
		Assert.Empty(Engine.OneShots);
		d.OnChangeDiff(3); // not enabled for this song
		Assert.Equal(1, d.difficulty);
		d.OnChangeDiff(2);
		// 2 * 4 + 2 = 10: the song part is kept and only the difficulty changes.
		Assert.Equal(2 * 4 + 2, playerData.tempSerial);

		// Turns on the extra mode, difficulty 3, for song 2 only.
		Vars.mNMEnabled[2] = true;
		d.OnChangeDiff(3);
		Assert.Equal(2 * 4 + 3, playerData.tempSerial);
		d.OnChangeDiff(0); // ignored in the extra mode
		Assert.Equal(3, d.difficulty);
		Run(2f); // shown on the hard layout, the hard icon selected
		// In the extra mode the layout moves: icon 1 sits near x = 10 instead of 200, and icon 2
		// shows hard's sprite 5.
		Assert.Equal(new object[] { 10f, d.difficultySprites[5] }, new object[] { (float)Math.Round(d.difficultyIcons[1].localPosition.x), d.difficultyIcons[2].GetComponent<Image>().sprite });
		Assert.InRange(d.difficultyIcons[2].FindChild("myframe").GetComponent<RectTransform>().sizeDelta.x, 289f, 290f);
		d.OnChangeDiff(3);
		// Choosing 3 again leaves the extra mode and lands on hard (2).
		Assert.Equal(2, d.difficulty);
		// Only three calls played a sound: choosing 2 (choose), entering 3 (nmOn) and leaving it
		// (nmOff); the repeat of 1, the refused 3 and the ignored 0 were silent.
		Assert.Equal(new[] { d.SEs[0], d.SEs[1], d.SEs[2] }, Engine.OneShots);

		l.menu.mysongSerial = 4;
		Run(0.1f);
		// The song changes from the lobby and the difficulty is carried over: 4 * 4 + 2 = 18.
		Assert.Equal(4 * 4 + 2, playerData.tempSerial);

		// A lobby song without the extra mode drops it back to hard; the other buttons work again.
		Vars.mNMEnabled[4] = true;
		d.OnChangeDiff(3);
		l.menu.mysongSerial = 5;
		Run(0.1f);
		d.OnChangeDiff(1);
		// Song 5 has no extra mode, so it is back on hard, and choosing 1 gives 5 * 4 + 1 = 21.
		Assert.Equal(5 * 4 + 1, playerData.tempSerial);
	}

	[Fact]
	public void LobbyPiecesWaitForThePanelAndThePickerAnimatesMeanwhile()
	{
		playerData.tempSerial = 1;
		Lobby l = BuildLobby(1);
		l.menu.gameObject.SetActive(false); // not there yet: Find does not see it
		Run(1f);
		// The missing panel must not make any script fail in the meantime.
		Assert.Empty(Engine.Errors);
		Assert.True(l.diff.difficultyIcons[1].FindChild("myframe").GetComponent<RectTransform>().sizeDelta.x > 280f);
		l.menu.gameObject.SetActive(true);
		Run(0.1f);
		// Once active, the panel is picked up by both avatar scripts, and the song name is shown.
		Assert.Equal(new object[] { l.menu, l.menu, true }, new object[] { l.avatars.lobbyMainMenu, l.local.lobbyMainMenu, l.diff.songNameCanvas.activeSelf });
	}

	static GameObject Bullet(Vector3 at, Vector3 direction)
	{
		GameObject b = new GameObject("bullet");
		b.transform.position = at;
		b.AddComponent<Rigidbody>();
		b.AddComponent<BoxCollider>();
		// The direction the bullet is given to fly along.
		b.AddComponent<NetworkSpaceshipBullet>().originalDirection = direction;
		return b;
	}

	[Fact]
	public void BulletFliesAtTwoHundredAndIsGoneOnAHitOrAfterThreeSeconds()
	{
		GameObject wall = new GameObject("wall");
		wall.transform.position = new Vector3(100, 0, 0);
		// A 10-wide box at x = 100 has its near face at x = 95, which a bullet from the origin at
		// 200 per second reaches after about 0.475 s.
		wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);
		GameObject hits = Bullet(Vector3.zero, Vector3.right);
		GameObject flies = Bullet(new Vector3(0, -50, 0), Vector3.down);

		Run(0.25f);
		Assert.True(flies.transform.forward == Vector3.down);
		// -50 - 200 * 14 / 60 = -96.667: fourteen sixtieths of a second of travel downward at 200
		// per second.
		Assert.Equal(-50f - 200f * 14 / 60f, flies.transform.position.y, 3);
		Run(0.35f);
		// 0.6 s have passed, past the 0.475 s the hit needs.
		Assert.False(hits);
		Assert.True(flies);
		Run(2.35f);
		Assert.True(flies);
		Run(0.1f);
		// The lone bullet is still there at 2.95 s and gone by 3.05 s, so its lifetime of three
		// seconds falls between them.
		Assert.False(flies);
	}
}

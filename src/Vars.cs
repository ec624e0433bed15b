/// <summary>
/// Game-wide settings and progress kept in statics so they persist across scene loads.
/// </summary>
public static class Vars {
	public static int Scene = 0;
	public static int gameMode = 0;
	public static float soundLevel = 0;
	public static float soundEffect = 0;
	public static float brightness = 0;
	public static float offset = 0;
	public static float noteSpeed = 0;
	public static int storyProgress = 0;
	public static int selectedMusic = 0;
	public static int[] sortedTracks;
	public static int sortingMethod = 0;
	public static int selectedDiff = 0;
	/// <summary>
	/// Twelve slots; songs are indexed by serial up to 35 elsewhere, so only low serials fit here.
	/// </summary>
	public static bool[] songUnlocked = new bool[12];
	public static int capSerial = 0; //unlocked cap Number.
	public static int clothSerial = 0; //unlocked clothes Number.
	public static bool[] mNMEnabled = new bool[12];
	public static bool[] equipmentAchieved = new bool[8];
	public static bool[] tutorialUnlocked = new bool[8];

	public static int equipmentTotalCnt = 0; //unlocked equipment Number.
	
	public struct music //worry why it is in here; because we don't have DB.
	{
		public string mName;
		public string mArtist;
		public float mBPM;
		public int mDiff;
		public int mLevel;
		public int mNoteLength;
		public float mHighScore;
		public float mMaxScore;
		public int mAchievement;
		public string mBoardSet;
		
		//constructer
		public music(string name, string artist, int bpm, int diff, int level, int noteLength,
		             float highScore, float maxScore, int achievement, string boardSet)
		{
			this.mName = name;
			this.mArtist = artist;
			this.mBPM = bpm;
			this.mDiff = diff;
			this.mLevel = level;
			this.mNoteLength = noteLength;
			this.mHighScore = highScore;
			this.mMaxScore = maxScore;
			this.mAchievement = achievement;
			this.mBoardSet = boardSet;
		}
	}

	public struct plot //worry why it is in here; because we don't have DB.
	{

		private int pMusic; //연관된 노래 번호
		private int pParagraph; //소설 단락 수
		
	}
}

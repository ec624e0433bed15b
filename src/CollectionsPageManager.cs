/*
 * Drives a collections screen made of three fading panels: a list of four countries, a detail page
 * for the chosen country, and a tutorial list. Start turns unlock flags from Vars and playerData
 * into per-country percentages. Each frame, Update runs checkPhase to fade panels toward the
 * active one, then reads taps only when the camera is at x -13 or less. The static tempPhase picks
 * the panel (0 closed, 1 countries, 2 detail), NoviceHintPhase overrides it with the tutorial
 * list, and a song-picture overlay blocks both while shown. Taps count on mouse release inside a
 * box around a button; holding shows that button's highlight child.
 */
using UnityEngine;

public class CollectionsPageManager : MonoBehaviour {

	/// <summary>
	/// One percentage per country, filled once by checkAchievementRate.
	/// </summary>
	int[] achieveRate = new int[4];

	public Button_Manager buttonManager;

	/// <summary>
	/// Static copy of Vars.songUnlocked; country c owns entries c*3 to c*3+2.
	/// </summary>
	public static bool[] songAccessed = new bool[12];
	/// <summary>
	/// Static so other classes can open or close the page; 0 means closed.
	/// </summary>
	public static int tempPhase;

	/// <summary>
	/// When true, the tutorial list replaces phases 1 and 2, whatever tempPhase holds.
	/// </summary>
	public bool NoviceHintPhase;
	public SpriteRenderer NoviceHintPic;

	public GameObject[] phases;
	public bool animating;
	/// <summary>
	/// Entries 0 and 1 are the opacities of the phase 1 and phase 2 panels, and entry 2 is the
	/// tutorial panel's opacity, each kept within 0 to 1.
	/// </summary>
	public float[] alpha;
	float timer;
	public GameObject textPhase1;

	public UnityEngine.UI.Text[] aRateText;

	Vector3 mousePos;

	 //in phase 1;
	public Transform[] buttonsInPhase1;
	public Sprite[] spritesCollectedInPhase1;
	/// <summary>
	/// Chosen country, 0 to 3, used to index every per-country array on the detail page.
	/// </summary>
	public static int countrySerial;

	//in phase 2;
	public Sprite[] countryCollectedTags;
	/// <summary>
	/// Slot 0 holds the two launch zones, slots 1 to 3 the songs, and slot 6 the back button; slots
	/// 4 and 5 only carry highlights lit from slot 0.
	/// </summary>
	public SpriteRenderer[] buttonsInPhase2;
	public Sprite[] songSpritesCollectedInPhase2;
	public Sprite[] songSpritesNotCollectedForPhase2;
	public Sprite[] songPics;
	public UnityEngine.UI.Image songPicInCollections;
	public SpriteRenderer[] equipsInPhase2;
	public Sprite[] capCollectedInPhase2;
	public Sprite[] clothCollectedInPhase2;
	public Sprite[] capCollectedTappingInPhase2;
	public Sprite[] clothCollectedTappingInPhase2;

	//in phase 3;
	public SpriteRenderer[] buttonsInPhase3;
	public Sprite[] spritesCollectedInPhase3;

	public bool showingSongPic;
	/// <summary>
	/// Song index within the country (0 to 2); -1 starts the overlay's fade-out.
	/// </summary>
	int songPicSerial;

	// Use this for initialization
	void Start () {
		alpha = new float[3];
		checkAchievementRate();
	}
	
	// Update is called once per frame
	void Update () {
		checkPhase();
		if(Camera.main.transform.position.x>-13)
			return;
		if(tempPhase!=0){
			// Uses the camera's negated z as depth, so the tap is projected onto the z = 0 plane
			// the buttons lie in.
			mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z*-1));
			if(Input.GetMouseButtonUp(0)){
				// A release right of x -10 closes the page, but only once the song picture is
				// fully transparent, so a tap while it shows does not also exit.
				if(mousePos.x>-10){
					if(songPicInCollections.color.a==0){
						tempPhase = 0;
						Camera_Ctrl.goToCollectionPage = false;
						buttonManager.listOpened = false;
					}
				}
				// A release near this fixed point opens the tutorial list and hides any song
				// picture at once.
				if(Vector3.Distance(mousePos, new Vector3(-12.2f, 2.1f, 0))<0.9){
					NoviceHintPhase = true;
					songPicInCollections.color = new Color(1,1,1,0);
				}
			}
			if(Input.GetMouseButton(0)){
				if(Vector3.Distance(mousePos, new Vector3(-12.2f, 2.1f, 0))<0.9){
					NoviceHintPic.enabled = true;
				}
			}
			else{
				// Any frame without the button held hides the hint picture, wherever the last
				// press was.
				NoviceHintPic.enabled = false;
			}
		}
		// While animating, the close and hint checks above still run; only panel input is skipped.
		if(animating)
			return;
		if(NoviceHintPhase){
			actionsInPhase3();
		}
		else if(showingSongPic){
			if(songPicSerial!=-1){
				// Songs are stored three per country, e.g. country 1, song 2 gives picture 5.
				songPicInCollections.sprite = songPics[songPicSerial+countrySerial*3];
				songPicInCollections.color = Color.Lerp(songPicInCollections.color, new Color(1, 1, 1, 1), Time.deltaTime*2);
			}
			else{
				songPicInCollections.color = Color.Lerp(songPicInCollections.color, new Color(1, 1, 1, 0), Time.deltaTime*2);
				// The lerp only approaches zero, so below 0.1 it snaps to exactly 0; the close
				// check above needs that exact value.
				if(songPicInCollections.color.a<0.1){
					songPicInCollections.color = new Color(1, 1, 1, 0);
					showingSongPic = false;
				}
			}
			// The overlay opens on a release, so the next press dismisses it.
			if(Input.GetMouseButtonDown(0)){
				songPicSerial = -1;
			}
		}
		else{
			switch(tempPhase){
				case 1:{
					actionsInPhase1();
				}break;
				case 2:{
					actionsInPhase2();
				}break;
			}
		}
	}
	/// <summary>
	/// Each country can reach 100: three songs at 16 each (100/6 in integer division), two
	/// equipment items at 16, and the story at 20, for 48+32+20.
	/// </summary>
	void checkAchievementRate(){
		for(int i=0;i<12;i++){
			songAccessed[i] = Vars.songUnlocked[i];
			if(songAccessed[i]){
				achieveRate[i/3]+=100/6;
			}
		}
		for(int i=0;i<8;i++){
			if(Vars.equipmentAchieved[i])
				achieveRate[i/2]+=16;
		}
		for(int i=0;i<4;i++){
			if(playerData.storyLoaded[i])
				achieveRate[i]+=20;
			aRateText[i].text = achieveRate[i].ToString()+"%";
		}
	}
	/// <summary>
	/// Fades at one unit per second, so a panel takes one second to fully appear or vanish. With
	/// tempPhase 0 and no tutorial, all three fade out.
	/// </summary>
	void checkPhase(){
		if(NoviceHintPhase){
			for(int i=0;i<2;i++){
				alpha[i]-=Time.deltaTime;
				if(alpha[i]<0)
					alpha[i]=0;
			}
			alpha[2]+=Time.deltaTime;
			if(alpha[2]>1)
				alpha[2]=1;
		}
		else{
			alpha[2]-=Time.deltaTime;
			if(alpha[2]<0)
				alpha[2]=0;
			for(int i=0;i<2;i++){
				if(tempPhase==i+1){
					alpha[i]+=Time.deltaTime;
					if(alpha[i]>1)
						alpha[i]=1;
				}
				else{
					alpha[i]-=Time.deltaTime;
					if(alpha[i]<0)
						alpha[i]=0;
				}
			}
		}
		for(int i=0;i<2;i++){
			for(int j=0;j<phases[i].transform.childCount;j++){
				// The fifth child of the phase 1 panel keeps its own colour.
				if(i==0&&j==4)//wiggle line;
					continue;
				phases[i].transform.GetChild(j).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha[i]);
			}
		}
		for(int i=0;i<phases[2].transform.childCount;i++){
			phases[2].transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha[2]);
		}
		// The phase 1 text follows the phase 1 panel's opacity in a fixed tint.
		for(int i=0;i<textPhase1.transform.childCount;i++){
			textPhase1.transform.GetChild(i).GetComponent<UnityEngine.UI.Text>().color = new Color(0.8235294f, 0.61960787f, 0.46666667f, alpha[0]);
		}
	}

	/// <summary>
	/// Collected sprites are set each frame, never reverted. A country's hit box spans 2 units each
	/// side in x and 0.8 in y; if boxes overlap, the later country wins.
	/// </summary>
	void actionsInPhase1(){
		for(int i=0;i<4;i++){
			if(playerData.storyLoaded[i]){
				buttonsInPhase1[i].GetComponent<SpriteRenderer>().sprite = spritesCollectedInPhase1[i];
			}
		}
		if(Input.GetMouseButton(0)){
			for(int i=0;i<4;i++){
				// Inside the box but with the story not loaded, the highlight is left unchanged.
				if(Mathf.Abs(mousePos.x-buttonsInPhase1[i].position.x)<2){
					if(Mathf.Abs(mousePos.y-buttonsInPhase1[i].position.y)<0.8){
						if(playerData.storyLoaded[i])
							buttonsInPhase1[i].GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
					}
					else{
						buttonsInPhase1[i].GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
					}
				}
				else{
					buttonsInPhase1[i].GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
				}
			}
		}
		else{
			for(int i=0;i<4;i++){
				buttonsInPhase1[i].GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		if(Input.GetMouseButtonUp(0)){
			for(int i=0;i<4;i++){
				if(Mathf.Abs(mousePos.x-buttonsInPhase1[i].position.x)<2){
					if(Mathf.Abs(mousePos.y-buttonsInPhase1[i].position.y)<0.8){
						if(playerData.storyLoaded[i]){
							tempPhase = 2;
							countrySerial = i;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The whole page is refreshed only when the country's first song is unlocked; otherwise the
	/// sprites keep their earlier values.
	/// </summary>
	void actionsInPhase2(){
		if(songAccessed[countrySerial*3]){
			buttonsInPhase2[0].sprite = countryCollectedTags[countrySerial];
			if(Vars.equipmentAchieved[countrySerial*2]){
				equipsInPhase2[0].sprite = capCollectedInPhase2[countrySerial];
				equipsInPhase2[0].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = capCollectedTappingInPhase2[countrySerial];
			}
			else{
				// Entry 4 is the uncollected picture, so the cap and cloth arrays need five
				// entries.
				equipsInPhase2[0].sprite = capCollectedInPhase2[4];
			}
			if(Vars.equipmentAchieved[countrySerial*2+1]){
				equipsInPhase2[1].sprite = clothCollectedInPhase2[countrySerial];
				equipsInPhase2[1].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = clothCollectedTappingInPhase2[countrySerial];
			}
			else{
				equipsInPhase2[1].sprite = clothCollectedInPhase2[4];
			}
			// Slot i shows song countrySerial*3+i-1, e.g. country 2, slot 3 is song 8.
			for(int i=1;i<4;i++){
				if(songAccessed[countrySerial*3+i-1]){
					buttonsInPhase2[i].sprite = songSpritesCollectedInPhase2[countrySerial*3+i-1];
				}
				else{
					buttonsInPhase2[i].sprite = songSpritesNotCollectedForPhase2[i-1];
				}
			}
		}
		if(Input.GetMouseButtonUp(0)){
			if(songAccessed[countrySerial*3]){
				// The launch zones sit 3.2 units right and left of slot 0, each 1 unit wide each
				// side and 0.7 units tall each side.
				if(Mathf.Abs(mousePos.x-(buttonsInPhase2[0].transform.position.x+3.2f))<1f){
					if(Mathf.Abs(mousePos.y-buttonsInPhase2[0].transform.position.y)<0.7){
						Loading_Manager.theSceneToLoad = 8;
						Camera_Ctrl_IllBrowse.tempIllustration = countrySerial;
						Application.LoadLevel("Loading");
					}
				}
				// Static fields are set here for the story scene that the loading scene goes to.
				if(Mathf.Abs(mousePos.x-(buttonsInPhase2[0].transform.position.x-3.2f))<1f){
					if(Mathf.Abs(mousePos.y-buttonsInPhase2[0].transform.position.y)<0.7){
						Loading_Manager.theSceneToLoad = 6;
						Story_controller_ver2.currentChapter = countrySerial;
						Application.LoadLevel("Loading");
						Story_controller_ver2.whereToGo = 1;
					}
				}
			}
		}
		if(Input.GetMouseButton(0)){
			for(int i=0;i<7;i++){
				if(i==0){
					if(Mathf.Abs(mousePos.x-(buttonsInPhase2[i].transform.position.x-3.2f))<1f){
						if(Mathf.Abs(mousePos.y-buttonsInPhase2[i].transform.position.y)<0.7){
							buttonsInPhase2[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
							// The continue skips the clearing below, keeping both highlights lit.
							buttonsInPhase2[4].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
							continue;
						}
					}
					if(Mathf.Abs(mousePos.x-(buttonsInPhase2[i].transform.position.x+3.2f))<1f){
						if(Mathf.Abs(mousePos.y-buttonsInPhase2[i].transform.position.y)<0.7){
							buttonsInPhase2[i].transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
							buttonsInPhase2[5].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
							continue;
						}
					}
					buttonsInPhase2[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
					buttonsInPhase2[i].transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
					buttonsInPhase2[4].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
					buttonsInPhase2[5].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
				}
				else if(i<4){
					if(Mathf.Abs(mousePos.x-buttonsInPhase2[i].transform.position.x)<1.2){
						if(Mathf.Abs(mousePos.y-buttonsInPhase2[i].transform.position.y)<1.6){
							buttonsInPhase2[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
						}
						else{
							buttonsInPhase2[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
						}
					}
					else{
						buttonsInPhase2[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
					}
				}
				else if(i==6){
					if(Mathf.Abs(mousePos.x-buttonsInPhase2[i].transform.position.x)<0.3){
						if(Mathf.Abs(mousePos.y-buttonsInPhase2[i].transform.position.y)<0.3){
							buttonsInPhase2[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
						}
						else{
							buttonsInPhase2[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
						}
					}
					else{
						buttonsInPhase2[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
					}
				}
			}
			// Equipment highlights appear only for achieved items, with a 0.7-unit box each side.
			if(songAccessed[countrySerial*3]){
				for(int i=0;i<2;i++){
					if(Vars.equipmentAchieved[countrySerial*2+i]){
						equipsInPhase2[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
						if(Mathf.Abs(mousePos.x-equipsInPhase2[i].transform.position.x)<0.7){
							if(Mathf.Abs(mousePos.y-equipsInPhase2[i].transform.position.y)<0.7){
								equipsInPhase2[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
							}
						}
					}
					else{
						equipsInPhase2[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
					}
				}
			}
		}
		else{
			// With the button released, every highlight on the page is cleared.
			for(int i=0;i<7;i++){
				buttonsInPhase2[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
			}
			buttonsInPhase2[0].transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
			for(int i=0;i<2;i++){
				equipsInPhase2[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		if(Input.GetMouseButtonUp(0)){
			// The back button returns to the country list; the detail panel then fades out in
			// checkPhase.
			if(Mathf.Abs(mousePos.x-buttonsInPhase2[6].transform.position.x)<0.3){
				if(Mathf.Abs(mousePos.y-buttonsInPhase2[6].transform.position.y)<0.3){
					tempPhase = 1;
				}
			}
			for(int i=1;i<4;i++){
				if(songAccessed[countrySerial*3+i-1]){
					if(Mathf.Abs(mousePos.x-buttonsInPhase2[i].transform.position.x)<1.2){
						if(Mathf.Abs(mousePos.y-buttonsInPhase2[i].transform.position.y)<1.6){
							songPicSerial = i-1;
							// The fourth country (index 3) never opens the song picture, though
							// songPicSerial is still set.
							if(countrySerial<3)
								showingSongPic = true;

						}
					}
				}
			}
		}
	}

	/// <summary>
	/// buttonsInPhase3 needs nine entries: eight tutorials plus the back button at index 8.
	/// </summary>
	void actionsInPhase3(){
		for(int i=0;i<8;i++){
			if(Vars.tutorialUnlocked[i]){
				buttonsInPhase3[i].sprite = spritesCollectedInPhase3[i];
			}
		}
		if(Input.GetMouseButtonUp(0)){
			// Clearing the flag lets checkPhase fade back to whichever phase tempPhase holds.
			if(Mathf.Abs(mousePos.x-buttonsInPhase3[8].transform.position.x)<0.3){
				if(Mathf.Abs(mousePos.y-buttonsInPhase3[8].transform.position.y)<0.3){
					NoviceHintPhase = false;
				}
			}
		}
		if(Input.GetMouseButton(0)){
			for(int i=0;i<8;i++){
				if(Mathf.Abs(mousePos.x-buttonsInPhase3[i].transform.position.x)<2){
					if(Mathf.Abs(mousePos.y-buttonsInPhase3[i].transform.position.y)<0.5){
						buttonsInPhase3[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
					}
					else{
						buttonsInPhase3[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
					}
				}
				else{
					buttonsInPhase3[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
				}
			}
		}
		if(Input.GetMouseButtonUp(0)){
			for(int i=0;i<8;i++){
				if(Mathf.Abs(mousePos.x-buttonsInPhase3[i].transform.position.x)<2){
					if(Mathf.Abs(mousePos.y-buttonsInPhase3[i].transform.position.y)<0.5){
						// Only unlocked tutorials launch; the return scene is recorded for
						// TutorialControl.
						if(Vars.tutorialUnlocked[i]){
							Application.LoadLevel("Loading");
							Loading_Manager.theSceneToLoad = 10;
							TutorialControl.currentTutorial = i;
							TutorialControl.tutorialReturnScene = 1;
						}
					}
				}
				// Every tutorial highlight is cleared on release, hit or not.
				buttonsInPhase3[i].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
			}
		}
	}
	/// <summary>
	/// Clears the flag so Update goes back to handling panel input.
	/// </summary>
	void resumeAnimating(){
		animating = false;
	}
}

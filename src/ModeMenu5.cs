using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Level-select menu. On enable it rebuilds each level icon's tag and logos from PlayerPrefs, and
/// touches on those icons load a level or open the ads menu.
/// </summary>
[System.Serializable]
public class ModeMenu5 : MonoBehaviour
{
	// IN EDITOR
	public PlayerCar5 PlayerCarScript;			//Drag the PlayerCar there
	public GameObject[] AllLevels;				//How much levels do you have?
	
	/// <summary>
	/// Cached from AllLevels on enable. CompletedLogos, LockedLogos and AdsLogos must have at least
	/// this many entries, because they are indexed by the same i.
	/// </summary>
	private int AllLevelsLength;					
	
	public GameObject[] CompletedLogos;			//Completed logo that is shown upon completed level
	public GameObject[] LockedLogos;			//Locked logo that is shown upon level challenege
	public GameObject[] AdsLogos;				//Watch Ads logo that is shown upon locked level
	
	private int Progress;						//how much levels are completed already?
	
	public TextMesh ProgressText;				//Text that shows progress
	
	public GameObject ThisModeMenu;				//Game object of this Mode Menu
	public Collider CloseButtColl;				//Collider of the close button
	public Animation CloseButtAnimation;		//Animation of the close button
	
	public GameObject ModeMenuButt;				//Game Object of Mode Object Button
	
	public Camera controlscam;					//Controls cam
	
	public AudioSource AudioSound;				//Audio Source of this Object
	public AudioClip ButtonSoundClip;			//Audio clip of Button
	public AudioClip MenuSoundClip;				//Audio clip of Menu Swoosh
	
	public GameObject AllPosCheckTriggers;		//All pos check triggers to hide
	public PosCheck_ModeMenuTrig5 SavePosition;	//Save position script

    private bool FreePlay;                      //When this true, then Player will be able to play on Free Play Mode
	private int TotalFreeLevels = 1;            //How many Free Levels will Player get
	private bool NeedToWatchAdd;				//Is advertisement need to watch?
	
	public GameObject ShowAdsMenu;				//Drag the ShowAdsMenu
	public ShowAdsMenu5 ShowAdsMenuScript;		//ShowAdsMenu script
	public ModeMenu5 ThisModeMenuScript;			//This menu's script
	private int NextLevelToPlay;				//If next level is not set then set it to 0 when possible
	
	//START
	public void OnEnable() 
    {
        // FreePlay is forced true here, so the block below always runs.
        FreePlay = true;

        //how many levels are there in this session?
        AllLevelsLength = AllLevels.Length;
		
		if(FreePlay == true)
 		{	
            //progress is set to 0
            Progress = 0;
 			// NextLevelToPlay is not reset on enable, so a value from an earlier enable carries
 			// into this pass.
 			for(int i = 0; i < AllLevels.Length; i++)
 			{
				
				// A level counts as reached once any PlayerPrefs key exists under its object name,
				// whatever the stored value.
				if(PlayerPrefs.HasKey(AllLevels[i].name))
				{
					AllLevels[i].tag = "unlocked";
					LockedLogos[i].SetActive(false);
					AdsLogos[i].SetActive(false);
					// A level is complete when its key holds 20 or its "DoneOnce" key holds 1. For
					// example, after levels 0 and 1 are complete, Progress is 2 and
					// NextLevelToPlay is 2.
					if(PlayerPrefs.GetInt(AllLevels[i].name, 0) == 20 || PlayerPrefs.GetInt(AllLevels[i].name+"DoneOnce", 0) == 1)
					{
						CompletedLogos[i].SetActive(true);
						Progress = Progress + 1;
						// Progress counts completed levels and does not track the index, so a gap
						// among completed levels makes NextLevelToPlay lag behind the true next
						// index.
						NextLevelToPlay = Progress;                     //if this level is completed, then set next level to play to the next level
					}
				}
				else if(!PlayerPrefs.HasKey(AllLevels[i].name) && NextLevelToPlay >= TotalFreeLevels && i == NextLevelToPlay)	//How many Free Levels Player gets, before he has to watch ads
				{
					// Only the single level at index NextLevelToPlay gets the ads icon, and only
					// once at least TotalFreeLevels levels are complete. Later unreached levels
					// keep their locked look.
					AllLevels[i].tag = "watchads";
					LockedLogos[i].SetActive(false);
					AdsLogos[i].SetActive(true);
				}
 			}
			
			ProgressText.text = "Progress : " + Progress + " / " + AllLevels.Length;		//update progress text
			// Level 0 is unlocked even with no saved key, so a first run always has a playable
			// level.
			AllLevels[0].tag = "unlocked";
			LockedLogos[0].SetActive(false);
			PlayerPrefs.Save();
		}
        //Stop the veichle so player won't run over other objects
        PlayerCarScript.StopTheVeichle();
	}
	
	//UPDATE
	public void Update()
	{
        //Track Finger Touches
        for(int i = 0; i < Input.touchCount; i++)
        {
            var touch = Input.GetTouch(i);

            //Create ray from ControlsCam
            var ray = controlscam.ScreenPointToRay(touch.position);
            RaycastHit hit;

            //If ray hits a collider
            if(Physics.Raycast(ray, out hit, 10))
            {
                //If player has just touched the screen
                if(touch.phase == TouchPhase.Began)
                {  
                    //Create Temp Game Object
                    GameObject tempobj = hit.collider.gameObject;

                    //Check if Free Play is true
                    if(FreePlay == true)
                    {
                        //Check if it is not locked
                        if(tempobj.tag == "unlocked")
                        {
                            //StartCoroutine New Level Load
                            StartCoroutine(LoadingNewLevel(tempobj.GetComponent<Animation>(), tempobj.name));    
                        }
                        //Or Else
                        else if(tempobj.tag == "watchads")
                        {
                            ShowAdsMenu.SetActive(true);
                            // The ads menu is given the index to unlock. Passing this script lets
                            // it call back ApplyAdsSettings once the ad is done.
                            ShowAdsMenuScript.ApplyAdsSettings(NextLevelToPlay, ThisModeMenuScript, null);
                        }
                    }
                    
                    // This check sits outside the FreePlay branch, so the close button works in
                    // every mode.
                    if(hit.collider == CloseButtColl)
                    {
                        StartCoroutine(CloseThis());
                    } 
                }
            }
        }
	}

	//NEW LEVEL LOAD
	IEnumerator LoadingNewLevel(Animation animation, string LevelToLoad)
	{
        // The player position is saved before leaving the scene so it can be restored on return.
        SavePosition.SetPosAndRot();        //Save Position

        AudioSound.Play();                  //Play Audio of Button

        //Play Button Animation
        animation.Play();	

        //Wait for animation to stop
        yield return new WaitForSeconds(animation.clip.length);

        //Load New Level
        SceneManager.LoadScene(LevelToLoad);
    }

	//CLOSING MENU
	IEnumerator CloseThis()
	{
		AudioSound.clip  = ButtonSoundClip;					//Set button sound
		AudioSound.Play();									//Play button sound
		CloseButtAnimation.Play();							//Play close button animation
		yield return new WaitForSeconds(CloseButtAnimation.clip.length);	//Wait few seconds
		ModeMenuButt.SetActive(true);						//Active mode menu button
		AudioSound.clip = MenuSoundClip;					//Set audio to menu's one
		ThisModeMenu.SetActive(false);						//Hide this mode menu
	}

	/// <summary>
	/// Called back by the ads menu. It creates an empty key for the next level so OnEnable treats
	/// that level as reached from now on.
	/// </summary>
	public void ApplyAdsSettings()	
	{
		// Keys are named "Level " plus a number. With NextLevelToPlay at 2 this writes "Level 3",
		// so the level objects must carry the matching names for the unlock to persist.
		int NewLevel = NextLevelToPlay+1;
		if(!PlayerPrefs.HasKey("Level "+NewLevel)) {PlayerPrefs.SetInt("Level "+NewLevel, 0);}
		//Set this level as the next level to start, to make sure players proceeds in the game
		PlayerPrefs.SetInt("SavedLevel", NewLevel);
		
		PlayerPrefs.Save();
		//Unlock this level's Icon
		AdsLogos[NextLevelToPlay].SetActive(false);
		AllLevels[NextLevelToPlay].tag = "unlocked";
	}
}

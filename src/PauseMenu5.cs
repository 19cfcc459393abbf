using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// In-game pause menu with settings, home, restart, reset-level, free-mode and resume buttons.
/// </summary>
[System.Serializable]
public class PauseMenu5 : MonoBehaviour
{
	// IN EDITOR
	public MainCamera5 MainCamScript;			//Main camera script
	
	public bool FreeMode = false;				//This toggle will show if this Menu was opened inside Free Mode or not.
	
	//Position Check
	public GameObject AllPosCheckTriggers;		//All Pos Check Triggers
	public PosCheck_ModeMenuTrig5 SavePosition;	//Save Position Script
	
	//Pausing AI Cars, so they won't drive away
	public GameObject AICars; 					// AI Cars

    public Camera controlscam;					//controlscam
	public GameObject PauseMenuButt;			//Back To Game Button
	
	public GameObject ThisMenu;					//This pause menu game object
	
	public AudioSource AudioSound;				//Audio Source of this Object
	public AudioClip ButtonSoundClip;			//Audio clip of Button
	public AudioClip MenuSoundClip;				//Audio clip of Menu Swoosh
		
	public Collider CloseButtColl;				//Close button collider
	public Animation CloseButtAnimation;		//Close button animation
	
	public GameObject SettingsMenu;				//Settings Menu
	public Collider SettingsMenuButtColl;		//Collider of Settings Menu Button
	public Animation SettingsMenuButtAnimation;	//Animation of Settings Menu Button
	
	public Collider HomeButtColl;				//This Button's Collider
	public Animation HomeButtAnimation;			//This Button's Animation
	
	public Collider RestartButtColl;			//This Button's Collider
	public Animation RestartButtAnimation;		//This Button's Animation
	
	public Collider RestartLevButtColl;			//This Button's Collider
	public Animation RestartLevButtAnimation;	//This Button's Animation
	
	public GameObject freeModeButt;				//Mode Menu Button
	public Collider freeModeButtColl;			//Mode Menu Button's Collider
	public Animation freeModeButtAnimation;		//Mode Menu Button's Animation
	
	private int taskID;							//this level's task id

	
	//START
	public void Start()
	{
		// In free mode there is no free-mode button to offer, so it is hidden.
		if(FreeMode == true) freeModeButt.SetActive(false);		//If free mode is true, then hide all mode menu butts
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
					//If Player has touched SettingsMenu
					if(hit.collider == SettingsMenuButtColl)
					{
						StartCoroutine(DoWork(true));
					}
					//If Player has touched Home Button
					else if(hit.collider == HomeButtColl)
					{
						// Build index 0 is the home scene.
						StartCoroutine(LoadingNewLevel(HomeButtAnimation, 0, false));
					}
					else if(hit.collider == RestartButtColl)
					{
						StartCoroutine(LoadingNewLevel(RestartButtAnimation, SceneManager.GetActiveScene().buildIndex, true));
					}
					//If Restart Level
					else if(hit.collider == RestartLevButtColl)
					{  
						// Writing 0 to the scene's key resets its stored progress. The key
						// remains, so the level still counts as reached in the mode menu.
						PlayerPrefs.SetInt(SceneManager.GetActiveScene().name, 0);
						StartCoroutine(LoadingNewLevel(RestartLevButtAnimation, SceneManager.GetActiveScene().buildIndex, true));
					}
					else if(hit.collider == freeModeButtColl)
					{
						// Build index 13 must stay the free-roam scene in the build settings.
						StartCoroutine(LoadingNewLevel(freeModeButtAnimation, 13, false));
						// Level 13 is free roam free mode level
					} 
					//If Player is back to game
					else if(hit.collider == CloseButtColl)
					{
						StartCoroutine(DoWork(false));
					}
                }
            }
        }
	}
	
	IEnumerator DoWork(bool enablesettings)
	{
		AudioSound.clip  = ButtonSoundClip;					//Set button sound
		AudioSound.Play();									//Play button sound

        if(enablesettings == true)
		{	
			SettingsMenuButtAnimation.Play();							//Play SettingsMenu animation
			yield return new WaitForSeconds(SettingsMenuButtAnimation.clip.length);	//Wait few seconds
			SettingsMenu.SetActive(true);						//Setting Menu
			AudioSound.clip = MenuSoundClip;					//Set audio to menu's one
			ThisMenu.SetActive(false);							//Hide this mode menu
		}
		else if(enablesettings == false)
		{
			CloseButtAnimation.Play();									//Play Close Button Animation
			yield return new WaitForSeconds(CloseButtAnimation.clip.length);	//Wait few seconds
			// These steps undo PauseMenuButton5.DoWork: they show the pause button again, wake the
			// AI cars and release the camera.
			PauseMenuButt.SetActive(true);								//Active mode menu button
			AICars.SetActive(true);
			AudioSound.clip = MenuSoundClip;							//Set audio to menu's one
			MainCamera5.menuopen = false;         
			ThisMenu.SetActive(false);									//Hide this mode menu
		}
	}
	
	//NEW LEVEL LOAD
	public IEnumerator LoadingNewLevel(Animation animation, int LevelToLoad, bool restart)
	{
		// The current scene is recorded as the level to resume, whichever button was pressed.
		PlayerPrefs.SetInt("SavedLevel", SceneManager.GetActiveScene().buildIndex);
		if(FreeMode == true)
		{
			if(restart == false)
			{
				// On a non-restart exit from free mode, Restart is 0 and the position is saved for
				// later restoration. A restart stores 1 and skips the save.
				PlayerPrefs.SetInt("Restart", 0);
				SavePosition.SetPosAndRot();
			}
			else if(restart == true) PlayerPrefs.SetInt("Restart", 1);
		}
		PlayerPrefs.Save();
		AudioSound.Play();									//Play audio
		animation.Play();									//Play animation
		yield return new WaitForSeconds(animation.clip.length);	//Wait for animation to stop
		SceneManager.LoadScene(LevelToLoad);			//Load apropirate level
	}
}

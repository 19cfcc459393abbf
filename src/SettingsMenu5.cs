using UnityEngine;
using System.Collections;

/// <summary>
/// Settings menu. Colliders 0–3 choose the steering mode, 4 toggles mute and 5 goes back.
/// AllColliders and AllTickMarks must follow this order.
/// </summary>
[System.Serializable]
public class SettingsMenu5 : MonoBehaviour 
{		
	// IN EDITOR
	
	//MAIN MENU SETTINGS
	public bool InsideMainMenu = false;		//This toggle will show if this object is inside main game scene or free mode
	
	//FREE MODE SETTINGS
	public bool FreeMode = false;				//This toggle will show if this Menu was opened inside Free Mode or not.
	public MainCamera5 MainCamScript;			//Main camera script
	
	//INGAME SETTINGS
	//If FreeMode is false

	public GameObject ConnectedTask;			//To which task will the updates be send?
	public TaskOrganizerFreeMode5 TaskOrganizerFreeModeScript;	//Drag TaskOrganizerFreeMode script

	public GameObject ThisMenu;					//This menu
	public GameObject PauseMenu;				//Pause Menu That was Openned
	public Collider[] AllColliders;				//All colliders in this menu
	public GameObject[] AllTickMarks;			//All tick marks in this menu
	
	private int ActiveSteer;					//Current Active Steering Option
		
	public Animation CloseButtAnimation;		//Close button animation
	
	public AudioSource ButtonSound;				//Button sound
	public Camera ControlsCam;					//Controls Camera
	
	//START
	public void Start()
	{
		
	}

	//UPDATE
	public void Update()
	{

        //Track Finger Touches
        for (int i = 0; i < Input.touchCount; i++)
        {
            var touch = Input.GetTouch(i);

            //Create ray from ControlsCam
            var ray = ControlsCam.ScreenPointToRay(touch.position);
            RaycastHit hit;

            //If ray hits a collider
            if (Physics.Raycast(ray, out hit, 10))
            {
                //If player has just touched the screen
                if (touch.phase == TouchPhase.Began)
                {
                    for (int a = 0; a < AllColliders.Length; a++)
                    {
                        //If Player Has Touched Any Of Tick Marks
                        if (hit.collider == AllColliders[a])
                        {
                            StartCoroutine(DoWork(a));
                        }
                    }
                }
            }
        }
	}
	
	public IEnumerator DoWork(int steerno)
	{
		//If player has changed Steering
		if(steerno <= 3)
		{
			// Tick marks 0–3 act as a radio group: the old one is hidden before the new one is
			// shown.
			AllTickMarks[ActiveSteer].SetActive(false);	//Hide Tick Mark
			PlayerPrefs.SetInt("SteerID", steerno);
			AllTickMarks[steerno].SetActive(true);		//Active New Tick Mark
			ActiveSteer = steerno;
		}
		//Else if player has changed Music Settings
		else if(steerno == 4)
		{
			// Only exact 0 and 1 are handled. Any other volume set elsewhere makes the mute button
			// do nothing.
			if(AudioListener.volume == 1)
			{
				AudioListener.volume = 0;
				AllTickMarks[steerno].SetActive(true);
			}
			else if(AudioListener.volume == 0)
			{
				AudioListener.volume = 1;
				AllTickMarks[steerno].SetActive(false);	
			}				
		}
		//Else if Back Button is pressed
		else if(steerno == 5)
		{
			ButtonSound.Play();								//Play Button Sound
			CloseButtAnimation.Play();						//Play Close Button Animation
			yield return new WaitForSeconds(CloseButtAnimation.clip.length);	//Wait for animation to stop
			// From the main menu the back button only plays its animation, and this menu stays
			// open.
			if(InsideMainMenu == false)						//If Settings Menu is inside ingame
			{
				PauseMenu.SetActive(true);					//Open Pause Menu 
				ThisMenu.SetActive(false);					//Hide This Menu
			}
		}
		// This also runs after the back-button wait, so every branch ends with a save.
		PlayerPrefs.Save();									//Save Changes
	}
	
	//When Script is Enabled disable the controls
	public void OnEnable()
	{
		//Set Default Steering
		ActiveSteer = PlayerPrefs.GetInt("SteerID", 0);
		
		//From Ingame Only
		if(InsideMainMenu == false)						//if not from main menu
		{
			// In-game, the car controls are disabled while settings are open, and OnDisable turns
			// them back on, so the two must stay paired.
			if(FreeMode == false) ConnectedTask.SendMessage("DisableControls"); 					//Send Disable Controls message to ScriptContainer
			else if(FreeMode == true) TaskOrganizerFreeModeScript.DisableControls();				//For free Mode
		}
		// The saved SteerID must be 0–3, or this index picks the mute tick mark or goes out of
		// range.
		AllTickMarks[ActiveSteer].SetActive(true);		//Active Tick Mark for Default Steering
	}
	
	public void OnDisable()
	{
		//If not from main menu 
		if(InsideMainMenu == false)
		{
			if(FreeMode == false) ConnectedTask.SendMessage("EnableControls");	//Enable Controls of that connected task
			else if(FreeMode == true) TaskOrganizerFreeModeScript.EnableControls(); //For free mode
		}
	}
}

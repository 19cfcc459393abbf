using UnityEngine;
using System.Collections;

/// <summary>
/// Tutorial with screens 0–3. A fifth tap of Next starts the game.
/// </summary>
[System.Serializable]
public class TutorialMenu5 : MonoBehaviour 
{
	public Camera ControlsCam;					//Controls camera
	
	public TaskOrganizerFreeMode5 TaskOrganizerScript;	//TaskOrganizer Script
	
	public GameObject[] AllScreens;				//All screens. "If" below will count how many screens are there
	
	public GameObject NextScreenButt;			//Next Screen Button
	public Collider NextScreenButtColl;			//Next Screen Button's collider
	public Animation NextScreenButtAnim;		//Next Screen Button's animation
	
	public AudioSource ButtonSound;				//Button Sound
	
	private bool TouchEnabled = true;			//Is touch enabled?
	
	private int CurrentScreen;					//which screen is it showing now?
	
	//UPDATE
	public void Update()
	{
		if(TouchEnabled == false) return;
	
        //Track Finger Touches
        for(int i = 0; i < Input.touchCount; i++)
        {
            var touch = Input.GetTouch(i);

            //Create ray from ControlsCam
            var ray = ControlsCam.ScreenPointToRay(touch.position);
            RaycastHit hit;

            //If ray hits a collider
            if(Physics.Raycast(ray, out hit, 10))
            {
                //If player has just touched the screen
                if(touch.phase == TouchPhase.Began)
                {
					//If Player has Touched The Next Screen Button
					if(TouchEnabled && hit.collider == NextScreenButtColl)
					{
						// Touch is disabled inside ChangeScreen until the animation ends, so one
						// tap advances exactly one screen, even with two fingers on the button.
						StartCoroutine(ChangeScreen(CurrentScreen+1));
					}
                }
            }
        }
	}
	
	public IEnumerator ChangeScreen(int NewScreen)
	{
		TouchEnabled = false;									//Disable Touch
		ButtonSound.Play();										//Play Button Sound
		NextScreenButtAnim.Play();								//Play Next Screen Button Animation
		yield return new WaitForSeconds(NextScreenButtAnim.clip.length); //Wait For Animation To Finish
		// The limit of 3 is hard-coded, so AllScreens needs at least four entries whatever its
		// length.
		if(NewScreen > 3)										//If 3 screens are gone
		{
			// Touch stays disabled on this path because the tutorial deactivates itself.
			TaskOrganizerScript.StartTheGame();					//Start Game
			this.gameObject.SetActive(false);					//Hide This Tutorial
		}
		else if(NewScreen <= 3)									//If less or equall to 3
		{
			AllScreens[CurrentScreen].SetActive(false);			// hide old screen
			AllScreens[NewScreen].SetActive(true);				//show new screen
			CurrentScreen = NewScreen;							//change screen id
			TouchEnabled = true;								//Enable Touch
		}
	}
}

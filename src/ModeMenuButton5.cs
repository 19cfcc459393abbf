using UnityEngine;
using System.Collections;

/// <summary>
/// Floating button that opens one of the mode menus. The menu index comes from this object's tag.
/// </summary>
[System.Serializable]
public class ModeMenuButton5 : MonoBehaviour 
{	
	public PlayerCar5 PlayerCarScript;			//Drag the player script here
	public GameObject[] AllModeMenus;			//How many different mode menus do you have
	
	public Collider ThisCollider;				//This button's collider
	public Animation ThisAnimation;				//This button's animation
	
	public Camera ControlsCam;					//Controls camera
	
	private string ItsTag;						//Tag of this button
	
	//UPDATE
	public void Update()
	{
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
                    //If Player has touched this object
                    if(hit.collider == ThisCollider)
                    {
                        // A new coroutine starts on every touch that begins on this button, so
                        // repeated taps during the animation start it again.
                        StartCoroutine(DoWork());
                    }
                }
            }
        }
	}
	
	IEnumerator DoWork()
	{	
		ThisAnimation.Play();										//Play apropirate animation
		yield return new WaitForSeconds(ThisAnimation.clip.length); //Wait till animation is finished
		// The tag must be an integer string such as "0". Any other tag makes int.Parse throw, and
		// a number outside AllModeMenus throws an index error.
		AllModeMenus[int.Parse(this.gameObject.tag)].SetActive(true);			//Show apropirate Menu
		this.gameObject.SetActive(false);						//Hide this button
	}
	
	//When Icon is enabled, start the player veichle again
	public void OnEnable()
	{	
		// ModeMenu5 stops the car when it opens. Reactivating this button when that menu closes
		// restarts the car.
		StartCoroutine(PlayerCarScript.StartTheVeichle());
	}
}

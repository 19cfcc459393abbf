using UnityEngine;
using System.Collections;

/// <summary>
/// Title screen. While it is active, MainCamera5.menuopen stays true.
/// </summary>
[System.Serializable]
public class StartMenu5 : MonoBehaviour 
{	
	// IN EDITOR
	public MainCamera5 MainCamScript;			//Main camera script
	/// <summary>
	/// This is shown only after the play animation has finished.
	/// </summary>
	public GameObject TaskToOpen;				//Task to open when this Menu is closed
	public GameObject ThisGameObject;			//This game object
	
	public Collider PlayButtonColl;				//Play Button
	public Animation PlayButtonAnimation;		//Play Button Animation
	public AudioSource PlayButtonSound;			//Play Button Sound
	public Camera ControlsCam;					//Controls Camera
		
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
                    //If Player has touched Play Button
                    if (hit.collider == PlayButtonColl)
                    {
                        StartCoroutine(AllDone());
                    }
                }
            }
        }
	}
	
	public IEnumerator AllDone()
	{
		PlayButtonSound.Play();							//Play button sound
		PlayButtonAnimation.Play();						//Play Button Animation
		yield return new WaitForSeconds(PlayButtonAnimation.clip.length);	//Wait For Animation
		TaskToOpen.SetActive(true);						//Set Menu On
		ThisGameObject.SetActive(false);				//Set this off
	}
	
	public void OnEnable()
	{
		// OnEnable and OnDisable set the static flag in pairs, so the flag tracks this screen's
		// visibility.
		MainCamera5.menuopen = true;
	}
	
	public void OnDisable()
	{
		MainCamera5.menuopen = false;
	}
}

using UnityEngine;

/// <summary>
/// On-screen pause button. It opens the pause menu and freezes the AI cars and the player car.
/// </summary>
[System.Serializable]
public class PauseMenuButton5 : MonoBehaviour
{
	public bool FreeMode = false;				//Is this Menu opened inside FreeMode?
	
	//If Gameplay, not in free mode, then set these variables
	public GameObject PauseMenu;				//Game object of pause menu
	public GameObject TaskInfoMsgBox;			//Task Info Message Box
	public Transform TaskInfoMsgPos;			//Task Message Position
	
	public GameObject AICars; 					// AI Cars

	public GameObject ThisObject;				//this game object
	public Collider ThisCollider;				//This button's collider
	public Camera controlscam;					//camera where from rays will be fired
	
	//Main camera
	public MainCamera5 MainCamScript;			
	
	/// <summary>
	/// Set only through DoSetting. Until then it is null, and the car is neither stopped nor
	/// started.
	/// </summary>
	private PlayerCar5 PlayerCarScript;			//Player veichle
	private GameObject TaskInfoMessage;			//Task Message that was taken from Mission Message
	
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
					//check if this button is being touched
					if(hit.collider == ThisCollider)
					{
						DoWork();
					}
				}
			}
		}
	}
	
	void DoWork()
	{
		//True Pause Menu
		PauseMenu.SetActive(true);
			
		// Deactivating the AI cars' parent halts them while paused. PauseMenu5 reactivates it on
		// resume.
		AICars.SetActive(false);

        //Stop the veichle, so he won't drive away
        if (PlayerCarScript)
            PlayerCarScript.StopTheVeichle();

        //If this is not FreeMode
        if (FreeMode == false)
		{
			//Hide Task Info Message
			TaskInfoMsgBox.SetActive(false);
			
			//Send Task Info Message Into The Pause Menu
			TaskInfoMessage.transform.parent = PauseMenu.transform;
			// Outside free mode this needs DoSetting to have supplied a task message first, or
			// TaskInfoMessage is null here.
			TaskInfoMessage.transform.position = TaskInfoMsgPos.position;
			TaskInfoMessage.SetActive(true);
		}
		
		//Hide This Button
		ThisObject.SetActive(false);
	}
	
	//Receive the player veichle and the task info message
	public void DoSetting(PlayerCar5 carscript, GameObject taskinfo)
	{	
		// Null arguments leave the previous value, so callers can update one of the two alone.
		if(carscript) PlayerCarScript = carscript;
		if(taskinfo) TaskInfoMessage = taskinfo;
	}
	
	/// <summary>
	/// The button reappears when the pause menu closes, so the car is resumed at that point.
	/// </summary>
	public void OnEnable()
	{
        if (PlayerCarScript)
            StartCoroutine(PlayerCarScript.StartTheVeichle());
    }
}

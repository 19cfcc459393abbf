using UnityEngine;

/// <summary>
/// Free-mode task. It starts the game when the tutorial ends, and shows or hides the on-screen
/// controls: one object for each steering mode, in SteerID order (0–3).
/// </summary>
[System.Serializable]
public class TaskOrganizerFreeMode5 : MonoBehaviour
{
	public PlayerCar5 PlayerCarScript;			//Player veichle
	public PauseMenuButton5 PauseMenuButtonScript;	//Pause button
	public GameObject[] AllControls;			//Controls of each steering mode
	
	//Called when the tutorial is over
	public void StartTheGame()
	{
		PauseMenuButtonScript.DoSetting(PlayerCarScript, null);	//Free mode has no task message
		EnableControls();
	}
	
	//Show the controls of the saved steering mode
	public void EnableControls()
	{
		AllControls[PlayerPrefs.GetInt("SteerID", 0)].SetActive(true);
	}
	
	//Hide all controls
	public void DisableControls()
	{
		for(int i = 0; i < AllControls.Length; i++) AllControls[i].SetActive(false);
	}
}

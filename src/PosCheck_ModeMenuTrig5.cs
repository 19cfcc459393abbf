using UnityEngine;

/// <summary>
/// Keeps the player car's place in free mode. SetPosAndRot saves it before free mode is left, and
/// Start puts the car back there unless "Restart" is 1.
/// </summary>
[System.Serializable]
public class PosCheck_ModeMenuTrig5 : MonoBehaviour
{
	public Transform PlayerCarT;				//Transform of the player car
	
	//START
	public void Start()
	{
		if(PlayerPrefs.GetInt("Restart", 0) == 0 && PlayerPrefs.HasKey("CarPosX"))
		{
			PlayerCarT.position = new Vector3(PlayerPrefs.GetFloat("CarPosX"), PlayerPrefs.GetFloat("CarPosY"), PlayerPrefs.GetFloat("CarPosZ"));
			PlayerCarT.rotation = new Quaternion(PlayerPrefs.GetFloat("CarRotX"), PlayerPrefs.GetFloat("CarRotY"), PlayerPrefs.GetFloat("CarRotZ"), PlayerPrefs.GetFloat("CarRotW"));
		}
	}
	
	//Save the position and rotation of the car
	public void SetPosAndRot()
	{
		PlayerPrefs.SetFloat("CarPosX", PlayerCarT.position.x);
		PlayerPrefs.SetFloat("CarPosY", PlayerCarT.position.y);
		PlayerPrefs.SetFloat("CarPosZ", PlayerCarT.position.z);
		PlayerPrefs.SetFloat("CarRotX", PlayerCarT.rotation.x);
		PlayerPrefs.SetFloat("CarRotY", PlayerCarT.rotation.y);
		PlayerPrefs.SetFloat("CarRotZ", PlayerCarT.rotation.z);
		PlayerPrefs.SetFloat("CarRotW", PlayerCarT.rotation.w);
		PlayerPrefs.Save();
	}
}

/*
 * Drives the main menu from touches. Rays from MainCam pick a button, which either loads a scene
 * after its press animation or slides the camera between the main and settings screens. OnEnable
 * reads SavedLevel from PlayerPrefs to decide whether Continue works and which build index it
 * loads. TouchEnabled blocks input for the whole camera move, so a second transition cannot start
 * partway through.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class MainMenu5 : MonoBehaviour {
	public Collider SettingsButtColl;
	public Animation SettingsButtAnimation;
	public Collider ContinueButtColl;
	public Animation ContinueButtAnimation;
	public Collider PlayButtColl;
	public Animation PlayButtAnimation;
	public Collider BackButtColl;
	public Animation BackButtAnimation;
	public AudioSource ButtonSound;
	public Texture ContButtNewTexure;
	public GameObject LoadLevelSign;
	public GameObject SettingsMenu;
	public Transform SettingsMenuPosObj;
	public Transform MainMenuPosObj;
	public float MovingSpeed = 10;
	public Collider FacebookButtColl;
	public Collider TwitterButtColl;
	public Collider RateButtColl;
	public Collider QuitButtColl;
	public Camera MainCam;
	public Transform MainCamT;
	private bool TouchEnabled = true;
	private bool CamMoving;
	private bool CanContinue;
	/// <summary>
	/// Build index stored under SavedLevel, which LevelComplete5 writes.
	/// </summary>
	private int LevelToContinue;
	
	public virtual void OnEnable() {
		PlayerPrefs.SetInt("Restart", 0);
		if (PlayerPrefs.HasKey("SavedLevel"))
		{
			CanContinue = true;
			LevelToContinue = PlayerPrefs.GetInt("SavedLevel", 0);
		}
		else if (!PlayerPrefs.HasKey("SavedLevel"))
		{
			CanContinue = false;
			// Without a save, the Continue button gets the alternate texture, and CanContinue
			// stays false so presses do nothing.
			ContinueButtColl.gameObject.GetComponent<Renderer>().material.mainTexture = ContButtNewTexure;
			PlayerPrefs.Save();
		}
		AdMediator.initAdNetworks();
	}
	
	public virtual void Update() {
		if (!TouchEnabled)
			return;
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			Ray Ray = MainCam.ScreenPointToRay(touch.position);
			RaycastHit hit = default(RaycastHit);
			// Only the first collider within 10 units counts, and only touches in their Began
			// phase.
			if (Physics.Raycast(Ray, out hit, 10) && Input.GetTouch(i).phase == TouchPhase.Began)
				if (hit.collider == SettingsButtColl)
					StartCoroutine(ChangeScreen(SettingsButtAnimation, SettingsMenuPosObj.position));
				else if (hit.collider == ContinueButtColl)
				{
					if (CanContinue)
						StartCoroutine(LoadingNew(ContinueButtAnimation, LevelToContinue));
				}
				else if (hit.collider == PlayButtColl)
					StartCoroutine(LoadingNew(PlayButtAnimation, 13));
				else if (hit.collider == BackButtColl)
					StartCoroutine(ChangeScreen(BackButtAnimation, MainMenuPosObj.position));
				else if (hit.collider == FacebookButtColl)
					Application.OpenURL("https://social.example/pages/studio");
				else if (hit.collider == TwitterButtColl)
					Application.OpenURL("https://microblog.example/studiogames");
				else if (hit.collider == RateButtColl)
					Application.OpenURL("https://store.example/apps/details?id=com.studio.drivesim");
				else if (hit.collider == QuitButtColl)
					ExitGame();
		}
	}
	
	public virtual IEnumerator ChangeScreen(Animation animation, Vector3 NextPosition) {
		TouchEnabled = false;
		ButtonSound.Play();
		animation.Play();
		yield return new WaitForSeconds(animation.clip.length);
		// Exact equality can end the loop because MoveTowards lands on the target once the
		// remaining distance is less than one step. Example: MovingSpeed 10 at 0.02 s per frame
		// moves the camera 0.2 units a frame.
		while (MainCamT.position != NextPosition)
		{
			float CamSpeed = (Time.deltaTime * MovingSpeed);
			MainCamT.position = Vector3.MoveTowards(MainCamT.position, NextPosition, CamSpeed);
			yield return null;
		}
		TouchEnabled = true;
	}
	
	public virtual IEnumerator LoadingNew(Animation animation, int LevelToLoad) {
		// The loading sign appears at once, and the scene loads only after the clip's length has
		// passed.
		LoadLevelSign.SetActive(true);
		ButtonSound.Play();
		animation.Play();
		yield return new WaitForSeconds(animation.clip.length);
		SceneManager.LoadScene(LevelToLoad);
	}
	
	public virtual void ExitGame() {
		// Saves PlayerPrefs before quitting so the latest values are written out.
		PlayerPrefs.Save();
		Application.Quit();
	}
	
}

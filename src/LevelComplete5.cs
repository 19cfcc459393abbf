/*
 * Runs the level-complete menu. On enable it records completion in PlayerPrefs, works out the next
 * build index, and decides whether an ad must be watched to open that level. Update then routes
 * touches on its buttons either to scene loads or to the ad menu. After an ad, ShowAdsMenu5 calls
 * ApplyAdsSettings, which unlocks the next level and clears the ad requirement. While this menu is
 * enabled, it holds the static MainCamera5.menuopen flag true.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

[System.Serializable]
public class LevelComplete5 : MonoBehaviour {
	public GameObject AICars;
	public Camera ControlsCam;
	public MainCamera5 MainCamScript;
	public bool LastLevel;
	public AudioSource ButtonSound;
	public GameObject NextLevelButt;
	public Collider NextLevButtColl;
	public Animation NextLevButtAnimation;
	public GameObject HomeButt;
	public Collider HomeButtColl;
	public Animation HomeButtAnimation;
	public GameObject freeModeButt;
	public Collider freeModeButtColl;
	public Animation freeModeButtAnimation;
	/// <summary>
	/// With value 1, only a next build index of 0 or 1 is unlocked without an ad.
	/// </summary>
	private int TotalFreeLevels = 1;
	private bool NeedToWatchAdd;
	public GameObject ShowAdsMenu;
	public ShowAdsMenu5 ShowAdsMenuScript;
	public LevelComplete5 ThisMenuScript;
	private int NextLevInt;
	private string NextLevName;
	
	
	public virtual void Update() {
		// Touches are ignored while the ad menu is open, so that menu alone handles input.
		if (ShowAdsMenu.activeSelf)
			return;
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			Ray Ray = ControlsCam.ScreenPointToRay(touch.position);
			RaycastHit hit = default(RaycastHit);
			// Rays reach 10 units from the controls camera, and only touches in their Began phase
			// press a button.
			if (Physics.Raycast(Ray, out hit, 10) && Input.GetTouch(i).phase == TouchPhase.Began)
			{
				if (hit.collider == NextLevButtColl)
				{
					if (!LastLevel)
					{
						// Set in OnEnable. It is true only when the next level is past the free
						// ones and has no PlayerPrefs key yet.
						if (NeedToWatchAdd)
						{
							ShowAdsMenu.SetActive(true);
							ShowAdsMenuScript.ApplyAdsSettings(NextLevInt, null, ThisMenuScript);
						}
						else if (!NeedToWatchAdd)
							StartCoroutine(LoadingNew(NextLevButtAnimation, SceneManager.GetActiveScene().buildIndex + 1));
					}
					else if (LastLevel)
						StartCoroutine(LoadingNew(NextLevButtAnimation, 13));
				}
				else if (hit.collider == HomeButtColl)
					StartCoroutine(LoadingNew(HomeButtAnimation, 0));
				else if (hit.collider == freeModeButtColl)
					StartCoroutine(LoadingNew(freeModeButtAnimation, 13));
			}
		}
	}
	
	public virtual IEnumerator LoadingNew(Animation animation, int LevelToLoad) {
		PlayerPrefs.Save();
		ButtonSound.Play();
		animation.Play();
		// Waits for the button's animation clip to finish before changing scene.
		yield return new WaitForSeconds(animation.clip.length);
		SceneManager.LoadScene(LevelToLoad);
	}
	
	public virtual void OnEnable() {
		MainCamera5.menuopen = true;
		PlayerPrefs.SetInt(SceneManager.GetActiveScene().name, 20);
		PlayerPrefs.SetInt((SceneManager.GetActiveScene().name + "DoneOnce"), 1);
		if (LastLevel)
		{
			PlayerPrefs.SetInt("SavedLevel", 13);
			NeedToWatchAdd = false;
		}
		else if (!LastLevel)
		{
			// Example: finishing build index 3 gives NextLevInt 4 and the key "Level 4". Since 4 >
			// 1, NeedToWatchAdd becomes true unless that key already exists.
			NextLevInt = (SceneManager.GetActiveScene().buildIndex + 1);
			NextLevName = ("Level " + NextLevInt);
			if (NextLevInt <= TotalFreeLevels)
			{
				if (!PlayerPrefs.HasKey(NextLevName))
					PlayerPrefs.SetInt(NextLevName, 0);
				PlayerPrefs.SetInt("SavedLevel", NextLevInt);
			}
			else if (NextLevInt > TotalFreeLevels && !PlayerPrefs.HasKey(NextLevName))
				NeedToWatchAdd = true;
		}
		PlayerPrefs.Save();
	}
	
	public virtual void OnDisable() {
		MainCamera5.menuopen = false;
	}
	
	public virtual void ApplyAdsSettings() {
		if (!LastLevel)
		{
			// Creating the key with value 0 is what marks the level as opened, so OnEnable will
			// not ask for an ad for it again.
			if (!PlayerPrefs.HasKey(NextLevName))
				PlayerPrefs.SetInt(NextLevName, 0);
			PlayerPrefs.SetInt("SavedLevel", NextLevInt);
			PlayerPrefs.Save();
		}
		NeedToWatchAdd = false;
	}
	
}

/*
 * Runs the watch-an-ad prompt that LevelComplete5 or a ModeMenu5 opens. ApplyAdsSettings stores
 * which menu called it. A touch on the watch button first checks connectivity with a web request.
 * On success the ad is requested and the stored menu's ApplyAdsSettings unlocks the level.
 * ThisMenuIsActive switches touch handling between the prompt's buttons and the error sign's close
 * button. A separate path through Unity Ads reports to AdsResult, which unlocks the level only
 * when the ad finished.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;


[System.Serializable]
public class ShowAdsMenu5 : MonoBehaviour {
	public GameObject ThisMenu;
	/// <summary>
	/// False while the connectivity check runs or the error sign is shown. In that state only
	/// ErrorMsgSign's close button responds.
	/// </summary>
	private bool ThisMenuIsActive = true;
	public Collider ThisMenuCloseButtColl;
	public Collider WatchAdsButtColl;
	public Camera ControlsCam;
	public GameObject LoadingSign;
	public GameObject ErrorMsgSign;
	public Collider ErrorMsgSignCloseButtColl;
	private string AndroidGameID = "YOUR_ANDROID_GAME_ID";
	private string IOSGameID = "YOUR_IOS_GAME_ID";
	private ModeMenu5 ModeMenuScript;
	private LevelComplete5 LevCompMenuScript;
	private int NextLevToUnlock;
	
	public virtual void OnEnable() {
		ThisMenuIsActive = true;
	}
	
	public virtual void Update() {
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			Ray Ray = ControlsCam.ScreenPointToRay(touch.position);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(Ray, out hit, 10) && Input.GetTouch(i).phase == TouchPhase.Began)
			{
				if (ThisMenuIsActive)
				{
					if (hit.collider == ThisMenuCloseButtColl)
						ThisMenu.SetActive(false);
					else if (hit.collider == WatchAdsButtColl)
						StartCoroutine(CheckConnectivity());
				}
				else if (!ThisMenuIsActive && hit.collider == ErrorMsgSignCloseButtColl)
				{
					ErrorMsgSign.SetActive(false);
					ThisMenuIsActive = true;
				}
			}
		}
	}
	
	private IEnumerator CheckConnectivity() {
		ThisMenuIsActive = false;
		LoadingSign.SetActive(true);
		WWW ChkConnection = new WWW("https://google.com");
		yield return ChkConnection;
		// Any error text from the request shows the error sign instead of the ad.
		if (string.IsNullOrEmpty(ChkConnection.error))
		{
			AdMediator.showVideo();
			ErrorMsgSign.SetActive(false);
			LoadingSign.SetActive(false);
			// The level-complete script is used only when no ModeMenu5 is stored. Both fields keep
			// their values across enables.
			if (ModeMenuScript)
				ModeMenuScript.ApplyAdsSettings();
			else if (LevCompMenuScript)
				LevCompMenuScript.ApplyAdsSettings();
			ThisMenu.SetActive(false);
		}
		else if (!string.IsNullOrEmpty(ChkConnection.error))
		{
			ErrorMsgSign.SetActive(true);
			LoadingSign.SetActive(false);
		}
		// Frees the request once its result has been read.
		ChkConnection.Dispose();
	}
	
	private IEnumerator SetupToShowAds() {
		// Polls every frame until the Advertisement SDK is initialized and ready, then shows the
		// ad.
		while (!Advertisement.isInitialized || !Advertisement.IsReady())
			yield return null;
		ShowAds();
	}
	
	private void ShowAds() {
		ErrorMsgSign.SetActive(false);
		LoadingSign.SetActive(false);
		ShowOptions options = new ShowOptions();
		options.resultCallback = this.AdsResult;
		Advertisement.Show("rewardedVideo", options);
	}
	
	public virtual void AdsResult(ShowResult result) {
		// Skipped and Failed both show the error sign and unlock nothing.
		switch (result)
		{
			case ShowResult.Finished:
				if (ModeMenuScript)
					ModeMenuScript.ApplyAdsSettings();
				else if (LevCompMenuScript)
					LevCompMenuScript.ApplyAdsSettings();
				ThisMenu.SetActive(false);
				break;
			case ShowResult.Skipped:
				ErrorMsgSign.SetActive(true);
				break;
			case ShowResult.Failed:
				ErrorMsgSign.SetActive(true);
				break;
		}
	}
	
	public virtual void ApplyAdsSettings(int nextlevtounlock, ModeMenu5 modemenuscript, LevelComplete5 levelcompletescript) {
		// Only one of the two scripts is stored. When both are given, the level-complete script
		// takes precedence.
		if (levelcompletescript)
			LevCompMenuScript = levelcompletescript;
		else if (modemenuscript)
			ModeMenuScript = modemenuscript;
		NextLevToUnlock = nextlevtounlock;
	}
	
	private void InitializeTheAds() {
		Advertisement.Initialize(AndroidGameID, true);
		StartCoroutine(SetupToShowAds());
	}
	
}

/*
 * Walks the running game through a fixed script of screens and popups and saves a PNG of each,
 * first home-screen panels reached through the tab bar and HomeScreenController, then in-game
 * panels looked up by name under the scene's Canvas. StartScreenShots starts the CaptureScreens
 * coroutine on the single persistent instance that Awake keeps, and Capture writes one file per
 * step. Each step opens a panel, yields long enough for it to appear, captures it, then closes it
 * or opens the next one. Every wait uses real time, so a Time.timeScale of zero does not stall the
 * run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Holds the capture run. Only one copy survives scene loads, and other code reaches it through
/// instance.
/// </summary>
public class TakeAllScreens : MonoBehaviour {
	/// <summary>
	/// Set only by the first Awake. Later copies destroy themselves without touching it.
	/// </summary>
	public static TakeAllScreens instance;
	private int CaptureCounter = 1;

	// Use this for initialization
	void Awake () {
		if (!created) {
			DontDestroyOnLoad(this.gameObject);
			created = true;
			instance=this;
		} else {
			Destroy (this.gameObject);
		}
	}

	/// <summary>
	/// Static, so it is shared by every instance and outlives scene loads. The shown code never
	/// sets it back to false.
	/// </summary>
	static bool created = false;

	/// <summary>
	/// Entry point that runs the whole script as one coroutine on this object. Calling it twice
	/// starts two runs that open and close the same panels at the same time.
	/// </summary>
	public void StartScreenShots()
	{
		StartCoroutine (CaptureScreens ());
	}

	IEnumerator CaptureScreens()
	{
		//GO TO Store 
		FindObjectOfType<TabController>().OnTabClicked(1);
		// Half a second of real time lets the tab switch settle before the capture.
		// WaitForSecondsRealtime ignores Time.timeScale, so a paused game does not hold the run
		// here.
		yield return new WaitForSecondsRealtime(0.5f);
		Capture("Home_PanelStore");

		//GO TO Boosters
		yield return new WaitForSecondsRealtime(0.5f);
		// FindObjectOfType is called again for each step and returns null when no active
		// TabController exists. In that case the call throws and the coroutine ends at this point.
		FindObjectOfType<TabController>().OnTabClicked(2);
		yield return new WaitForSecondsRealtime(0.5f);
		Capture("Home_PanelBoosters");

		//GO TO PackPanel
		yield return new WaitForSecondsRealtime(0.5f);
		FindObjectOfType<TabController>().OnTabClicked(4);
		yield return new WaitForSecondsRealtime(0.5f);
		Capture("Home_PanelPack");


		//Open Daily POp
		yield return new WaitForSecondsRealtime(0.5f);
		// Both the active flag and the CanvasGroup alpha are set, because an active group at alpha
		// 0 draws nothing. The lines after the capture put both back.
		HomeScreenController.Instance.PanelPack.Find("PanelDailyPop").gameObject.SetActive(true);
		HomeScreenController.Instance.PanelPack.Find("PanelDailyPop").GetComponent<CanvasGroup>().alpha=1;
		// Captured in the same frame the popup is shown. ScreenCapture.CaptureScreenshot grabs the
		// frame at its end, after the newly active panel has been drawn.
		Capture("Home_PanelPack_PanelDailyPop");
		// The wait before hiding gives the pending capture its frame. Hiding in the same frame
		// would leave the popup out of the shot.
		yield return new WaitForSecondsRealtime(0.5f);
		HomeScreenController.Instance.PanelPack.Find("PanelDailyPop").gameObject.SetActive(false);
		HomeScreenController.Instance.PanelPack.Find("PanelDailyPop").GetComponent<CanvasGroup>().alpha=0;

		//GO TO Daily Level
		FindObjectOfType<TabController>().OnTabClicked(5);
		yield return new WaitForSecondsRealtime(0.5f);
		Capture("Home_DailyLevelPanel");

		//GO TO MainScreen
		yield return new WaitForSecondsRealtime(0.5f);
		FindObjectOfType<TabController>().OnTabClicked(3);
		yield return new WaitForSecondsRealtime(0.5f);
		Capture("Home_MainScreen");


		//GO TO Settings
		yield return new WaitForSecondsRealtime(0.5f);
		// From here each popup is opened through a HomeScreenController call and closed through
		// its matching close call just before the next one opens. The run waits 1 s after opening
		// and 0.3 s after the capture.
		HomeScreenController.Instance.ButtonSettings();
		yield return new WaitForSecondsRealtime(1);
		Capture("Home_PanelSettings");

		//GO TO Credits
		yield return new WaitForSecondsRealtime(0.3f);
		HomeScreenController.Instance.ButtonCloseSettings();
		HomeScreenController.Instance.ButtonCredits();
		yield return new WaitForSecondsRealtime(1);
		Capture("Home_PanelCredits");

		//GO TO ShareAndGet Free Coins
		yield return new WaitForSecondsRealtime(0.3f);
		HomeScreenController.Instance.ButtonCreditsClose();
		HomeScreenController.Instance.ButtonShare();
		yield return new WaitForSecondsRealtime(1);
		Capture("Home_PanelShareAndGetFreeCoin");


		//Show Daily Rewards
		yield return new WaitForSecondsRealtime(0.3f);
		HomeScreenController.Instance.ButtonCloseShareAndGet();
		HomeScreenController.Instance.ShowDailyReward();
		yield return new WaitForSecondsRealtime(1);
		Capture("Home_PanelDailyReward");

		//Show Rate US
		yield return new WaitForSecondsRealtime(0.3f);
		// The daily reward panel is hidden by deactivating its GameObject directly instead of
		// through a close call.
		HomeScreenController.Instance.PanelDailyReward.gameObject.SetActive(false);
		HomeScreenController.Instance.PanelRateUs.gameObject.SetActive(true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Home_PanelRateUs");


		//Show Your Rating
		yield return new WaitForSecondsRealtime(0.3f);
		HomeScreenController.Instance.ButtonRateUsNo();
		HomeScreenController.Instance.PanelYourRating.gameObject.SetActive(true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Home_PanelYourRating");

		//Show Watch Video For Coins
		yield return new WaitForSecondsRealtime(0.3f);
		HomeScreenController.Instance.ButtonYourRateClose();
		HomeScreenController.Instance.PanelWatchVideo.gameObject.SetActive(true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Home_PanelWatchVideo");

		//Continue And Show Rewarded Coins
		yield return new WaitForSecondsRealtime(0.3f);
		HomeScreenController.Instance.ButtonWatchVideoNo();
		HomeScreenController.Instance.PanelRewardedCoins.gameObject.SetActive(true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Home_PanelRewardedCoins");

		//Show Welcome
		yield return new WaitForSecondsRealtime(0.3f);
		HomeScreenController.Instance.ButtonCloseRewardedCoins();
		HomeScreenController.Instance.PanelWelcome.gameObject.SetActive(true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Home_PanelWelcome");

		//Close Panel Welcome
		yield return new WaitForSecondsRealtime(0.3f);
		HomeScreenController.Instance.PanelWelcome.gameObject.SetActive(false);
		// Relies on ButtonLock of the first pack button to bring up what is saved as
		// Home_PanelDownload, with only 0.1 s allowed. PackButtons must hold at least one entry,
		// or the index throws.
		PackScreenGenerator.instance.PackButtons [0].GetComponent<PackButton> ().ButtonLock ();
		yield return new WaitForSecondsRealtime(0.1f);
		Capture("Home_PanelDownload");

		//Continue and Show Downloading
		yield return new WaitForSecondsRealtime(0.3f);
		HomeScreenController.Instance.ButtonDownloadPackNo();
		HomeScreenController.Instance.PanelDownloading.gameObject.SetActive(true);
		yield return new WaitForSecondsRealtime(0.1f);
		Capture("Home_PanelDownloading");

		// Close Downloading and Show No More Levels
		yield return new WaitForSecondsRealtime(0.3f);
		HomeScreenController.Instance.PanelDownloading.gameObject.SetActive(false);
		HomeScreenController.Instance.PanelNoMoreLevels.gameObject.SetActive(true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Home_PanelNoMoreLevels");

		// Close No More Level
		yield return new WaitForSecondsRealtime(0.3f);
		HomeScreenController.Instance.ButtonNoMoreLevelsOK();
		// AutoUpdate is switched off before the panel is shown. It is switched back on only after
		// the panel is hidden, so the component ends in the enabled state.
		HomeScreenController.Instance.PanelBuyLife.GetComponent<AutoUpdate>().enabled=false;
		HomeScreenController.Instance.PanelBuyLife.gameObject.SetActive(true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Home_PanelBuyLife");


		//Click On A Pack With Coin Balance = 0 -- Buy Coin
		yield return new WaitForSecondsRealtime(0.3f);
		HomeScreenController.Instance.PanelBuyLife.gameObject.SetActive(false);
		HomeScreenController.Instance.PanelBuyLife.GetComponent<AutoUpdate>().enabled=true;
		// Presses play on the second pack button. The 5 s wait gives that call time to finish.
		// Because this object persists, the run carries on even if the call loads another scene.
		PackScreenGenerator.instance.PackButtons [1].GetComponent<PackButton> ().ButtonPlay ();
		yield return new WaitForSecondsRealtime(5);

		// GameObject.Find only finds active objects, so an active object named Canvas must exist
		// at this point. Its panels are then reached with Transform.Find, which also returns
		// inactive children and accepts slash paths such as WarningPop/Text.
		Transform ThisCanvas = GameObject.Find ("Canvas").transform;
		// The concatenation yields the label "Swipe 0 letters".
		ThisCanvas.Find ("WarningPop/Text").GetComponent<Text> ().text = "Swipe " + 0 + " letters";
		ThisCanvas.Find("WarningPop").gameObject.SetActive (true);
		Capture("Scene_WarningPop");
		yield return new WaitForSecondsRealtime(0.3f);
		ThisCanvas.Find("WarningPop").gameObject.SetActive (false);

		////Trigger Level Failed - No More Lives
		GameController.obj.GameOverScreen.GetComponent<Text> ().text = "No More Lives :(";
		GameController.obj.GameOverScreen.transform.Find ("Image").gameObject.SetActive (false);
		GameController.obj.GameOverScreen.SetActive (true);
		// Resets the scale to one, so the capture shows the text at full size whatever scale it
		// was left at.
		GameController.obj.GameOverScreen.transform.localScale = Vector3.one;
		Capture ("Scene_GameOverText");
		yield return new WaitForSecondsRealtime(0.3f);
		GameController.obj.GameOverScreen.SetActive(false);


		//Trigger Game Completed
		GameController.obj.GameCompletedScreen.SetActive(true);
		Capture ("Scene_GameCompleted");
		yield return new WaitForSecondsRealtime(0.3f);
		GameController.obj.GameCompletedScreen.SetActive(false);


		//Trigger Level Completed
		if (ConstVariables.UseGeniusChest) 
		{
			// PlayerPrefs.GetInt returns 0 for a missing key, giving "0/2". A stored 1 gives
			// "1/2", and at 2 or more the button below is labelled OPEN and shown.
			ThisCanvas.Find ("PanelLevelCompleted/Image/GeniusChestPanel/Counter").GetComponent<Text> ().text = PlayerPrefs.GetInt ("GeniusStarCounter") + "/" + 2;
			if (PlayerPrefs.GetInt ("GeniusStarCounter") >= 2) {
				ThisCanvas.Find ("PanelLevelCompleted/Image/GeniusChestPanel/ButtonOpen/Text").GetComponent<Text> ().text = "OPEN";
				ThisCanvas.Find ("PanelLevelCompleted/Image/GeniusChestPanel/ButtonOpen").gameObject.SetActive (true);
			}
			// Adds 250 to the y of sizeDelta, so a (0, 600) image becomes (0, 850) to make room
			// for the chest panel. The addition happens every time this branch runs.
			ThisCanvas.Find ("PanelLevelCompleted/Image").GetComponent<RectTransform>().sizeDelta+=new Vector2(0,250);
			ThisCanvas.Find ("PanelLevelCompleted/Image/GeniusChestPanel").gameObject.SetActive (true);
		}
		// Gives the label "Show 0 missed words" before the panel is shown.
		ThisCanvas.Find ("PanelLevelCompleted/Image/ButtonShowMissedWords/Text").GetComponent<Text> ().text = "Show " + 0 + " missed words";
		ThisCanvas.Find ("PanelLevelCompleted/Image/ButtonShowMissedWords").gameObject.SetActive (true);
		ThisCanvas.Find ("PanelLevelCompleted/Image/Title").GetComponent<Text>().text="COMPLETED!";
		ThisCanvas.Find ("PanelLevelCompleted").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Scene_PanelLevelCompleted");
		yield return new WaitForSecondsRealtime(0.3f);
		ThisCanvas.Find ("PanelLevelCompleted").gameObject.SetActive (false);

		//Trigger Open Genius Chest
		GameController.obj.INPUT_OpenGeniusChestWindow ();
		// Waits 8 s after INPUT_OpenGeniusChestWindow before capturing. The panel hidden
		// afterwards is looked up by name under the Canvas.
		yield return new WaitForSecondsRealtime (8);
		Capture ("Scene_PanelGeniusChestReward");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelGeniusChestReward").gameObject.SetActive (false);

		//Trigger Chapter Completed
		ThisCanvas.Find ("PanelChapterCompleted").gameObject.SetActive (true);
		// The chapter panel gets 3.5 s before the first shot. OpenGift is then called, with 5 s
		// more before the second shot.
		yield return new WaitForSecondsRealtime (3.5f);
		Capture("Scene_PanelChapterCompleted_1");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelChapterCompleted").GetComponent<ChapterCompleted>().OpenGift ();
		yield return new WaitForSecondsRealtime (5);
		Capture("Scene_PanelChapterCompleted_2");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelChapterCompleted").gameObject.SetActive (false);


		//Show Boss Level Failed
		GameController.obj.IterateBossLevelFailed ();
		yield return new WaitForSecondsRealtime (2);
		Capture("Scene_PanelBossLevelFailed");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelBossLevelFailed").gameObject.SetActive (false);

		//Open Missed Words Panel
		ThisCanvas.Find ("PanelMissedWords").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(0.1f);
		Capture("Scene_PanelMissedWords");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelMissedWords").gameObject.SetActive (false);

		//Show Level Failed
		ThisCanvas.Find ("PanelLevelFailed").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Scene_PanelLevelFailed");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelLevelFailed").gameObject.SetActive (false);

		//Show Pause Panel
		ThisCanvas.Find ("PanelLevelPause").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Scene_PanelLevelPause");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelLevelPause").gameObject.SetActive (false);

		//Show Store Panel Ingame
		ThisCanvas.Find ("PanelStore").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Scene_PanelStore");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelStore").gameObject.SetActive (false);

		//Show Notification Panel
		ThisCanvas.Find ("PanelNotification").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Scene_PanelNotification");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelNotification").gameObject.SetActive (false);

		//Show Rate Us
		ThisCanvas.Find ("PanelRateUs").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Scene_PanelRateUs");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelRateUs").gameObject.SetActive (false);

		//Show Your Rating
		ThisCanvas.Find ("PanelYourRating").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Scene_PanelYourRating");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelYourRating").gameObject.SetActive (false);


		//Show Watch Video For Coins
		ThisCanvas.Find ("PanelWatchVideo").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Scene_PanelWatchVideo");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelWatchVideo").gameObject.SetActive (false);


		//Show Follow Us
		ThisCanvas.Find ("PanelFollowUs").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Scene_PanelFollowUs");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelFollowUs").gameObject.SetActive (false);

		//Earn Coins Popup
		GameController.obj.ShowEarnCoinPopup(true, true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Scene_PanelEarnCoins");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelEarnCoins").gameObject.SetActive (false);


		//Share And Get Free Coins
		ThisCanvas.Find ("PanelShareAndGetFreeCoin").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Scene_PanelShareAndGetFreeCoin");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelShareAndGetFreeCoin").gameObject.SetActive (false);


		//Show Genuis Chest Intro
		ThisCanvas.Find ("PanelHiTherePop").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Scene_PanelHiTherePop");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PanelHiTherePop").gameObject.SetActive (false);

		//Boss Level Intro
		ThisCanvas.Find ("BossLevelImage").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(0.5f);
		Capture("Scene_BossLevelImage");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("BossLevelImage").gameObject.SetActive (false);

		//Freeze Power Unlocked
		ThisCanvas.Find ("PopFreezePowerUnlocked").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Scene_PopFreezePowerUnlocked");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PopFreezePowerUnlocked").gameObject.SetActive (false);

		//Reverse Power Unlocked
		ThisCanvas.Find ("PopReversePowerUnlocked").gameObject.SetActive (true);
		yield return new WaitForSecondsRealtime(1);
		Capture("Scene_PopReversePowerUnlocked");
		yield return new WaitForSecondsRealtime (0.3f);
		ThisCanvas.Find ("PopReversePowerUnlocked").gameObject.SetActive (false);

		//Tutorials
		TutorialScreen TS = ThisCanvas.Find ("PanelTutorial").GetComponent<TutorialScreen> ();
		TS.enabled = false;
		TS.gameObject.SetActive (true);

		//Tap Image to See Letters
		TS.transform.Find ("PanelText/Text").GetComponent<Text> ().text = "Tap an image to see it's letters in bottom circle";
		Capture("Scene_TapImageTutText1");
		yield return new WaitForSecondsRealtime(0.3f);

		//Tap Wrong Pic to go back
		TS.transform.Find ("PanelText/Text").GetComponent<Text> ().text = "You can go back to bottom image also";
		Capture("Scene_TapImageTutText2");
		yield return new WaitForSecondsRealtime(0.3f);

		//Heder Buttons Tut
		//PowerFreeze
		TS.transform.Find ("PanelText/Text").GetComponent<Text> ().text = "Tap on Freeze power to stop pics for sometime";
		Capture("Scene_FreezeButtonTutText");
		yield return new WaitForSecondsRealtime(0.3f);

		//PowerReverse
		TS.transform.Find ("PanelText/Text").GetComponent<Text> ().text = "Tap on Reverse power to push all images to Top";
		Capture("Scene_ReverseButtonTutText");
		yield return new WaitForSecondsRealtime(0.3f);


		//Coin Tut
		TS.transform.Find ("PanelText/Text").GetComponent<Text> ().text = "Tap on falling coin to collect it";
		Capture("Scene_TapCoinTutText");
		yield return new WaitForSecondsRealtime(0.3f);
		
		//Swipe The Letters
		TS.transform.Find ("PanelText/Text").GetComponent<Text> ().text = "Swipe the letters to form word.";
		Capture("Scene_DragAndMakeWordTutText");
		yield return new WaitForSecondsRealtime(0.3f);

		//Using the Hint & Shuffle Button 
		TS.transform.Find ("PanelText/Text").GetComponent<Text> ().text = "If you get stuck, try Hint or Shuffle. Tap HINT to continue..";
		// The label is set here and captured in the same frame. No button press is simulated.
		Capture("Scene_HintShuffleTutText");
		yield return new WaitForSecondsRealtime(0.3f);

		//Incorrect Letters In Circle
		TS.transform.Find ("PanelText/Text").GetComponent<Text> ().text = "Number of boxes is equal to word length. The circle can have more letters.";
		Capture("Scene_IncorrectLettersTutText");
		yield return new WaitForSecondsRealtime(0.3f);

		//Boss Level Info
		TS.transform.Find ("PanelText/Text").GetComponent<Text> ().text = "This is a Boss level. Form multiple words to clear the Boss Pic!";
		Capture("Scene_BossLevelTutText");
		yield return new WaitForSecondsRealtime(0.3f);

		//Using the Next Previous Buttons 
		TS.transform.Find ("PanelText/Text").GetComponent<Text> ().text = "Use the Next-Previous buttons to switch letters in bottom circle";
		Capture("Scene_BossLevelTutText2");
		yield return new WaitForSecondsRealtime(0.3f);

		//Tap Image to See Letters
		TS.transform.Find ("PanelText/Text").GetComponent<Text> ().text = "Tap an image to see it's letters in bottom circle";
		Capture("Scene_BossLevel2TutText");
		yield return new WaitForSecondsRealtime(0.3f);

		//Tap Image to See Letters
		TS.transform.Find ("PanelText/Text").GetComponent<Text> ().text = "Tap an image again to see next letters in bottom circle";
		Capture("Scene_BossLevel2TutText2");
		yield return new WaitForSecondsRealtime(0.3f);

		// Only the panel object is deactivated. The TutorialScreen component keeps the disabled
		// state set above.
		TS.gameObject.SetActive (false);
	}

	/// <summary>
	/// Saves the current frame as FileName plus ".png", for example Home_PanelStore.png. The image
	/// is taken at the end of the frame. A relative name lands in the project folder in the editor
	/// or in Application.persistentDataPath on a device, and a repeated name overwrites the earlier
	/// file.
	/// </summary>
	void Capture(string FileName)
	{
		ScreenCapture.CaptureScreenshot(FileName + ".png");
		CaptureCounter++;
	}
}

/*
 * Drives one pack button on the home screen and starts the pack when it is clicked. Setup hides an
 * expired CHRISTMAS pack, seeds the pack's saved level and fills in the title, lock and progress.
 * Levels are counted from Resources when FirebaseLock is false, or from downloaded .txt files when
 * it is true. ButtonPlay depends on the NumberOfLevels left by Setup or DownloadFinished, so one
 * of them must run before a click. Saved keys are built by adding PackName to a fixed prefix or
 * suffix.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PackButton : MonoBehaviour
{
    //VARIABLES RELATED TO PACK VARIABLES
    public string PackName;
    public string DisplayName;
    public bool FirebaseLock = false;
    [SerializeField]
    private int NumberOfLevels = 0;

    public void Setup(bool firebaseLock)
    {
        // Strict comparison, so the pack stays visible on ChristmasPackLastDate itself and hides
        // from the day after.
        if (PackName == "CHRISTMAS" && DateTime.Today > ConstVariables.ChristmasPackLastDate)
        {
            gameObject.SetActive(false);
        }
        else
        {
            FirebaseLock = firebaseLock;

            // CurrentLevel is the next level to play, so a new pack starts at 1 and shows "1/N".
            if (!PlayerPrefs.HasKey(PackName + "CurrentLevel"))
            {
                PlayerPrefs.SetInt(PackName + "CurrentLevel", 1);
                PlayerPrefs.Save();
            }

            //SHOWING LOCK IF INTRO PACK IS FINISHED
            if (PlayerPrefs.HasKey("IntroPackCleared"))
            {
                Transform xLock = transform.Find("Lock");

                // The lock is changed only while it is active in the hierarchy; this is false when
                // it or any parent is inactive.
                if ((xLock != null) && (xLock.gameObject.activeInHierarchy))
                {
                    xLock.gameObject.SetActive(ConstVariables.IsIntroPackFinished);
                }
            }

            transform.Find("Title").GetComponent<Text>().text = DisplayName; //SETTING THE NAME OF PACK

            if (FirebaseLock == false)
            {
                // Counts every asset under Resources/Maps/<PackName>, not only text files.
                NumberOfLevels = Resources.LoadAll("Maps/" + PackName).Length; //GETTING NUMBER OF LEVELS IN PACK
                transform.Find("ButtonLock").gameObject.SetActive(false);

                // With 10 levels, a saved value of 11 means every level is cleared, while 4 shows
                // "4/10".
                if (PlayerPrefs.GetInt(PackName + "CurrentLevel") > NumberOfLevels)
                {
                    transform.Find("Progress/Progress").GetComponent<Text>().text = "All Levels Cleared"; //ALL LEVEL COMPLETED
                    transform.Find("Progress/Progress").gameObject.SetActive(true);
                }
                else
                {
                    transform.Find("Progress/Progress").GetComponent<Text>().text = PlayerPrefs.GetInt(PackName + "CurrentLevel") + "/" + NumberOfLevels; //PROGRESS IN CURRENT PACK
                    transform.Find("Progress/Progress").gameObject.SetActive(true);
                    transform.Find("Progress/ProgressText").gameObject.SetActive(true);
                }
            }

            else if (!PlayerPrefs.HasKey("PackDownloaded" + PackName))
            {
                // The pack must still be downloaded, so the lock button is shown and the progress
                // text is emptied.
                transform.Find("ButtonLock").gameObject.SetActive(true);
                transform.Find("Progress").GetComponent<Text>().text = string.Empty;
            }
            else
            {
                transform.Find("ButtonLock").gameObject.SetActive(false);
                // The path is joined by plain concatenation, so PackStoragePath must end with a
                // separator.
                DirectoryInfo dir = new DirectoryInfo(ConstVariables.PackStoragePath + PackName + "/Maps");
                NumberOfLevels = (dir.GetFiles("*.txt")).Length; //GETTING NUMBER OF TEXT FILES FOR PACK LEVELS

                if (PlayerPrefs.GetInt(PackName + "CurrentLevel") > NumberOfLevels)
                {
                    transform.Find("Progress/Progress").GetComponent<Text>().text = "All Levels Cleared"; //ALL LEVEL COMPLETED
                    transform.Find("Progress/Progress").gameObject.SetActive(true);
                }
                else
                {

                    transform.Find("Progress/Progress").GetComponent<Text>().text = PlayerPrefs.GetInt(PackName + "CurrentLevel") + "/" + NumberOfLevels; //PROGRESS IN CURRENT PACK
                    transform.Find("Progress/Progress").gameObject.SetActive(true);
                    transform.Find("Progress/ProgressText").gameObject.SetActive(true);
                }
            }
        }
    }

    public void ButtonPlay() //THIS CLICK EVENT CALLED ON PACK BUTTON CLICK EVENT
    {
        SoundController.Instance.PlaySound(0);
        print(PlayerPrefs.GetInt(PackName + "CurrentLevel"));

        // If Setup took the not-downloaded branch, NumberOfLevels keeps its serialized value, 0 by
        // default. Any saved level of 1 or more then exceeds it and shows the no-more-levels
        // panel.
        if (PlayerPrefs.GetInt(PackName + "CurrentLevel") > NumberOfLevels)
        {
            HomeScreenController.Instance.PanelNoMoreLevels.gameObject.SetActive(true);
        }
        else if (ConstVariables.Lifes > 0)
        {
            // These static values are set before the scene load so that the next scene can read
            // them.
            ConstVariables.SelectedChapterName = PackName; //SELECTING THE CHAPTER/PACK TO LOAD
            // Must follow the line above, because AnalyticEvent reads
            // ConstVariables.SelectedChapterName for its event text.
            AnalyticEvent(PackName);
            ConstVariables.IsDailyCalenderLevel = false;
            ConstVariables.SelectedChapterNumberOfLevels = NumberOfLevels;
            print(DisplayName);
            PlayerPrefs.SetString("LastPlayedPack", DisplayName);
            PlayerPrefs.Save();
            SceneManager.LoadScene("scene");
            // LoadScene does not tear this object down at once, so this call still runs.
            AdvertiseController.Instance.HideBanner();
        }
        else
        {
            HomeScreenController.Instance.PanelBuyLife.gameObject.SetActive(true);
        }
    }

    public void ButtonLock()
    {
        SoundController.Instance.PlaySound(0);
        HomeScreenController.SelectedObject = gameObject;
        Transform T = HomeScreenController.Instance.PanelDownload;
        T.Find("Panel/Title").GetComponent<Text>().text = ("Download");
        T.Find("Panel/Detail").GetComponent<Text>().text = ("Downloaded pics will be cleared once you clear a Level");
        T.Find("Panel/Description").GetComponent<Text>().text = (string.Format("Download\n{0}\nPack", DisplayName));
        T.gameObject.SetActive(true);
    }

    /// <summary>
    /// Paths are relative to T: it hides the child at TextPath and shows its sibling named TextPath
    /// plus "_Image".
    /// </summary>
    void ShowImageOfText(Transform T,string TextPath)
    {
        T.Find(TextPath).gameObject.SetActive(false);
        T.Find(TextPath+"_Image").gameObject.SetActive(true);
    }

    void AnalyticEvent(string packName)
    {
        // Fires only the first time each pack is opened; the OpenedPack key marks it, and
        // PackOpened counts the distinct packs opened.
        if(!PlayerPrefs.HasKey("OpenedPack" + packName))
        {
            PlayerPrefs.SetInt("OpenedPack" + packName, 1);
            int packCount = PlayerPrefs.GetInt("PackOpened", 0);
            PlayerPrefs.SetInt("PackOpened", ++packCount);
            PlayerPrefs.Save();
            string ordinal = string.Empty;
            if (packCount==1)
            {
                ordinal ="1st";
            }
            else if(packCount==2)
            {
                ordinal ="2nd";
            }
            else if(packCount==3)
            {
                ordinal ="3rd";
            }
            else
            {
                // Counts from 4 upward take "th", e.g. 4 gives "4thPackOpened:" followed by the
                // chapter name.
                ordinal=packCount+"th";
            }
            FindObjectOfType<HomeScreenController>().AnalyticEvent(ordinal+"PackOpened:" + ConstVariables.SelectedChapterName);
        }
    }

    public void DownloadFailed()
    {
        HomeScreenController.Instance.PanelDownloading.gameObject.SetActive(false);
        Handheld.Vibrate();
    }

    public void DownloadFinished()
    {
        HomeScreenController.Instance.PanelDownloading.gameObject.SetActive(false);
        Handheld.Vibrate();
        transform.Find("ButtonLock").gameObject.SetActive(false);//HIDE BUTTON LOCK WHICH IS ATTACHED ON CLICK EVENT TO DOWNLOAD LEVELS

        DirectoryInfo dir = new DirectoryInfo(ConstVariables.PackStoragePath + PackName + "/Maps");
        // Recounts from the downloaded files, so ButtonPlay now compares against the real level
        // count.
        NumberOfLevels = (dir.GetFiles("*.txt")).Length;

        transform.Find("Progress/Progress").GetComponent<Text>().text = PlayerPrefs.GetInt(PackName + "CurrentLevel") + "/" + NumberOfLevels;
        transform.Find("Progress/Progress").gameObject.SetActive(true);
        transform.Find("Progress/ProgressText").gameObject.SetActive(true);
    }

    public void RemoveLock(float fillAmount)
    {
        // Image keeps fillAmount within 0 to 1, so partial values reveal the lock in proportion.
        transform.Find("Lock").GetComponent<Image>().fillAmount = fillAmount;
    }

    public void HideLock()
    {
        transform.Find("Lock").gameObject.SetActive(false);
    }
}

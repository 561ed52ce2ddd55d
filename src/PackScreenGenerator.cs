/*
 * Builds the pack selection screen from a JSON pack list and plays its lock, banner and title
 * animations. In Awake the first instance is kept across scene loads and becomes the static
 * instance, and ProcessPackJSON parses the saved JSON file into PackDataList, sorted by row and
 * then column. GeneratePacks must run after that parsing: it instantiates one prefab per entry
 * under the home screen's scroll content and stores them in PackButtons at matching indices, which
 * RemoveLocks relies on. The coroutines animate children of
 * HomeScreenController.Instance.PanelPack through iTween, whose update callbacks name methods of
 * this class as strings.
 */
using Firebase.Storage;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleJSON;
using UnityEngine.Networking;
using UnityEngine.Analytics;

public class PackScreenGenerator : MonoBehaviour
{
    /// <summary>
    /// Layout prefabs chosen by GetSelectedObject for PackType values 1 to 4.
    /// </summary>
    [SerializeField]
    private GameObject ObjectType1, ObjectType2, ObjectType3, ObjectType4;

    [SerializeField]
    private TextAsset PackJSONFile;

    /// <summary>
    /// Replaced on each ProcessPackJSON call and sorted by row, then column; GeneratePacks and
    /// RemoveLocks both index it in that order.
    /// </summary>
    [SerializeField]
    private List<PackData> PackDataList;

    /// <summary>
    /// Button objects built by GeneratePacks, one per PackDataList entry at the same index; a fresh
    /// list is made on every GeneratePacks call.
    /// </summary>
    public List<GameObject> PackButtons;

    /// <summary>
    /// Static so it outlives scene reloads; the first instance to Awake sets it, and any later copy
    /// destroys its own GameObject.
    /// </summary>
    static bool created = false;

    /// <summary>
    /// Icon file names of the packs whose PackFirebaseLock is false, rebuilt on each parse and
    /// copied to LanguageTexts.PredefinedPacks.
    /// </summary>
    [SerializeField]
    List<string> PredefinedPacks;

    public static PackScreenGenerator instance = null;

    /// <summary>
    /// Stacks the packs top-down in sorted order; YPos is the running top edge of the current row
    /// and only moves down after a row's last column is placed. This assumes the column indices in
    /// each row run from 1 up to the number of packs in that row.
    /// </summary>
    public void GeneratePacks()
    {
        float YPos = 0;
        PackButtons = new List<GameObject>();
        for (int i = 0; i < PackDataList.Count; i++)
        {

            print(i);
            print(PackDataList[i].PackType);
            // PackType 0, from an unrecognised layout name, has no prefab here, so every JSON
            // entry needs one of the four known layout names.
            RectTransform Item = Instantiate(GetSelectedObject(PackDataList[i].PackType).gameObject, HomeScreenController.Instance.PanelPack.Find("Scroll View/Viewport/Content")).GetComponent<RectTransform>();
            // Counts every pack in this pack's row, itself included; the count and the column
            // index together choose the horizontal anchor.
            int CurrentRowCounter = 0;
            for (int j = 0; j < PackDataList.Count; j++)
            {
                if (PackDataList[j].PackRowIndex == PackDataList[i].PackRowIndex)
                {
                    CurrentRowCounter++;
                }
            }
            // Anchors and pivot share one x value, so an anchoredPosition x of 0 places the item
            // flush left, centred or flush right, and y 1 hangs it from the top of the content.
            Item.anchorMin = Item.anchorMax = Item.pivot = new Vector2(GetPivotX(CurrentRowCounter, PackDataList[i].PackColumnIndex), 1);
            if (PackDataList[i].PackDisplayName == "INTRO")
            {
                // INTRO is drawn at 70% size; the row step below multiplies by this scale, so the
                // next row still starts right under it.
                Item.localScale = Vector3.one * 0.7f;
            }
            Item.anchoredPosition = new Vector2(0, YPos);
            // Example: a row of two 120-high items at scale 1 places both at the same YPos, and
            // after column 2 YPos drops by 120 + 6 = 126.
            if (CurrentRowCounter == PackDataList[i].PackColumnIndex)
            {
                YPos -= (Item.sizeDelta.y * Item.localScale.y) + 6;
            }

            Item.name = PackDataList[i].PackDisplayName;
            Item.GetComponent<Image>().color = PackDataList[i].PackBackgroundColor;
            Item.Find("IconBox").GetComponent<Image>().color = PackDataList[i].PackBoxBGColor;
            Item.Find("Icon").GetComponent<Image>().sprite = PackDataList[i].IconSprite;
            Item.GetComponent<PackButton>().DisplayName = PackDataList[i].PackDisplayName;
            Item.Find("Title").GetComponent<Shadow>().effectColor = PackDataList[i].PackDisplayNameShadow;
            Item.GetComponent<PackButton>().PackName = PackDataList[i].PackBoxIconFileName;
            // PackIsAvailable defaults to true when the key is absent, so only an explicit false
            // in the JSON shows this overlay.
            if (!PackDataList[i].PackIsAvailable)
            {
                Item.Find("Comming Soon").gameObject.SetActive(true);
                Item.Find("Comming Soon/Text").GetComponent<Text>().text = "Coming Soon...";
            }
            Item.Find("ButtonLock").gameObject.SetActive(PackDataList[i].PackFirebaseLock);
            Item.Find("Progress/ProgressText").GetComponent<Text>().text = PackDataList[i].PackDisplayName == "CLASSIC" ? "Progress" : "Progress";

            Item.GetComponent<PackButton>().Setup(PackDataList[i].PackFirebaseLock);
            PackButtons.Add(Item.gameObject);
        }

        // YPos is zero or negative, so Abs turns it into a height; for example, a final YPos of
        // -252 gives a content height of 242.
        HomeScreenController.Instance.PanelPack.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, Mathf.Abs(YPos + 10));
    }
    /// <summary>
    /// Maps a row size and a 1-based column to an x pivot: one pack centres at 0.5, two use 0 and
    /// 1, and three use 0, 0.5 and 1. Any other pairing returns 0, which aligns left.
    /// </summary>
    float GetPivotX(int CurrentRowCounter, int ColumnIndex)
    {
        if (CurrentRowCounter == 1)
        {
            return 0.5f;
        }
        else if (CurrentRowCounter == 2)
        {
            if (ColumnIndex == 1)
            {
                return 0f;
            }
            else if (ColumnIndex == 2)
            {
                return 1f;
            }
        }
        else if (CurrentRowCounter == 3)
        {
            if (ColumnIndex == 1)
            {
                return 0f;
            }
            else if (ColumnIndex == 2)
            {
                return 0.5f;
            }
            else if (ColumnIndex == 3)
            {
                return 1f;
            }
        }
        else if (CurrentRowCounter == 3)
        {
            if (ColumnIndex == 1)
            {
                return 0f;
            }
            else if (ColumnIndex == 2)
            {
                return 0.5f;
            }
            else if (ColumnIndex == 3)
            {
                return 1f;
            }
        }
        return 0;
    }
    /// <summary>
    /// Returns null for any index outside 1 to 4.
    /// </summary>
    GameObject GetSelectedObject(int Index)
    {
        if (Index == 1)
        {
            return ObjectType1;
        }
        else if (Index == 2)
        {
            return ObjectType2;
        }
        else if (Index == 3)
        {
            return ObjectType3;
        }
        else if (Index == 4)
        {
            return ObjectType4;
        }
        return null;
    }
    /// <summary>
    /// Each copy that runs Awake parses the pack JSON, so the data is ready as soon as the object
    /// loads.
    /// </summary>
    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        ProcessPackJSON();
    }

    void CheckDirectory(string DirectoryPath)
    {
        if (!Directory.Exists(DirectoryPath))
        {
            Directory.CreateDirectory(DirectoryPath);
        }
    }
    /// <summary>
    /// Maps a JSON layout name to the prefab index used by GetSelectedObject; unknown names give 0.
    /// </summary>
    int GetPackType(string PackTypeName)
    {
        if (PackTypeName == "WideRectangle")
        {
            return 1;
        }
        else if (PackTypeName == "HalfRectangle")
        {
            return 2;
        }
        else if (PackTypeName == "SmallSquare")
        {
            return 3;
        }
        else if (PackTypeName == "FullSquare")
        {
            return 4;
        }
        return 0;
    }
    void ProcessPackJSON()
    {
        CheckDirectory(ConstVariables.PackDataJSONDir);
        CheckDirectory(ConstVariables.PackDataIconFileDir);
        CheckDirectory(ConstVariables.PackDataTitleFileDir);
        // The PackJSONUpdate1 flag makes the bundled JSON overwrite the saved file once, even when
        // a downloaded file already exists. After that, the saved file is reseeded only if it is
        // missing.
        if (!PlayerPrefs.HasKey("PackJSONUpdate1"))
        {
           
            File.WriteAllText(ConstVariables.PackDataJSONPath, PackJSONFile.text);
            PlayerPrefs.SetInt("PackJSONUpdate1", 1);
        }


        if (!File.Exists(ConstVariables.PackDataJSONPath))
        {
            File.WriteAllText(ConstVariables.PackDataJSONPath, PackJSONFile.text);
        }

        // Everything below reads the Packs array in file order; sorting happens only after all
        // entries are built.
        var N = JSON.Parse(File.ReadAllText(ConstVariables.PackDataJSONPath))["Packs"];

        PackDataList = new List<PackData>();
        PredefinedPacks = new List<string>();
        for (int i = 0; i < N.Count; i++)
        {
            bool PackIsAvailable = false;
            // Checks whether the PackIsAvailable key is present, so that an absent key can count
            // as available instead of as false.
            foreach (string item in N[i].Keys)
            {
                if (item == "PackIsAvailable")
                {
                    PackIsAvailable = true;
                    break;
                }
            }
            // Each colour is a four-element array of 0 to 255 integers in R, G, B, A order. The
            // PackData constructor also loads the icon sprite, so a bad icon name fails during
            // this parse.
            PackDataList.Add(new PackData(GetPackType(N[i]["PackType"].Value),
                                        N[i]["PackRowIndex"].AsInt,
                                        N[i]["PackColumnIndex"].AsInt,
                                        ColorFromRGBA(N[i]["PackBackgroundColor"][0].AsInt, N[i]["PackBackgroundColor"][1].AsInt, N[i]["PackBackgroundColor"][2].AsInt, N[i]["PackBackgroundColor"][3].AsInt),
                                        ColorFromRGBA(N[i]["PackBoxBGColor"][0].AsInt, N[i]["PackBoxBGColor"][1].AsInt, N[i]["PackBoxBGColor"][2].AsInt, N[i]["PackBoxBGColor"][3].AsInt),
                                        N[i]["PackBoxIconFileName"],
                                        N[i]["PackDisplayName"],
                                        ColorFromRGBA(N[i]["PackDisplayNameShadow"][0].AsInt, N[i]["PackDisplayNameShadow"][1].AsInt, N[i]["PackDisplayNameShadow"][2].AsInt, N[i]["PackDisplayNameShadow"][3].AsInt),
                                        N[i]["PackDisplayImageFileName"],
                                        N[i]["PackDefaultLock"].AsBool,
                                        N[i]["PackFirebaseLock"].AsBool,
                PackIsAvailable? N[i]["PackIsAvailable"].AsBool:true));
            // Packs without a Firebase lock are listed as predefined.
            if (!N[i]["PackFirebaseLock"].AsBool)
            {
                PredefinedPacks.Add(N[i]["PackBoxIconFileName"]);
            }
        }
        // Row-then-column order drives the creation order and the YPos stepping in GeneratePacks,
        // and keeps PackButtons indices matched to this list.
        PackDataList = PackDataList.OrderBy(First => First.PackRowIndex).ThenBy(Second => Second.PackColumnIndex).ToList();
        LanguageTexts.PredefinedPacks = PredefinedPacks.ToArray();
    }

    /// <summary>
    /// Scales each 0 to 255 channel to Unity's 0 to 1 range; for example, (255, 128, 0, 255)
    /// becomes (1, about 0.502, 0, 1).
    /// </summary>
    Color ColorFromRGBA(int R, int G, int B, int A)
    {
        return new Color((float)R / 255, (float)G / 255, (float)B / 255, (float)A / 255);
    }



    public void ShowDailyPop()
    {
        StartCoroutine(OpenDailyPop());
    }

    /// <summary>
    /// Grows the first banner tick over 1 s and waits 1.5 s so that tween finishes. It then fades
    /// PanelDailyPop in over 0.5 s and clears IsIntroPackFinished right after the fade starts.
    /// </summary>
    IEnumerator OpenDailyPop()
    {
        // Scale is zeroed before activation so the tick grows from nothing rather than from its
        // last size.
        HomeScreenController.Instance.PanelPack.Find("Banner/Correct1").localScale = Vector3.zero;
        HomeScreenController.Instance.PanelPack.Find("Banner/Correct1").gameObject.SetActive(true);
        iTween.ScaleTo(HomeScreenController.Instance.PanelPack.Find("Banner/Correct1").gameObject, Vector3.one, 1);
        yield return new WaitForSeconds(1.5f);
        HomeScreenController.Instance.PanelPack.Find("PanelDailyPop").gameObject.SetActive(true);
        // iTween calls the onupdate method by name on onupdatetarget, so renaming
        // UpdatePanelDailyPop stops the fade without any compile error.
        iTween.ValueTo(HomeScreenController.Instance.PanelPack.Find("PanelDailyPop").gameObject,
            iTween.Hash("from", 0, "to", 1, "time", 0.5f,
                "easetype", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "UpdatePanelDailyPop"));
        ConstVariables.IsIntroPackFinished = false;

    }

    public void UnlockPackesAfterIntroPack()
    {
        StartCoroutine(RemoveLocks());
    }
    /// <summary>
    /// Uses PackButtons indices into PackDataList, so GeneratePacks must already have run on the
    /// current list. Each default-locked button gets a 1-to-0 tween that calls RemoveLock and
    /// HideLock on that button by name, and the 0.5 s wait makes the locks open one after another.
    /// </summary>
    IEnumerator RemoveLocks()
    {
        for (int i = 0; i < PackButtons.Count; i++)
        {
            if (PackDataList[i].PackDefaultLock)
            {
                iTween.ValueTo(PackButtons[i],
                    iTween.Hash("from", 1, "to", 0, "time", 0.5f,
                                    "easetype", iTween.EaseType.linear, "onupdatetarget", PackButtons[i], "onupdate", "RemoveLock", "oncompletetarget", PackButtons[i], "oncomplete", "HideLock"));
                yield return new WaitForSeconds(0.5f);
            }
        }
        // Once the locks are handled, this shows the same daily popup fade as OpenDailyPop.
        yield return new WaitForSeconds(0.5f);
        HomeScreenController.Instance.PanelPack.Find("PanelDailyPop").gameObject.SetActive(true);
        iTween.ValueTo(HomeScreenController.Instance.PanelPack.Find("PanelDailyPop").gameObject,
          iTween.Hash("from", 0, "to", 1, "time", 0.5f,
              "easetype", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "UpdatePanelDailyPop"));
        ConstVariables.IsIntroPackFinished = false;
    }
    /// <summary>
    /// iTween update callback; Value goes from 0 to 1 over the 0.5 s fade.
    /// </summary>
    void UpdatePanelDailyPop(float Value)
    {
        HomeScreenController.Instance.PanelPack.Find("PanelDailyPop").GetComponent<CanvasGroup>().alpha = Value;
    }
    /// <summary>
    /// Update callback for Zoom's PanelBlock fades in and out.
    /// </summary>
    void UpdateCanvasGroupAlpha(float Value)
    {
        HomeScreenController.Instance.PanelPack.Find("PanelBlock").GetComponent<CanvasGroup>().alpha = Value;
    }
    /// <summary>
    /// Update callback for Zoom's title movement, which receives each interpolated Vector2
    /// position.
    /// </summary>
    public void UpdateRectButtonShare(Vector2 Pos)
    {
        HomeScreenController.Instance.PanelPack.Find("TitleImage").GetComponent<RectTransform>().anchoredPosition = Pos;
    }
    public void UpdateJSONFromFireBase()
    {
        // Pack titles are drawn as text, so only the icons are fetched with the list.
        FirebaseController.instance.DownloadPackJSON(false);
    }

    /// <summary>
    /// Saves a downloaded pack JSON, records the remote version number, then parses it again.
    /// Buttons are rebuilt only on the home scene, in place of the old ones.
    /// </summary>
    public void UpdateDownloadedJSON(string JSONText)
    {

        // The file is written before the version number is stored, so if the write throws, the old
        // version number stays recorded.
        File.WriteAllText(ConstVariables.PackDataJSONPath, JSONText);
        PlayerPrefs.SetString("PackJSONVersionNumber", RemoteSettings.GetString("PackJSONVersionNumber"));
        PlayerPrefs.Save();
        ProcessPackJSON();
        if (SceneManager.GetActiveScene().name == "home")
        {
            // The old buttons are destroyed first, because GeneratePacks starts a new PackButtons
            // list and would otherwise leave them in the scroll content.
            PackButtons.ForEach(Destroy);
            GeneratePacks();
        }
    }


    /// <summary>
    /// Deactivates every pack button; AnimateButtons later reactivates them one at a time.
    /// </summary>
    public void HidePacks()
    {
        for (int i = 0; i < PackButtons.Count; i++)
        {
            PackButtons[i].SetActive(false);
        }
    }
    public void AnimatePackButtons()
    {
        StartCoroutine(AnimateButtons());
    }
    /// <summary>
    /// Each button scales up from zero over 0.5 s, with the next one starting 0.2 s later, so the
    /// tweens overlap. For example, five buttons take 1 s of staggering plus 0.3 s before
    /// LockAnimation starts.
    /// </summary>
    IEnumerator AnimateButtons()
    {
        for (int i = 0; i < PackButtons.Count; i++)
        {
            PackButtons[i].SetActive(true);
            iTween.ScaleFrom(PackButtons[i], Vector3.zero, 0.5f);
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.3f);
        LockAnimation();
    }
    void LockAnimation()
    {
        StartCoroutine(PlayLockAnimation());
    }
    /// <summary>
    /// The blur scales in over 0.3 s, then the lock appears with its top tilted 30 degrees and
    /// rotates back to 0 after a 0.5 s delay. Two seconds later the banner shows and
    /// PackButtonsAnimated is saved.
    /// </summary>
    IEnumerator PlayLockAnimation()
    {
        GameObject Blur = HomeScreenController.Instance.PanelPack.Find("Blur").gameObject;
        Blur.SetActive(true);
        iTween.ScaleFrom(Blur, Vector3.zero, 0.3f);
        yield return new WaitForSeconds(0.3f);
        GameObject LockTop = HomeScreenController.Instance.PanelPack.Find("Lock/LockTop").gameObject;
        // The tilt is set before activation so the first visible frame already shows it.
        LockTop.transform.eulerAngles = new Vector3(0, 0, 30);
        HomeScreenController.Instance.PanelPack.Find("Lock").gameObject.SetActive(true);
        iTween.ValueTo(LockTop,
                    iTween.Hash("from", 30, "to", 0, "time", 0.5f, "delay", 0.5f,
                                    "onupdatetarget", this.gameObject, "onupdate", "UpdateRotation"));
        yield return new WaitForSeconds(2f);
        HomeScreenController.Instance.PanelPack.Find("Banner").gameObject.SetActive(true);
        PlayerPrefs.SetInt("PackButtonsAnimated", 1);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Update callback that receives the angle as it goes from 30 to 0.
    /// </summary>
    void UpdateRotation(float Value)
    {
        HomeScreenController.Instance.PanelPack.Find("Lock/LockTop").eulerAngles = new Vector3(0, 0, Value);
    }
    /// <summary>
    /// Shows the blur, lock and banner in their final state with no animation. A Level of 1 adds
    /// the first tick, 2 or more adds both ticks, and 0 or less adds none.
    /// </summary>
    public void LockPacks(int Level)
    {
        HomeScreenController.Instance.PanelPack.Find("Blur").gameObject.SetActive(true);
        HomeScreenController.Instance.PanelPack.Find("Lock").gameObject.SetActive(true);
        HomeScreenController.Instance.PanelPack.Find("Banner").gameObject.SetActive(true);
        if (Level > 0)
        {
            HomeScreenController.Instance.PanelPack.Find("Banner/Correct1").gameObject.SetActive(true);
        }
        if (Level > 1)
        {
            HomeScreenController.Instance.PanelPack.Find("Banner/Correct2").gameObject.SetActive(true);
        }
    }

    public void ZoomTitle()
    {
        StartCoroutine(Zoom());
    }


    /// <summary>
    /// After 0.5 s, PanelBlock fades in over 0.3 s while TitleImage moves to the anchor origin and
    /// scales to 1.5 over 1 s. Two seconds later it returns to its earlier position and scale over
    /// 1 s, and then the block fades out and is deactivated. After 2 more seconds the daily reward
    /// opens.
    /// </summary>
    IEnumerator Zoom()
    {
        yield return new WaitForSeconds(0.5f);
        HomeScreenController.Instance.PanelPack.Find("PanelBlock").gameObject.SetActive(true);
        iTween.ValueTo(HomeScreenController.Instance.PanelPack.Find("PanelBlock").gameObject,
            iTween.Hash("from", 0, "to", 1, "time", 0.3f,
                "easetype", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "UpdateCanvasGroupAlpha"));

        // The starting position is captured so the return tween lands exactly where the title
        // began.
        Vector2 CurPos = HomeScreenController.Instance.PanelPack.Find("TitleImage").GetComponent<RectTransform>().anchoredPosition;
        iTween.ValueTo(HomeScreenController.Instance.PanelPack.Find("TitleImage").gameObject,
            iTween.Hash("from", CurPos, "to", Vector2.zero, "time", 1f,
                "easetype", iTween.EaseType.easeOutBack, "onupdatetarget", this.gameObject, "onupdate", "UpdateRectButtonShare"));

        iTween.ScaleTo(HomeScreenController.Instance.PanelPack.Find("TitleImage").gameObject, Vector3.one * 1.5f, 1);
        yield return new WaitForSeconds(2);
        iTween.ValueTo(HomeScreenController.Instance.PanelPack.Find("TitleImage").gameObject,
            iTween.Hash("from", Vector2.zero, "to", CurPos, "time", 1f,
                "easetype", iTween.EaseType.easeOutCubic, "onupdatetarget", this.gameObject, "onupdate", "UpdateRectButtonShare"));
        iTween.ScaleTo(HomeScreenController.Instance.PanelPack.Find("TitleImage").gameObject, Vector3.one, 1);

        yield return new WaitForSeconds(1f);
        iTween.ValueTo(HomeScreenController.Instance.PanelPack.Find("PanelBlock").gameObject,
                   iTween.Hash("from", 1, "to", 0, "time", 0.2f,
                       "easetype", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "UpdateCanvasGroupAlpha"));
        // The 0.3 s wait outlasts the 0.2 s fade, so deactivation happens after the alpha reaches
        // 0.
        yield return new WaitForSeconds(0.3f);
        HomeScreenController.Instance.PanelPack.Find("PanelBlock").gameObject.SetActive(false);

        yield return new WaitForSeconds(2f);
        HomeScreenController.Instance.ShowDailyReward();
        // Uses the same key and call that TimeDisplay.CheckForWheel uses after it shows the
        // reward.
        PPKeys.SaveString("WheelDate", System.DateTime.Today.ToString());
    }

}

/// <summary>
/// Holds one pack's layout slot, colours, lock flags and icon; the icon sprite is loaded as soon as
/// the struct is constructed.
/// </summary>
[System.Serializable]
public struct PackData
{
    public int PackType;
    public int PackRowIndex;
    public int PackColumnIndex;
    public Color PackBackgroundColor;
    public Color PackBoxBGColor;
    public Color PackDisplayNameShadow;
    public string PackBoxIconFileName;
    public string PackDisplayName;
    public Sprite IconSprite;
    public Sprite PackDisplayImage;
    public bool PackDefaultLock;
    public bool PackFirebaseLock;
    public bool PackIsAvailable;
    public PackData(int packType, int packRowIndex, int packColumnIndex, Color packBackgroundColor, Color packBoxBGColor, string packBoxIconFileName, string packDisplayName,
        Color packDisplayNameShadow, string packDisplayImageName, bool packDefaultLock, bool packFirebaseLock, bool packIsAvailable)
    {
        PackType = packType;
        PackRowIndex = packRowIndex;
        PackColumnIndex = packColumnIndex;
        PackBackgroundColor = packBackgroundColor;
        PackBoxBGColor = packBoxBGColor;
        PackBoxIconFileName = packBoxIconFileName;
        // A bundled Resources sprite is tried first; if there is none, the icon is read from the
        // downloaded icon path. In that case the 2x2 texture is only a starting size, because
        // LoadImage resizes it to the image, and a missing file throws here.
        IconSprite = Resources.Load<Sprite>( string.Format("PackData/Icons/{0}", PackBoxIconFileName));
        if (IconSprite == null)
        {
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(System.IO.File.ReadAllBytes(string.Format(ConstVariables.PackDataIconFilePath, PackBoxIconFileName)));
            IconSprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        PackDisplayName = packDisplayName;
        PackDisplayImage = null;
        PackDisplayNameShadow = packDisplayNameShadow;
        PackDefaultLock = packDefaultLock;
        PackFirebaseLock = packFirebaseLock;
        PackIsAvailable = packIsAvailable;
    }
}

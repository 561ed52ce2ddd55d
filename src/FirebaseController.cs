/*
 * Keeps one FirebaseController alive across scenes to download pack content from Firebase Storage.
 * Start resolves Firebase dependencies asynchronously and sets the storage client once they are
 * available. A caller sets the pack name and a callback object, then calls DownloadLockedPack with
 * a coroutine name. That coroutine gets a download URL, fetches the zip with WWW while updating an
 * on-screen percentage, unpacks it into local storage and reports back with SendMessage
 * "DownloadFinished" or "DownloadFailed". Separate methods delete a pack's level folders and fetch
 * the pack JSON, caching any icon and title images that are missing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Storage;
using System;
using System.Threading.Tasks;
using Firebase;
using System.IO;
using UnityEngine.UI;

public class FirebaseController : MonoBehaviour
{

    /// <summary>
    /// Holds this value until the dependency check completes.
    /// </summary>
    DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
    /// <summary>
    /// Stays null until the dependency check reports Available; a download started before then fails.
    /// </summary>
    FirebaseStorage storage;

    public static FirebaseController instance = null;

    private static bool created = false;

    /// <summary>
    /// Receives the DownloadFinished and DownloadFailed messages, so it needs methods with those
    /// names; Unity logs an error when SendMessage finds no receiver.
    /// </summary>
    GameObject ObjectToCallBack;

    /// <summary>
    /// Read when the download coroutines run, so it must be set before DownloadLockedPack is
    /// called.
    /// </summary>
    string Packname = "";

    // Use this for initialization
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
    }

    // Use this for initialization
    void Start()
    {
        // ContinueWith with no scheduler may run on a worker thread, not Unity's main thread; this
        // continuation only assigns fields.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available)
            {
                storage = FirebaseStorage.DefaultInstance;
            }
            else
            {
                Debug.LogError(
                  "Could not resolve all Firebase dependencies: " + dependencyStatus);
            }
        });
    }

    public void SetPackName(string packName)
    {
        Packname = packName;
    }

    public void SetObjectToCallBack(GameObject obj)
    {
        ObjectToCallBack = obj;
    }

    /// <summary>
    /// StartCoroutine(string) looks up a method by name, so FunctionName must be
    /// "DownloadDailyCalendar" or "DownloadPack". If no callback object is set, nothing runs and no
    /// message is sent.
    /// </summary>
    public void DownloadLockedPack(string FunctionName)
    {
        if (ObjectToCallBack != null)
        {
            if (storage == null)
                ObjectToCallBack.SendMessage("DownloadFailed");
            else
                StartCoroutine(FunctionName);
        }
    }

    IEnumerator DownloadDailyCalendar()
    {
        StorageReference path_reference = storage.GetReferenceFromUrl(string.Format("gs://pack-storage.example/{0}.zip", Packname));
        Task<Uri> task = path_reference.GetDownloadUrlAsync();
        // WaitUntil checks once per frame until the URL task finishes, whether it succeeded,
        // faulted or was cancelled.
        yield return new WaitUntil(() => task.IsCompleted);
        if (task.IsFaulted || task.IsCanceled)
        {
            Debug.Log(task.Exception);
            ObjectToCallBack.SendMessage("DownloadFailed");
        }
        else
        {
            // Download URL for your file is retured, now pass it to WWW class to download the actual data.
            Debug.Log("Download URL: " + task.Result);
            // The data download runs as a second coroutine, and this one ends here.
            StartCoroutine(DownloadDailyCalendarData(task.Result.ToString()));
        }
    }

    IEnumerator DownloadDailyCalendarData(string URL)
    {
        if (!string.IsNullOrEmpty(URL))
        {
            WWW W = new WWW(URL);
            while (!W.isDone)
            {
                // Needs a "Canvas" object with that child path and a Text on it, or this throws. A
                // progress of 0.456 rounds to 46 and shows as "46%".
                GameObject.Find("Canvas").transform.Find("PanelDownloadingPack/Panel/Progress").GetComponent<Text>().text = Mathf.RoundToInt(W.progress * 100) + "%";
                yield return null;
            }
            if (string.IsNullOrEmpty(W.error))
            {
                File.WriteAllBytes(Application.persistentDataPath + "/DailyData.zip", W.bytes);
                // The archive is expected to unpack into a top folder named after the pack, holding
                // one folder a level: "DailyLevels/5/" ends as "Daily/5/".
                ZipUtil.Unzip(Application.persistentDataPath + "/DailyData.zip", Application.persistentDataPath);
                // Each direct subfolder of <persistentDataPath>/<Packname> is moved to
                // <persistentDataPath>/Daily/<same name>. Directory.Move throws if a folder of
                // that name already exists there.
                string[] Dirs = Directory.GetDirectories(string.Format("{0}/{1}", Application.persistentDataPath, Packname));
                foreach(string D in Dirs)
                {
                    Directory.Move(D, string.Format("{0}/{1}/{2}", Application.persistentDataPath, "Daily", Path.GetFileName(D)));
                }
                yield return new WaitForSeconds(1);
                File.Delete(Application.persistentDataPath + "/DailyData.zip");
                // Without the recursive flag, Directory.Delete removes only an empty folder, so
                // this succeeds only when the moves left nothing behind.
                Directory.Delete(string.Format("{0}/{1}", Application.persistentDataPath, Packname));
                ObjectToCallBack.SendMessage("DownloadFinished");
            }
            else
            {
                ObjectToCallBack.SendMessage("DownloadFailed");
            }
        } else
        {
            ObjectToCallBack.SendMessage("DownloadFailed");
        }
    }

    IEnumerator DownloadPack()
    {
        StorageReference path_reference = storage.GetReferenceFromUrl(string.Format("gs://pack-storage.example/{0}.zip", Packname));
        Task<Uri> task = path_reference.GetDownloadUrlAsync();
        yield return new WaitUntil(() => task.IsCompleted);
        if (task.IsFaulted || task.IsCanceled)
        {
            Debug.Log(task.Exception);
            ObjectToCallBack.SendMessage("DownloadFailed");
        }
        else
        {
            // Download URL for your file is retured, now pass it to WWW class to download the actual data.
            Debug.Log("Download URL: " + task.Result);
            StartCoroutine(DownloadPackData(task.Result.ToString()));
        }
    }

    IEnumerator DownloadPackData(string URL)
    {
        if (!string.IsNullOrEmpty(URL))
        {
            WWW W = new WWW(URL);
            while (!W.isDone)
            {
                GameObject.Find("Canvas").transform.Find("PanelDownloadingPack/Panel/Progress").GetComponent<Text>().text = Mathf.RoundToInt(W.progress * 100) + "%";
                yield return null;
            }
            if (string.IsNullOrEmpty(W.error))
            {
                // Drops the last character of PackStoragePath, which is taken to be a trailing
                // separator. For example, "A/B/" becomes "A/B", so the zip is saved as "A/B.zip"
                // and unpacked into "A/B".
                string Path = SDKIDs.PackStoragePath.Remove(SDKIDs.PackStoragePath.Length - 1);
                print(Path);
                if (!Directory.Exists(Path))
                {
                    Directory.CreateDirectory(Path);
                }
                
                File.WriteAllBytes(Path + ".zip", W.bytes);
                ZipUtil.Unzip(Path + ".zip", Path);
                // The per-pack flag is set only after the archive unpacks without an exception.
                PlayerPrefs.SetInt("PackDownloaded" + Packname, 1);
                PlayerPrefs.Save();
                yield return new WaitForSeconds(1);
                File.Delete(Path + ".zip");
                ObjectToCallBack.SendMessage("DownloadFinished");
            }
            else
            {
                ObjectToCallBack.SendMessage("DownloadFailed");
            }
        }
        else
        {
            ObjectToCallBack.SendMessage("DownloadFailed");
        }
    }

    /// <summary>
    /// Value has the form "name;count". For example, "Animals;3" recursively deletes Words/1,
    /// Words/2 and Words/3 under PackStoragePath + "Animals", and skips any that are missing. A
    /// value with no ';' or a non-numeric count throws.
    /// </summary>
    public void DeleteLevelTillNow(string Value)
    {   
        string PackName = Value.Split(';')[0];
        // Plain concatenation, so PackStoragePath must end with a separator.
        string UserPath = SDKIDs.PackStoragePath + PackName;
        int TillLevel = int.Parse(Value.Split(';')[1]);
        for (int i = 1; i <= TillLevel; i++)
        {
            string LevelPath = Path.Combine(UserPath, Path.Combine("Words", i.ToString()));
            print(LevelPath);
            if (Directory.Exists(LevelPath))
            {
                Directory.Delete(LevelPath, true);
            }
        }
    }

    #region PackGeneratorJSON

    /// <summary>
    /// Unlike DownloadLockedPack, a storage client that is not ready only causes a log message.
    /// </summary>
    public void DownloadPackJSON(bool UseLetterImageForNoFontAvailableForLanguage)
    {
        if (storage == null)
            Debug.Log("Download JSON Failed");
        else
            StartCoroutine(DownloadJSON(UseLetterImageForNoFontAvailableForLanguage));
    }

    IEnumerator DownloadJSON(bool UseLetterImageForNoFontAvailableForLanguage)
    {
        StorageReference path_reference = storage.GetReferenceFromUrl("gs://pack-storage.example/PackData/PackJSON.txt");
        Task<Uri> task = path_reference.GetDownloadUrlAsync();
        yield return new WaitUntil(() => task.IsCompleted);
        if (task.IsFaulted || task.IsCanceled)
        {
            Debug.Log(task.Exception);
            Debug.Log("Download JSON Failed");
        }
        else
        {
            // Download URL for your file is retured, now pass it to WWW class to download the actual data.
            Debug.Log("Download URL: " + task.Result);
            WWW W = new WWW(task.Result.ToString());
            yield return W;
            if (string.IsNullOrEmpty(W.error))
            {
                // The JSON must have a top-level "Packs" array; each entry supplies the file names
                // looked up below.
                SimpleJSON.JSONNode JSONData = SimpleJSON.JSON.Parse(W.text)["Packs"];
                bool Success = true;
                for (int i = 0; i < JSONData.Count; i++)
                {
                    string PackBoxIconFileName = (string)JSONData[i]["PackBoxIconFileName"];
                    Sprite IconSprite = Resources.Load<Sprite>(string.Format("PackData/Icons/{0}", PackBoxIconFileName));
                    print(PackBoxIconFileName);
                    // An icon is downloaded only if it is neither bundled under Resources nor
                    // already saved. PackDataIconFilePath is a format string that takes the file
                    // name as {0}.
                    if (IconSprite == null && !File.Exists(string.Format(SDKIDs.PackDataIconFilePath, PackBoxIconFileName)))
                    {
                        StorageReference Iconpath_reference = storage.GetReferenceFromUrl(string.Format("gs://pack-storage.example/PackData/Icons/{0}.png", PackBoxIconFileName));
                        Task<Uri> Icontask = Iconpath_reference.GetDownloadUrlAsync();
                        yield return new WaitUntil(() => Icontask.IsCompleted);
                        if (Icontask.IsFaulted || Icontask.IsCanceled)
                        {
                            Debug.Log("Download IconSprite Failed");
                            Success = false;
                            // The loop stops at the first failure. Images already saved stay on
                            // disk, and no JSON is passed on.
                            break;
                        }
                        else
                        {
                            WWW W1 = new WWW(Icontask.Result.ToString());
                            yield return W1;
                            if (string.IsNullOrEmpty(W1.error))
                            {
                                File.WriteAllBytes(string.Format(SDKIDs.PackDataIconFilePath, PackBoxIconFileName), W1.bytes);
                            }
                            else
                            {
                                Success = false;
                                break;
                            }
                        }
                    }
                    // Title images are checked and fetched only when the caller asks for letter
                    // images.
                    if (UseLetterImageForNoFontAvailableForLanguage == true)
                    {
                        string PackDisplayImageFileName = (string)JSONData[i]["PackDisplayImageFileName"];
                        Sprite PackDisplayImage = Resources.Load<Sprite>(string.Format("PackData/Titles/{0}", PackDisplayImageFileName));
                        print(PackDisplayImageFileName);

                        if (PackDisplayImage == null && !File.Exists(string.Format(SDKIDs.PackDataTitleFilePath, PackDisplayImageFileName)))
                        {
                            StorageReference PackDisplayImagepath_reference = storage.GetReferenceFromUrl(string.Format("gs://pack-storage.example/PackData/Titles/{0}.png", PackDisplayImageFileName));
                            Task<Uri> PackDisplayImagetask = PackDisplayImagepath_reference.GetDownloadUrlAsync();
                            yield return new WaitUntil(() => PackDisplayImagetask.IsCompleted);
                            if (PackDisplayImagetask.IsFaulted || PackDisplayImagetask.IsCanceled)
                            {
                                Debug.Log("Download PackDisplayImage Failed");
                                Success = false;
                                break;
                            }
                            else
                            {
                                WWW W2 = new WWW(PackDisplayImagetask.Result.ToString());
                                yield return W2;
                                if (string.IsNullOrEmpty(W2.error))
                                {
                                    File.WriteAllBytes(string.Format(SDKIDs.PackDataTitleFilePath, PackDisplayImageFileName), W2.bytes);
                                }
                                else
                                {
                                    Success = false;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Only a fully successful pass sends the raw JSON text, and only if a
                // "PackScreenGenerator" object exists; failures are just logged.
                if (Success)
                {
                    if (GameObject.Find("PackScreenGenerator") != null)
                    {
                        GameObject.Find("PackScreenGenerator").SendMessage("UpdateDownloadedJSON", W.text);
                    }
                }
            }
        }
    }

    #endregion
}

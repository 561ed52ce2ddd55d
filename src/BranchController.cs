/*
 * Keeps one BranchController alive across scenes and starts a Branch session once per app run; the
 * static IsBranchLoaded flag is set only by a successful init callback. On success it loads
 * referral rewards and records "LoadedFirstReward" in PlayerPrefs. ShareWordBossGame builds the
 * shared content object and the link properties the first time it runs, keeps them in static
 * fields and hands them to Branch.shareLink.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BranchController : MonoBehaviour {

    public static BranchController instance = null;
    /// <summary>
    /// Static, so a later Start checks it and does not start a second session.
    /// </summary>
    public static bool IsBranchLoaded = false;

    private static bool created = false;
    /// <summary>
    /// Built on the first share and reused by every later share.
    /// </summary>
    public static BranchUniversalObject universalObject;
    public static BranchLinkProperties linkProperties;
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
        if (!IsBranchLoaded)
        {
            Branch.initSession(CallbackWithBranchUniversalObject);
        }
    }

    /// <summary>
    /// These parameters hide the static fields of the same names; the callback's values are only
    /// logged, and the statics stay unchanged. A non-null error does nothing, and IsBranchLoaded
    /// stays false.
    /// </summary>
    public void CallbackWithBranchUniversalObject(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error)
    {
        if (error == null)
        {

            IsBranchLoaded = true;
            Debug.Log("Branch initialization completed: ");
            Debug.Log("Universal Object: " + universalObject.ToJsonString());
            Debug.Log("Link Properties: " + linkProperties.ToJsonString());
            GetReward();
        }
    }

    void GetReward()
    {
        // An error here leaves "LoadedFirstReward" unset.
        Branch.loadRewards((changed, error) =>
        {
            if (error != null)
            {
                Debug.LogError("Branch.loadRewards failed: " + error);
            }
            else
            {
                Debug.Log("Branch.loadRewards changed: " + changed);
                if (changed)
                {
                    SetupRewardUI();
                }
                // Set after any successful load, whether or not the rewards changed.
                PlayerPrefs.SetInt("LoadedFirstReward", 1);
                PlayerPrefs.Save();
            }

        });
    }

    void SetupRewardUI()
    {
    }

    void SaveReward()
    {
        int credits = Branch.getCredits();
        // Odd credit counts are lowered to even before halving: 7 becomes 6 and stores 3, 8 stores
        // 4.
        if (credits % 2 == 1)
        {
            credits--;
        }
        PlayerPrefs.SetInt("MyGetReward", credits / 2);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Must be started with StartCoroutine; it waits 5 seconds, then reloads rewards only if the
    /// session is up.
    /// </summary>
    IEnumerator CheckReward()
    {
        yield return new WaitForSeconds(5);
        if (IsBranchLoaded)
        {
            GetReward();
        }
    }

    public void ShareWordBossGame()
    {
        // Exceptions thrown while the objects are built or shareLink is called are logged, not
        // passed to the caller.
        try
        {
            if (universalObject == null)
            {
                universalObject = new BranchUniversalObject();
                // The device's unique identifier becomes the content id, so each device shares its
                // own identifier.
                universalObject.canonicalIdentifier = UnityEngine.SystemInfo.deviceUniqueIdentifier;
                universalObject.canonicalUrl = "";
                universalObject.title = "Picfall - Word & Picture Game";
                universalObject.contentDescription = "This is a unique Picture Clue based Word Game";
                universalObject.imageUrl = "https://lh3.googleusercontent.com/mPHePloOxUf_NfV2YAvIv2czAhceiQGyJ2zX2EvUb977PJhFv-bCwQZqVR5SN0RMgxNr=w300-rw";
                // Called only when the object is first built, so a view is registered once per app
                // run.
                Branch.registerView(universalObject);
            }
            
            if (linkProperties == null)
            {
                linkProperties = new BranchLinkProperties();
                linkProperties.tags.Add("tag1");
                linkProperties.tags.Add("tag2");
                linkProperties.feature = "invite";
                linkProperties.channel = "Twitter";
                linkProperties.stage = "2";
                linkProperties.controlParams.Add("$desktop_url", "http://example.com");
            }
            Branch.shareLink(universalObject, linkProperties, "Get Picfall game at this link.", (parameters, error) =>
            {
                if (error != null)
                {
                     Debug.LogError("Branch.shareLink failed: " + error);
                }
                else if (parameters != null)
                {
                    // The callback reads the "sharedLink" and "sharedChannel" keys from the
                    // returned parameters.
                    Debug.Log("Branch.shareLink: " + parameters["sharedLink"] + " " + parameters["sharedChannel"]);
                }
            });
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }
}

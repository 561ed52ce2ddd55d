/*
 * Keeps one notification controller alive across scenes. It starts OneSignal, and lets
 * SetDeleteTag change tags, only while the saved LikeNotification setting is 2.
 */
using UnityEngine;

public class OneSignalController : MonoBehaviour
{
	private static bool created = false;
	
	public static OneSignalController instance = null;
	void Awake()
	{
		if(!created)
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
	void Start () 
	{
        if (PlayerPrefs.GetInt("LikeNotification") == 2)
            InitNotification();
	}

    public void InitNotification()
    {
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", null)
          .HandleNotificationOpened(ReceiveNotification)
          .EndInit();

        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification; // Default value
    }
    
	// Gets called when the player opens the notification.
    public static void ReceiveNotification(OSNotificationOpenedResult result)
    {   
    }

    public void SetDeleteTag(string Value)
    {
        if (PlayerPrefs.GetInt("LikeNotification") == 2)
        {
            
            // Value has the form "key;value"; for example, "level;5" removes the tag level and
            // then sends level = 5. Text without a ';' throws.
            OneSignal.DeleteTag(Value.Split(';')[0]);
            OneSignal.SendTag(Value.Split(';')[0], Value.Split(';')[1]);
        }
            
    }
}

using UnityEngine;

/// <summary>
/// Keys and IDs of the services the app talks to; placeholders here.
/// </summary>
public static class SDKIDs
{
    public const string DevToDev_ApiKey = "devtodev-api-key";
    public const string DevToDev_ApiSecret = "devtodev-api-secret";
    public const string Amplitude_API_key = "amplitude-api-key";

    /// <summary>Coins credited for coin packs 1 to 5, in the order of the store's coin packs.</summary>
    public static int[] IAPReturnCoins = { 100, 250, 600, 1500, 4000 };

    /// <summary>Downloaded packs live under this folder, one subfolder a pack; it ends with a separator.</summary>
    public static string PackStoragePath => Application.persistentDataPath + "/Packs/";

    /// <summary>Format strings: {0} is the icon or title file name from the pack list.</summary>
    public static string PackDataIconFilePath => Application.persistentDataPath + "/PackData/Icons/{0}.png";
    public static string PackDataTitleFilePath => Application.persistentDataPath + "/PackData/Titles/{0}.png";
}

/// <summary>
/// Keys and IDs of the services the app talks to; placeholders here.
/// </summary>
public static class SDKIDs
{
    public const string DevToDev_ApiKey = "devtodev-api-key";
    public const string DevToDev_ApiSecret = "devtodev-api-secret";
}

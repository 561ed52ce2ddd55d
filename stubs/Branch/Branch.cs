// Stand-in for the Branch deep-link SDK: no network. Sessions and rewards load with no error, credits
// start at 0, and shareLink calls back with a link made from the link properties.
using System.Collections.Generic;
using System.Linq;

public class BranchUniversalObject
{
    public string canonicalIdentifier = "";
    public string canonicalUrl = "";
    public string title = "";
    public string contentDescription = "";
    public string imageUrl = "";

    public string ToJsonString()
    {
        return string.Format("{{\"$canonical_identifier\":\"{0}\",\"$canonical_url\":\"{1}\",\"$og_title\":\"{2}\",\"$og_description\":\"{3}\",\"$og_image_url\":\"{4}\"}}",
            canonicalIdentifier, canonicalUrl, title, contentDescription, imageUrl);
    }
}

public class BranchLinkProperties
{
    public List<string> tags = new List<string>();
    public string feature = "";
    public string channel = "";
    public string stage = "";
    public Dictionary<string, string> controlParams = new Dictionary<string, string>();

    public string ToJsonString()
    {
        return string.Format("{{\"~tags\":[{0}],\"~feature\":\"{1}\",\"~channel\":\"{2}\",\"~stage\":\"{3}\"}}",
            string.Join(",", tags.Select(t => "\"" + t + "\"")), feature, channel, stage);
    }
}

public class Branch
{
    public delegate void BranchCallbackWithBranchUniversalObject(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error);
    public delegate void BranchCallbackWithStatus(bool changed, string error);
    public delegate void BranchCallbackWithParams(Dictionary<string, object> parameters, string error);

    static int credits;

    public static void initSession(BranchCallbackWithBranchUniversalObject callback)
    {
        callback(new BranchUniversalObject(), new BranchLinkProperties(), null);
    }

    public static void loadRewards(BranchCallbackWithStatus callback)
    {
        callback(false, null);
    }

    public static int getCredits()
    {
        return credits;
    }

    public static void registerView(BranchUniversalObject universalObject) { }

    public static void shareLink(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string message, BranchCallbackWithParams callback)
    {
        string query = "feature=" + linkProperties.feature + "&channel=" + linkProperties.channel + "&stage=" + linkProperties.stage
            + "&tags=" + string.Join(",", linkProperties.tags)
            + string.Concat(linkProperties.controlParams.Select(p => "&" + p.Key + "=" + p.Value));
        // The link is built locally, with only the identifier escaped, where Branch returns a link
        // issued by its servers.
        string link = "branch://link/" + System.Uri.EscapeDataString(universalObject.canonicalIdentifier) + "?" + query;
        callback(new Dictionary<string, object> { { "sharedLink", link }, { "sharedChannel", linkProperties.channel } }, null);
    }
}

using UnityEngine;

public class LanguageManager : MonoBehaviour
{
    public static LanguageManager instance = null;
    private static bool created;
    /// <summary>
    /// The SelectedLanguage getter always returns this field, so the language is fixed here and not
    /// read from player settings.
    /// </summary>
    private Language SelectedLanguageInEditor = Language.Hindi; //SET LANGUAGE FOR EDITOR HERE

    private void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(gameObject);
            created = true;
        }
        else
        {
            Destroy(gameObject);
        }

        // This runs even when the duplicate is being destroyed, so instance ends up on the newest
        // copy, not the one kept alive.
        instance = this;
    }

    public Language SelectedLanguage
    {
        get
        {
            return SelectedLanguageInEditor;
        }
    }
}

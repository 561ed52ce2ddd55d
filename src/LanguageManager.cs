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
            return;
        }

        // Only the copy kept alive gets here, so instance stays on it.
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

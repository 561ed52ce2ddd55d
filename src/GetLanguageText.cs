/*
 * On Start, fills the attached Text with the language string at Index.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetLanguageText : MonoBehaviour
{ 
    public int Index;
    void Start()
    {
        GetComponent<Text>().text = LanguageTexts.StringArrayBasedOnLanguage[Index];
    }
}

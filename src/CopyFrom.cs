using UnityEngine;
using UnityEngine.UI;

public class CopyFrom : MonoBehaviour
{
    public Text CopyText;

    Text MyText;
    // Start is called before the first frame update
    void Start()
    {
        MyText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // The text is copied every frame, so changes to the source show up here without any extra
        // call.
        MyText.text = CopyText.text;
    }
}

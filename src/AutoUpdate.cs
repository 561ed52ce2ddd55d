using UnityEngine;
using UnityEngine.UI;

/// <summary>Keeps the buy-life panel's lives and next-life countdown current.</summary>
public class AutoUpdate : MonoBehaviour
{
    void Update()
    {
        transform.Find("Panel/Lifes").GetComponent<Text>().text = ConstVariables.Lifes.ToString();
        transform.Find("Panel/Time").GetComponent<Text>().text = TimeDisplay.NewLifeTime;
    }
}

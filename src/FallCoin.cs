using System.Collections;
using UnityEngine;

/// <summary>A coin flying up from a reward tile; it credits NumberOfCoins when it lands.</summary>
public class FallCoin : MonoBehaviour
{
    public int NumberOfCoins;

    void StartCoroutineAnimateCoinForClaim()
    {
        StartCoroutine(AnimateCoinForClaim());
    }

    IEnumerator AnimateCoinForClaim()
    {
        iTween.ScaleTo(gameObject, Vector3.one * 0.6f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + NumberOfCoins);
        PlayerPrefs.Save();
        Destroy(gameObject);
    }
}

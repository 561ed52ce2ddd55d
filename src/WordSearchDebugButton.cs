using UnityEngine;

public class WordSearchDebugButton : MonoBehaviour
{
	void Start()
	{
		#if PLATFORM_ANDROID
		if (!WordSearchConstantVariables.DebugButtonsActive) Destroy(gameObject);
		else gameObject.SetActive(true);
		#endif
	}
}

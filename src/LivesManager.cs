/*
 * Uses one child object per life, keeping the first Lives children active and hiding the rest
 * after every change.
 */
using UnityEngine;

public class LivesManager : MonoBehaviour
{
	public int Lives = 3;

	void Start () {
	    for (int i = 0; i < transform.childCount; i++)
	    {
	        transform.GetChild(i).gameObject.SetActive(i < Lives);
	    }
	}

	public bool IsDead {
	    get; private set;
	}

    public void RemoveLife()
    {
        Lives--;

        // The check is <= rather than ==, so IsDead stays set if Lives drops below zero. AddLife
        // never clears IsDead.
        if (Lives <= 0)
        {
            IsDead = true;
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < Lives);
        }
    }

    public void AddLife()
    {
        Lives++;

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < Lives);
        }
    }
}

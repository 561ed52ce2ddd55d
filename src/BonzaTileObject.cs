/*
 * Marks tile objects so BonzaBlock's overlap test can find them.
 */
using UnityEngine;

public class BonzaTileObject : MonoBehaviour
{
	
	private void Start ()
    {
	}
	
	private void Update () {
	
	}
}

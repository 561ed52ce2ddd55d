/*
 * Keeps the last-awakened instance in the static Instance for other scripts to use. Start creates
 * a looping background-music object at volume 0.1. PlaySound plays one clip from SoundClips on a
 * new AudioSource and removes that source after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour
{
    #region Singleton

    public static SoundController Instance;

    #endregion

    #region Sound Logic
    public AudioClip[] SoundClips;
    public AudioClip BackgroundMusic;
    #endregion

    #region Unity Callbacks
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        AudioSource _Auido = (new GameObject()).AddComponent<AudioSource>();
        _Auido.name = "BackgroundMusic";
        _Auido.volume = 0.1f;
        _Auido.clip = BackgroundMusic;
        _Auido.loop = true;
        _Auido.Play();

        // GetInt returns 0 for a missing key, so music stays silent until "Music" is saved as
        // nonzero.
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            _Auido.volume = 0f;
        }
    }
    #endregion

    public void PlaySound(int id)
    {
        // The same default applies here: no "Sound" key means no effects.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            return;
        }

        // An id outside SoundClips throws IndexOutOfRangeException.
        StartCoroutine(SoundObject(SoundClips[id]));
    }
    IEnumerator SoundObject(AudioClip AC)
    {
        AudioSource _Auido = (new GameObject()).AddComponent<AudioSource>();
        _Auido.volume = 0.5f;
        _Auido.PlayOneShot(AC);
        // Clips longer than 3 seconds are cut off when the object is destroyed.
        yield return new WaitForSeconds(3f);
        Destroy(_Auido.gameObject);
    }
}

/*
 * Plays sound effects through one AudioSource, published as the static Instance while the object
 * is enabled. Clips are played as one-shots, picked at random from an array, or throttled so the
 * same clip cannot restart within 0.2 seconds, and the throttle list is cleared when the object is
 * disabled.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 音再生スクリプト
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundBase : MonoBehaviour
{
    #region Variables
    public static SoundBase Instance;
    public AudioClip SE_boost_bomb;
    public AudioClip SE_boost_energy;
    public AudioClip SE_boost_shovel;
    public AudioClip SE_boost_shuffle;
    public AudioClip SE_fantastic_text;
    public AudioClip SE_flower;
    public AudioClip SE_good_text;
    public AudioClip SE_great_text;
    public AudioClip SE_item_use;
    public AudioClip SE_playtext;
    public AudioClip SE_remove;
    public AudioClip SE_special_item;
    public AudioClip SE_target_clear;
    public AudioClip SE_ice_cage;
    public AudioClip[] SE_Move;
    public AudioClip[] SE_Destroy;
    public AudioClip SE_Ready;
    public AudioClip SE_go;
    public AudioClip SE_completed;
    
    private AudioSource audioSource;
    private List<AudioClip> clipsPlaying = new List<AudioClip>();
    #endregion
    
    #region Built-in functions
    void Awake ()
    {
        //親オブジェクトを設定
        if (transform.parent == null) {
            // With no parent, the object is attached to the main camera at its origin, so it moves
            // with the camera.
            transform.parent = Camera.main.transform;
            transform.localPosition = Vector3.zero;
        }
        
        //各コンポーネントの初期化
        audioSource = GetComponent<AudioSource> ();
        
        Instance = this;
    }
    
    void OnEnable()
    {
        // Awake runs only once, so re-enabling this object sets Instance here.
        Instance = this;
    }

    void OnDisable()
    {
        Instance = null;
        // Disabling stops the throttle coroutines, so their clips are released here.
        clipsPlaying.Clear();
    }
    #endregion
    
    //１個まで音を出す
    public void PlaySound(AudioClip clip)
    {
        // PlayOneShot lets clips overlap on the same source instead of cutting each other off.
        audioSource.PlayOneShot (clip);
    }
    
    //複数の音から再生する音を Random で選ぶ
    public void PlaySoundsRandom(AudioClip[] clip)
    {
        //ランダムで音を再生
        Instance.PlaySound (clip[Random.Range(0,clip.Length)]);
    }
    
    public void PlayLimitSound (AudioClip clip) {
        // A clip already in the list is ignored: a call at 0 s plays, a call at 0.1 s is dropped,
        // and a call at 0.25 s plays again.
        if (clipsPlaying.IndexOf(clip) < 0) {
            clipsPlaying.Add (clip);
            PlaySound (clip);
            StartCoroutine (WaitForCompleteSound (clip));
        }
    }
    
    IEnumerator WaitForCompleteSound (AudioClip clip) {
        yield return new WaitForSeconds (0.2f);
        // PlayLimitSound never adds a clip twice, so this removes its single entry.
        clipsPlaying.Remove (clipsPlaying.Find (x => x == clip));
    }
}

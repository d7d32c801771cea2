using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// SingletonMB<AudioManager>.Instance (constraint: MonoBehaviour) and AudioManager.Instance (GUI_BtnController.cs)
// -> must derive from SingletonMB<AudioManager>.
public class AudioManager : SingletonMB<AudioManager>
{
    public void _SetData(string name, enumSoundType type, bool keepLoaded, float value, bool loop = true) { }
    public void _Play(string name) { }
    public void _PlayEffect(string name, float fadeTime) { }
    public void _Stop(string[] names) { }
    public void _Stop(enumSoundType type, bool flag) { }
    public void _StopEffect(string name, float fadeTime) { }
    public void _StopEffect_PlayBGM(float fadeTime) { }
    public void _Destroy(bool flag) { }
    public void _Destroy(enumSoundType type, bool flag) { }
    public void _ALLSoundStop() { }
    public void SetAudioEnable(bool enable) { }
}

/*
 * Keeps named sounds in one dictionary, each on its own AudioSource added to this object. A name
 * must go through _SetData before _Play, _PlayEffect or _StopEffect can reach it. Fades use no
 * coroutines: Fade stores a start, an end and a length on the entry, and Update steps every
 * unfinished fade each frame. When a fade to zero ends, Update stops the source. StopData zeroes
 * fadeTime, which ends any running fade. The on/off flag reaches every registered source and each
 * one registered later.
 */
using System.Collections.Generic;
using UnityEngine;
using MyLibrary;

/// <summary>
/// サウンド管理.
/// Sounds are registered by name with _SetData, each on its own AudioSource, and played, stopped
/// and faded by name or by type. The kept set (keepLoaded) survives _Destroy(false).
/// </summary>
public class AudioManager : SingletonMB<AudioManager>
{
	private class C_SoundData
	{
		public enumSoundType type;
		public bool keepLoaded;
		public float volume;
		public AudioSource source;
		public float fadeFrom, fadeTo, fadeTime, fadeCount;	//フェード中は fadeCount < fadeTime.
	}

	private Dictionary<string, C_SoundData> SoundData = new Dictionary<string, C_SoundData>();
	private bool AudioEnable = true;

	void Start()
	{
		// 保存されたサウンド設定(0:ON)を反映.
		SetAudioEnable(0 == SingletonMB<PrefsManager>.Instance.Load_Setting(SettingType.Sound));
	}

	void Update()
	{
		foreach (var data in SoundData.Values)
		{
			// StopData and zero-length fades leave fadeTime at 0, so Update skips those entries.
			if (data.fadeCount >= data.fadeTime) continue;
			data.fadeCount += Time.deltaTime;
			// Example: a fade from 0 to 0.8 over 2 s gives volume 0.2 after 0.5 s. Clamp01 holds
			// the last frame at 0.8 even when fadeCount passes fadeTime.
			data.source.volume = data.fadeFrom + (data.fadeTo - data.fadeFrom) * Mathf.Clamp01(data.fadeCount / data.fadeTime);
			// フェードアウト終了で停止.
			if (data.fadeCount >= data.fadeTime && 0 == data.fadeTo) data.source.Stop();
		}
	}

	/// <summary>
	/// サウンドの登録. 登録済みの名前はそのまま.
	/// </summary>
	public void _SetData(string name, enumSoundType type, bool keepLoaded, float volume, bool loop = true)
	{
		// A second call with the same name keeps the first entry's type, volume and loop.
		if (SoundData.ContainsKey(name)) return;
		var source = gameObject.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.clip = MyMethod._AudioClipLoadRetrun(name);
		source.loop = loop;
		source.volume = volume;
		// A sound registered while sound is off starts muted.
		source.mute = !AudioEnable;
		SoundData[name] = new C_SoundData { type = type, keepLoaded = keepLoaded, volume = volume, source = source };
	}

	public void _Play(string name)
	{
		_PlayEffect(name, 0);
	}

	/// <summary>
	/// 0から登録音量へフェードインしながら再生.
	/// </summary>
	public void _PlayEffect(string name, float fadeTime)
	{
		if (!SoundData.ContainsKey(name)) { Debug.Log("AudioManager >> NoSoundData " + name); return; }
		var data = SoundData[name];
		// With fadeTime 0 the volume goes straight to the registered one, and Update leaves it
		// there. This also restores the volume of a source that was faded out.
		Fade(data, fadeTime > 0 ? 0 : data.volume, data.volume, fadeTime);
		data.source.Play();
	}

	public void _Stop(string[] names)
	{
		foreach (var name in names)
		{
			if (SoundData.ContainsKey(name)) StopData(SoundData[name]);
		}
	}

	/// <summary>
	/// タイプ単位で停止. flag が true なら常駐分も.
	/// </summary>
	public void _Stop(enumSoundType type, bool flag)
	{
		foreach (var data in SoundData.Values)
		{
			if (type == data.type && (flag || !data.keepLoaded)) StopData(data);
		}
	}

	/// <summary>
	/// 今の音量から0へフェードアウトして停止.
	/// </summary>
	public void _StopEffect(string name, float fadeTime)
	{
		if (!SoundData.ContainsKey(name)) return;
		var data = SoundData[name];
		// The source keeps playing until Update ends the fade and stops it. Its volume stays at 0
		// until the next _PlayEffect.
		if (fadeTime > 0) Fade(data, data.source.volume, 0, fadeTime);
		else StopData(data);
	}

	/// <summary>
	/// 再生中のBGMをフェードアウト.
	/// </summary>
	public void _StopEffect_PlayBGM(float fadeTime)
	{
		foreach (var item in SoundData)
		{
			if (enumSoundType.BGM == item.Value.type && item.Value.source.isPlaying) _StopEffect(item.Key, fadeTime);
		}
	}

	/// <summary>
	/// 登録サウンドを破棄. flag が true なら常駐分も.
	/// </summary>
	public void _Destroy(bool flag)
	{
		DestroyData(data => flag || !data.keepLoaded);
	}

	public void _Destroy(enumSoundType type, bool flag)
	{
		DestroyData(data => type == data.type && (flag || !data.keepLoaded));
	}

	public void _ALLSoundStop()
	{
		foreach (var data in SoundData.Values) StopData(data);
	}

	/// <summary>
	/// サウンドON/OFF. OFFは全てミュート.
	/// </summary>
	public void SetAudioEnable(bool enable)
	{
		AudioEnable = enable;
		foreach (var data in SoundData.Values) data.source.mute = !enable;
	}

	private void Fade(C_SoundData data, float from, float to, float time)
	{
		data.fadeFrom = from;
		data.fadeTo = to;
		data.fadeTime = time;
		data.fadeCount = 0;
		data.source.volume = from;
	}

	private void StopData(C_SoundData data)
	{
		data.fadeTime = 0;
		data.source.Stop();
	}

	private void DestroyData(System.Predicate<C_SoundData> match)
	{
		// The keys are copied first because removing from a Dictionary while enumerating it
		// throws.
		foreach (var name in new List<string>(SoundData.Keys))
		{
			if (!match(SoundData[name])) continue;
			StopData(SoundData[name]);
			// This destroys the AudioSource component that _SetData added, not the GameObject.
			Destroy(SoundData[name].source);
			SoundData.Remove(name);
		}
	}
}

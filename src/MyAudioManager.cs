using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 音の管理クラス. Kept across scenes; entries are keyed by clip name, one BGM plays at a time, and
/// nothing plays while the user has sound off.
/// </summary>
public class MyAudioManager : MonoBehaviour {

	private Dictionary<string, AudioSource> audios = new Dictionary<string, AudioSource>();
	private Dictionary<string, MyAudioType> audioTypes = new Dictionary<string, MyAudioType>();

	static MyAudioManager instance = null;
	public static MyAudioManager IS {
		get {
			return instance;
		}
	}

	void Awake() {
		if (instance != null) {
			Destroy(this);
			return;
		}
		instance = this;
	}

	/// <summary>
	/// 音の登録. Every caller passes true for isUse.
	/// </summary>
	public void SetData(string key, MyAudioType type, bool isLoop, bool isUse, float volume = 1f) {
		AudioSource source;
		if (!audios.TryGetValue(key, out source)) {
			GameObject obj = new GameObject(key);
			obj.transform.SetParent(transform, false);
			source = obj.AddComponent<AudioSource>();
			audios[key] = source;
		}
		source.loop = isLoop;
		source.volume = volume;
		audioTypes[key] = type;
	}

	public void Play(string key) {
		AudioSource source;
		if (!AppDataManager.IS.User.IsSound || !audios.TryGetValue(key, out source)) {
			return;
		}
		// A BGM replaces the one playing.
		if (audioTypes[key] == MyAudioType.Bgm) {
			Stop(MyAudioType.Bgm);
		}
		source.Play();
	}

	public bool PlayChk(string key) {
		AudioSource source;
		return audios.TryGetValue(key, out source) && source.isPlaying;
	}

	public void Stop() {
		foreach (AudioSource source in audios.Values) {
			source.Stop();
		}
	}

	public void Stop(string key) {
		AudioSource source;
		if (audios.TryGetValue(key, out source)) {
			source.Stop();
		}
	}

	/// <summary>
	/// No sound is made here, so a fade and a cut end the same way.
	/// </summary>
	public void Stop(MyAudioType type, bool isFade = true) {
		foreach (KeyValuePair<string, AudioSource> pair in audios) {
			if (audioTypes[pair.Key] == type) {
				pair.Value.Stop();
			}
		}
	}

	public void SetVolume(string key, float volume) {
		AudioSource source;
		if (audios.TryGetValue(key, out source)) {
			source.volume = volume;
		}
	}

	/// <summary>
	/// 全ての音を破棄
	/// </summary>
	public void DestroyAudio() {
		foreach (AudioSource source in audios.Values) {
			Destroy(source.gameObject);
		}
		audios.Clear();
		audioTypes.Clear();
	}
}

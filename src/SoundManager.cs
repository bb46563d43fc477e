using UnityEngine;

/// <summary>
/// Plays the music and the effects, loaded by name from Resources. The music loops and fades in over the
/// time its caller gives; isMute silences both while set.
/// </summary>
public class SoundManager : MonoBehaviour {

    static SoundManager instance;

    static bool mute;

    public static string bgmPlayingClip;

    AudioSource bgm;
    AudioSource sfx;
    float fadeTime;

    static SoundManager Instance {
        get {
            if (instance == null) {
                var go = new GameObject("SoundManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SoundManager>();
                instance.bgm = go.AddComponent<AudioSource>();
                instance.bgm.loop = true;
                instance.sfx = go.AddComponent<AudioSource>();
                instance.bgm.mute = instance.sfx.mute = mute;
            }
            return instance;
        }
    }

    public static bool isMute {
        get { return mute; }
        set {
            mute = value;
            Instance.bgm.mute = Instance.sfx.mute = value;
        }
    }

    public static void PlaySFX(string name) {
        Instance.sfx.PlayOneShot(Resources.Load<AudioClip>(name));
    }

    /// <summary>
    /// Replaces the playing track; the new one fades in over time seconds.
    /// </summary>
    public static void PlayBGM(string name, float time) {
        var bgm = Instance.bgm;
        bgm.Stop();
        bgm.clip = Resources.Load<AudioClip>(name);
        bgm.volume = time > 0 ? 0 : 1;
        Instance.fadeTime = time;
        bgm.Play();
        bgmPlayingClip = name;
    }

    void Update() {
        if (bgm.volume < 1) {
            bgm.volume = Mathf.Clamp(bgm.volume + Time.deltaTime / fadeTime, 0, 1);
        }
    }
}

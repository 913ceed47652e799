/*
 * Plays music and one-shot sounds through two audio sources, reached by static methods through the
 * one instance that survives. The first instance to wake keeps its object across scene loads and
 * applies the saved mute settings. A later copy, as when scene 0 is built again, destroys its own
 * object, so the static methods need some instance to have woken already.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour
{
    static SoundsManager Instance;

    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource soundSource;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        SetSoundMuted(!GameData.StatusSound);
        SetMusicMuted(!GameData.StatusMusic);
    }

    public static void PlaySound(string name)
    {
        Instance.soundSource.PlayOneShot(Resources.Load<AudioClip>(name));
    }

    // one looping track, switched only by another name
    public static void PlayMusic(string name)
    {
        if (Instance.musicSource.clip != null && Instance.musicSource.clip.name == name) return;
        Instance.musicSource.clip = Resources.Load<AudioClip>(name);
        Instance.musicSource.loop = true;
        Instance.musicSource.Play();
    }

    public static void SetSoundMuted(bool muted)
    {
        Instance.soundSource.mute = muted;
    }

    public static void SetMusicMuted(bool muted)
    {
        Instance.musicSource.mute = muted;
    }
}

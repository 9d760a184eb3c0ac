using UnityEngine;

/// <summary>
/// One instance lives on the splash scene and is kept across scene loads. Clips are loaded by name
/// from Resources/sound. "BGM" (re)starts the looping music on musicSource; any other name plays
/// once on effectSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource musicSource;
    public AudioSource effectSource;

    const float bgVolumeInGame = 0.3f;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }

    static AudioClip getClip(string name)
    {
        return Resources.Load("sound/" + name) as AudioClip;
    }

    public static void playSound(string name)
    {
        if (name == "BGM")
        {
            instance.musicSource.Stop();
            instance.musicSource.clip = getClip(name);
            instance.musicSource.loop = true;
            instance.musicSource.Play();
        }
        else
        {
            instance.effectSource.PlayOneShot(getClip(name));
        }
    }

    // The music stops and the end-of-game clip plays.
    public static void playSoundkelar()
    {
        instance.musicSource.Stop();
        instance.effectSource.PlayOneShot(getClip("KELAR"));
    }

    // Music is kept low during a round and full in the menu.
    public static void reduceBgSound()
    {
        instance.musicSource.volume = bgVolumeInGame;
    }

    public static void increaseBgSound()
    {
        instance.musicSource.volume = 1f;
    }
}

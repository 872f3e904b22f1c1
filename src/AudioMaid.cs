using UnityEngine;

/// <summary>
/// The one sound player, made by SceneMaid from its prefab: it takes the name SceneMaid looks for
/// and lives across scene loads.
/// </summary>
public class AudioMaid : MonoBehaviour
{
    void Awake()
    {
        name = "AudioMaid";
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Plays the named sound effect once on the AudioSource number index.
    /// </summary>
    public static void PlayAudioEX(string name, int index)
    {
        AudioSource source = GameObject.Find("AudioMaid").GetComponents<AudioSource>()[index];
        source.PlayOneShot(Resources.Load(SystemTextData.AudioAddress + name, typeof(AudioClip)) as AudioClip);
    }
}

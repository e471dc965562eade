using UnityEngine;

/// <summary>
/// Plays the game's sounds by name: each child object holds one AudioSource and is named after its
/// sound.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    void Awake()
    {
        instance = this;
    }

    public void Play(string sound)
    {
        SFun.getChildGameObject(gameObject, sound).GetComponent<AudioSource>().Play();
    }

    public void Stop(string sound)
    {
        SFun.getChildGameObject(gameObject, sound).GetComponent<AudioSource>().Stop();
    }

    public void StopAll()
    {
        foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true))
        {
            source.Stop();
        }
    }
}

/*
 * Plays sound effects and music clips by name, each on its own instance of the AudioObject prefab.
 * Awake indexes both clip arrays by clip name. GetClip looks up a name among effects first, then
 * music, and returns null when the matching sound setting is off. PlaySound still accepts that
 * null and creates a silent object. Non-looping sounds can be removed by a coroutine once they
 * finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    public static AudioManager SP;

    public GameObject AudioObject;
    public AudioClip[] audioClips;
    public AudioClip[] musicClips;

    private Dictionary<string, AudioClip> clipDictionary = new Dictionary<string, AudioClip>();
    private Dictionary<string, AudioClip> musicDictionary = new Dictionary<string, AudioClip>();

    private void Awake()
    {
        SP = this;

        // Dictionary.Add throws on a repeated name, so clip names must be unique within each
        // array.
        foreach (AudioClip ac in audioClips)
        {
            clipDictionary.Add(ac.name, ac);
        }

        foreach (AudioClip ac in musicClips)
        {
            musicDictionary.Add(ac.name, ac);
        }
    }

    public AudioSource PlaySound(AudioClip clip, Transform parentObj, bool looping, float volume, bool autoDestroy, float pitch)
    {
        GameObject go = (GameObject)Instantiate(AudioObject, Vector3.zero, Quaternion.identity);

        // A null clip still yields an object, named Dummy, so callers always get an AudioSource
        // back.
        if (clip)
            go.name = "AudioObject: " + clip.name;
        else
            go.name = "Dummy";

        if (parentObj != null)
        {
            go.transform.parent = parentObj;
            go.transform.localPosition = Vector3.zero;
        }

        AudioSource object_audio = go.audio;
        object_audio.clip = clip;
        object_audio.loop = looping;
        object_audio.volume = volume;
        // Doppler is off and volume falls off logarithmically out to 250 units.
        object_audio.dopplerLevel = 0.0f;
        object_audio.pitch = pitch;
        object_audio.maxDistance = 250;
        object_audio.rolloffMode = AudioRolloffMode.Logarithmic;
        object_audio.Play();

        // Looping sources and those without autoDestroy are left for the caller to stop and
        // destroy.
        if (!looping)
            if (autoDestroy)
                StartCoroutine(DestroyMeWhenNotPlaying(go));

        return object_audio;
    }

    public AudioSource PlaySound(string clipName, Transform parentObj, bool looping, float volume, bool autoDestroy, float pitch = 1f)
    {
        return PlaySound(GetClip(clipName), parentObj, looping, volume, autoDestroy, pitch);
    }

    public AudioSource PlaySound(string clipName)
    {
        // Shorthand for a one-shot, full-volume sound at normal pitch, attached to the main
        // camera.
        return PlaySound(GetClip(clipName), Camera.main.transform, false, 1f, true, 1f);
    }

    public AudioClip GetClip(string clipString)
    {
        // A name found among effects is never looked up in music, so a music clip that shares an
        // effect's name can't be reached here. A known name whose setting is off returns null
        // without logging; only a name missing from both dictionaries logs an error.
        if (clipDictionary.ContainsKey(clipString))
        {
            if (PlayerManager.SP.enableSFX)
                return clipDictionary[clipString];
        }
        else
        {
            if (musicDictionary.ContainsKey(clipString))
            {
                if (PlayerManager.SP.enableMusic)
                    return musicDictionary[clipString];
            }
            else
                Debug.LogError("Cannot find sound " + clipString + "!");
        }

        return null;
    }

    IEnumerator DestroyMeWhenNotPlaying(GameObject go)
    {
        // Polls once per frame. The go check ends the loop if the object was destroyed elsewhere,
        // and a source that never started playing is destroyed at once.
        while (go && go.audio.isPlaying) { yield return 0; }
        if (go)
            Destroy(go);
    }


}

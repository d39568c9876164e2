/*
 * Controls a sound effect's playback from the player's settings. Awake stops any auto-played
 * audio. On low-end devices it mutes the source and disables the component. Otherwise it polls
 * twice a second: it waits for player info to load and mutes 3D sounds beyond a range from the
 * camera. It then starts playback once and keeps mute in step with the SFX setting.
 */
using UnityEngine;

public class SFXObject : MonoBehaviour {

    bool firstUpdate = true;

    public bool soundIs3D = false;

    Transform camTrans;
	// Use this for initialization
	void Awake ()
    {
        audio.Stop();

        camTrans = Camera.main.transform;
        if (GameUtils.IsLowEndDevice())
        {
            audio.mute = true;
            // The polling is never scheduled on this path, so the sound stays muted.
            this.enabled = false;
        }
        else
        {
            InvokeRepeating("AudioUpdate", 0f, 0.5f);
        }
	}
	
    void AudioUpdate()
    {
        if (PlayerManager.SP.hasLoadedInfo)
        {
            bool play = true;
            if (soundIs3D && GameUtils.AreWeInGame())
            {
                float dist = Vector3.Distance(camTrans.position, transform.position);
                // The range is 125 units on mobile and 200 elsewhere. Out of range the sound is
                // muted and the setting check below is skipped.
                play = dist < (GameUtils.IsMobile() ? 125 : 200);
                if (!play)
                {
                    audio.mute = !play;
                }
            }

            if (play)
            {
                // Play is called only once, the first time SFX are enabled. Later toggles only
                // change mute, so the clip is not restarted.
                if (PlayerManager.SP.enableSFX && firstUpdate)
                {
                    audio.Play();
                    firstUpdate = false;
                }
                audio.mute = !PlayerManager.SP.enableSFX;
            }
        }
    }
}

using UnityEngine;

public class MusicObject : MonoBehaviour {

    bool firstUpdate = true;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        if (PlayerManager.SP.hasLoadedInfo)
        {
            // Play runs only once; after that, toggling enableMusic only mutes, so the track does
            // not restart.
            if (PlayerManager.SP.enableMusic && firstUpdate)
            {
                audio.Play();
                firstUpdate = false;
            }
            audio.mute = !PlayerManager.SP.enableMusic;
        }
	}
}

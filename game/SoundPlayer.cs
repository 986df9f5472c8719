/*
 * Plays music on one looping source and effects on 16 sources created in Awake. Indices outside
 * the clip arrays are ignored.
 */
using UnityEngine;

public class SoundPlayer : Singleton<SoundPlayer>{
    private AudioSource BGMsource;
    public AudioClip[] BGM;
    public AudioClip[] SE;
    private AudioSource[] SEsources = new AudioSource[16];

    void Awake () {
        BGMsource = gameObject.AddComponent<AudioSource> ();
        BGMsource.loop = true;
        
        for (int i = 0, length = SEsources.Length; i < length; ++i) {
            SEsources [i] = gameObject.AddComponent<AudioSource> ();
        }
    }

    // Update is called once per frame
    void Update () {
    }

    public void PlayBGM (int index) {
        if (0 > index || BGM.Length <= index) {
            return;
        }

        // Asking for the clip already loaded does not restart it. StopBGM clears the clip, so the
        // same index can start again.
        if (BGMsource.clip == BGM [index]) {
            return;
        }
        
        BGMsource.Stop ();
        BGMsource.clip = BGM [index];
        BGMsource.Play ();
    }

    public void StopBGM () {
        BGMsource.Stop ();
        BGMsource.clip = null;
    }

    public void PlaySE (int index) {
        if (0 > index || SE.Length <= index) {
            return;
        }
        
        // Each effect takes the first idle source, and is dropped when all 16 are busy.
        foreach (AudioSource s in SEsources) {
            if (!s.isPlaying) {
                s.clip = SE [index];
                s.Play ();
                return;
            }
        }
    }
    
    public void StopSE () {
        foreach (AudioSource s in SEsources) {
            s.Stop ();
            s.clip = null;
        }
    }
    
    /// <summary>
    /// Only the music source's volume changes; the effect sources keep theirs.
    /// </summary>
    public void SetVolumeBGM (float value) {
        BGMsource.volume = value;
    }

}

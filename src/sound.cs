/*
 * Plays a Resources audio clip on a throwaway GameObject, which is destroyed at once if the clip
 * is missing and otherwise after the clip's length.
 */
using UnityEngine;

public class Sound : MonoBehaviour {

    public static void Play(string str)
    {
        GameObject o = new GameObject();
        o.AddComponent<AudioSource>();

        AudioClip clip = Resources.Load("audio/" + str) as AudioClip;
        o.audio.clip = clip;
        
        o.audio.Play();
        if (clip == null)
        {
            Destroy(o);
            return;
        }

        Destroy(o, o.audio.clip.length);
    }
}

/*
 * Plays a random rustle clip from the list on this object's AudioSource, stopping any clip already
 * playing so rustles never overlap there.
 */
using UnityEngine;
using System;

public class MenuSoundEffects : MonoBehaviour
{
    public AudioSource source;
    public AudioClip[] rustles;

    private System.Random rnd;

    void Awake () {
        rnd = new System.Random();
        source = GetComponent<AudioSource> ();
    }

    public void PlayRustle()
    {
        if (source.isPlaying)
        {
            source.Stop();
        }
        source.clip = rustles[rnd.Next(0, rustles.Length)];
        source.Play();
    }
}

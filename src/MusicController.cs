/*
 * Plays clips through a playlist of clip indices. It starts at a random entry once the loader
 * hides, or at once if no loader is visible, then steps forward and wraps to the start. After each
 * clip starts, PlayNext is passed to Reinvoke with the clip length plus one. Volume is baseVolume
 * times Options.MusicVolume. Update runs only during FadeOut, ramping the volume to zero over
 * fadeTime.
 */
using UnityEngine;
using System;

public class MusicController : MonoBehaviour
{
    public AudioClip[] musicClips;
    public AudioSource source;
    float baseVolume;

    public int[] playlist;
    int currentPlaylistTrack;

    float currentFadeTime;
    public float fadeTime = 2f;

    void Start ()
    {
	    if (Loader.IsVisible)
        {
            Loader.LoaderWillHide += LoaderWillHide;
        }
        else 
        {
            PlayRandom();
        }

        // Keeps Update off until FadeOut turns it on.
        enabled = false;
        // The volume set in the inspector is kept as the base, so later changes scale that base
        // and do not stack on each other.
        baseVolume = source.volume;
        source.volume = baseVolume * Options.MusicVolume;
        Options.MusicVolumeChangedEvent += VolumeChanged;
    }

    void OnDestroy()
    {
        Loader.LoaderWillHide -= LoaderWillHide;
        Options.MusicVolumeChangedEvent -= VolumeChanged;
    }

    void VolumeChanged()
    {
        source.volume = baseVolume * Options.MusicVolume;
    }

    void LoaderWillHide()
    {
        // Unsubscribes itself so this subscription starts playback once.
        Loader.LoaderWillHide -= LoaderWillHide;
        PlayRandom();
    }

    public void PlayRandom()
    {
        // The integer Range excludes its upper bound, so it yields a valid playlist index.
        currentPlaylistTrack = UnityEngine.Random.Range(0, playlist.Length);
        PlayCurrent();
    }

    void PlayCurrent()
    {
        source.clip = musicClips[playlist[currentPlaylistTrack]];
        source.Play();
        this.Reinvoke(PlayNext, source.clip.length + 1);
    }

    public void PlayNext()
    {
        currentPlaylistTrack++;
        if (currentPlaylistTrack >= playlist.Length) currentPlaylistTrack = 0;
        PlayCurrent();
    }

    public void FadeOut()
    {
        enabled = true;
        currentFadeTime = fadeTime;
    }

    void Update()
    {
        if (currentFadeTime < 0)
        {
            currentFadeTime = 0;
            enabled = false;
        }
        currentFadeTime -= Time.deltaTime;
        // For example, with fadeTime 2 and 0.5 s elapsed, the volume is 1.5/2, which is 75% of the
        // normal level. Once the remaining time drops below zero, Update disables itself on the
        // next frame.
        source.volume = (baseVolume * Options.MusicVolume) * (currentFadeTime/fadeTime);
    }
}

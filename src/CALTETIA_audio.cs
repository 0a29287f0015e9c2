/*
 * Plays the game's music through one AudioSource and registers itself as StateMgr.instance.sounds
 * in Awake. The intro plays its first clip once, then loops the second. Challenge and win music
 * fade the current clip out and the new one in through SwitchClip. The win music steps through
 * win_clips with timed Invoke calls, and each public entry point cancels pending invokes so an
 * older sequence cannot fire into a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CALTETIA_audio : MonoBehaviour
{
    public float default_vol = 1.0f;
    public AudioClip[] challenge_clips;
    public AudioClip[] win_clips;
    public AudioClip[] intro_clips;
    private int win_idx;
    private AudioSource source;
    void Awake()
    {
        StateMgr.instance.sounds=this;
        source=GetComponent<AudioSource>();
        source.volume=default_vol;
    }
    public void PlayIntro()
    {
        CancelInvoke();
        source.clip = intro_clips[0];
        source.Play();
        // Switches to the looping intro clip once the first clip's length has passed.
        Invoke("PlayLoopingIntro", source.clip.length);
    }
    public void PlayLoopingIntro()
    {
        source.clip = intro_clips[1];
        source.loop = true;
        source.Play();
    }
    public void PlayChallenge(int idx)
    {
        CancelInvoke();
        // idx must be a valid index into challenge_clips.
        StartCoroutine(SwitchClip(challenge_clips[idx]));
    }
    private IEnumerator SwitchClip(AudioClip clip, string follow = null)
    {
        yield return StartCoroutine(FadeOut());
        source.clip = clip;
        source.Play();
        // The follow-up, if any, is timed from the clip's start.
        if (follow != null) Invoke(follow, clip.length);
        // Fades in from the level FadeOut left behind: t steps 0, 0.15 and on up to 0.9, seven
        // steps 0.1 seconds apart, and the volume is then set to default_vol exactly.
        float curvol=source.volume;
        float t=0.0f;
        while(t<1.0f)
        {
            source.volume=Mathf.Lerp(curvol,default_vol,t);
            t+=0.15f;
            yield return new WaitForSeconds(0.1f);
        }
        source.volume=default_vol;
    }
    public void PlayWin()
    {
        CancelInvoke();
        win_idx = 0;
        StartCoroutine(SwitchClip(win_clips[0], "PlayNextWin"));
    }
    public void PlayNextWin()
    {
        // Each clip is set to loop, and the Invoke moves on after one play; the last clip keeps
        // looping because no further call is scheduled.
        if (win_idx < win_clips.Length - 1)
        {
            win_idx++;
            source.clip = win_clips[win_idx];
            source.Play();
            source.loop = true;
            Invoke("PlayNextWin", win_clips[win_idx].length);
        }
    }
    private void Fade()
    {
        StartCoroutine(FadeOut());
    }
    private IEnumerator FadeOut()
    {
        // Lowers the volume by 0.1 every 0.1 seconds until it is at most 0.1, about nine steps
        // from 1.0, then stops playback.
        while (source.volume > 0.1f)
        {
            source.volume -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        source.Stop();
    }
}

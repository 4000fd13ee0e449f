/*
 * Plays a list of tweens with per-entry start delays, either forward or mirrored in reverse so the
 * entry with the longest delay starts first. PlayForward and PlayReverse only set flags; the next
 * Update then starts one PlayTween coroutine for each enabled entry. The Immediate variants start
 * the coroutines or snap the tweens at once. Start records which entries have the smallest and
 * largest delay, and the indexed PlayForward and PlayReverse hang a finish callback on one of
 * them.
 */
using System;
using System.Collections;
using UnityEngine;

public class TweenDelayPlay : TweenPlayBase
{
    public TweenDelayPlay.TweenList[] delayPlayTweenList = new TweenDelayPlay.TweenList[0];

    /// <summary>
    /// Start leaves these at -1 when the list is empty.
    /// </summary>
    private int maxDelayIndex = -1;

    private float maxDelay;

    private int minDelayIndex = -1;

    private float minDelay = 99999f;

    private void Start()
    {
        for (int i = 0; i < this.delayPlayTweenList.Length; i++)
        {
            // A zero delay still sets maxDelayIndex on the first entry. Later ties keep the
            // earliest entry, for both max and min.
            if (this.delayPlayTweenList[i].delay > this.maxDelay || (this.maxDelayIndex < 0 && this.delayPlayTweenList[i].delay >= this.maxDelay))
            {
                this.maxDelay = this.delayPlayTweenList[i].delay;
                this.maxDelayIndex = i;
            }

            if (this.delayPlayTweenList[i].delay < this.minDelay)
            {
                this.minDelay = this.delayPlayTweenList[i].delay;
                this.minDelayIndex = i;
            }
        }
    }

    private void Update()
    {
        // The flag is cleared after starting the coroutines, so one request starts each enabled
        // entry once.
        if (this.goPlay)
        {
            for (int i = 0; i < this.delayPlayTweenList.Length; i++)
            {
                if (this.delayPlayTweenList[i].enable)
                {
                    base.StartCoroutine("PlayTween", i);
                }
            }

            this.goPlay = false;
        }
    }

    private IEnumerator PlayTween(int i)
    {
        bool playdir = true;
        float timeSpan = 0f;
        // Reverse waits mirror the forward ones: delays of 0, 0.2 and 0.5 become waits of 0.5, 0.3
        // and 0.
        if (this.reversePlay)
        {
            timeSpan = this.maxDelay - this.delayPlayTweenList[i].delay;
        }
        else
        {
            timeSpan = this.delayPlayTweenList[i].delay;
        }

        yield return new WaitForSeconds(timeSpan);

        playdir = true;
        // The entry's own playReverse flips the direction, and reverse play flips it again.
        if (this.delayPlayTweenList[i].playReverse)
        {
            playdir = false;
        }

        if (this.reversePlay)
        {
            playdir = !playdir;
        }

        // Checked again after the wait, so an entry disabled in the meantime does not start.
        if (this.delayPlayTweenList[i].enable)
        {
            this.delayPlayTweenList[i].tween.Play(playdir);
        }

        yield break;
    }

    /// <summary>
    /// Resets each tween and disables it, walking the list from last to first.
    /// </summary>
    public void ResetAndStopAllTween()
    {
        for (int i = this.delayPlayTweenList.Length - 1; i >= 0; i--)
        {
            this.delayPlayTweenList[i].tween.Reset();
            this.delayPlayTweenList[i].tween.SetEnable(false);
        }
    }

    /// <summary>
    /// Clears every finish callback so no earlier receiver is notified.
    /// </summary>
    public void ResetTweenFinish()
    {
        for (int i = 0; i < this.delayPlayTweenList.Length; i++)
        {
            this.delayPlayTweenList[i].tween.eventReceiver = null;
            this.delayPlayTweenList[i].tween.callWhenFinished = string.Empty;
        }
    }

    public void ResetTweenPlay()
    {
        for (int i = this.delayPlayTweenList.Length - 1; i >= 0; i--)
        {
            this.delayPlayTweenList[i].tween.Reset();
        }
    }

    /// <summary>
    /// Puts the finish callback on the min- or max-delay entry, or on index 0 for any other value.
    /// With reset, every tween is snapped to its start first.
    /// </summary>
    public void PlayForward(TweenDelayPlay.DelayIndex idx, GameObject obj, string finished = "TweenFinished", bool reset = true)
    {
        int index = 0;
        switch (idx)
        {
            case TweenDelayPlay.DelayIndex.Min:
                index = this.minDelayIndex;
                break;
            case TweenDelayPlay.DelayIndex.Max:
                index = this.maxDelayIndex;
                break;
        }

        this.delayPlayTweenList[index].tween.eventReceiver = obj;
        this.delayPlayTweenList[index].tween.callWhenFinished = finished;
        if (reset)
        {
            for (int i = 0; i < this.delayPlayTweenList.Length; i++)
            {
                this.delayPlayTweenList[i].tween.PlayImmediate(false);
            }
        }

        this.goPlay = true;
        this.reversePlay = false;
    }

    public void PlayReverse(TweenDelayPlay.DelayIndex idx, GameObject obj, string finished = "TweenFinished")
    {
        int index = 0;
        switch (idx)
        {
            case TweenDelayPlay.DelayIndex.Min:
                // The mapping is swapped because in reverse the max-delay entry waits 0 and the
                // min-delay entry waits longest.
                index = this.maxDelayIndex;
                break;
            case TweenDelayPlay.DelayIndex.Max:
                index = this.minDelayIndex;
                break;
        }

        this.delayPlayTweenList[index].tween.eventReceiver = obj;
        this.delayPlayTweenList[index].tween.callWhenFinished = finished;
        this.goPlay = true;
        this.reversePlay = true;
    }

    private void TweenFinished()
    {
        Debug.Log("Delay Play finished.");
    }

    /// <summary>
    /// Unlike the indexed overloads, this clears every finish callback before queueing.
    /// </summary>
    public override void PlayForward()
    {
        this.ResetTweenFinish();
        this.goPlay = true;
        this.reversePlay = false;
    }

    /// <summary>
    /// Snaps every tween to its start and starts the coroutines now instead of waiting for Update.
    /// Disabled entries still wait but do not play.
    /// </summary>
    public override void PlayForwardImmediate()
    {
        this.ResetTweenFinish();
        for (int i = 0; i < this.delayPlayTweenList.Length; i++)
        {
            this.delayPlayTweenList[i].tween.PlayImmediate(false);
        }

        this.reversePlay = false;
        for (int j = 0; j < this.delayPlayTweenList.Length; j++)
        {
            base.StartCoroutine("PlayTween", j);
        }
    }

    /// <summary>
    /// Snaps every tween to its start and then to its end, with no delays.
    /// </summary>
    public override void PlayForwardImmediate2()
    {
        this.ResetTweenFinish();
        for (int i = 0; i < this.delayPlayTweenList.Length; i++)
        {
            this.delayPlayTweenList[i].tween.PlayImmediate(false);
        }

        this.reversePlay = false;
        for (int j = 0; j < this.delayPlayTweenList.Length; j++)
        {
            this.delayPlayTweenList[j].tween.PlayImmediate(true);
        }
    }

    public override void PlayReverse()
    {
        this.ResetTweenFinish();
        this.goPlay = true;
        this.reversePlay = true;
    }

    /// <summary>
    /// Starts the reverse coroutines at once without snapping the tweens first.
    /// </summary>
    public override void PlayReverseImmediate()
    {
        this.ResetTweenFinish();
        this.reversePlay = true;
        for (int i = 0; i < this.delayPlayTweenList.Length; i++)
        {
            base.StartCoroutine("PlayTween", i);
        }
    }

    public enum DelayIndex
    {
        Min,

        Max
    }

    /// <summary>
    /// One entry: the tween, its start delay in seconds for WaitForSeconds, whether it runs
    /// backward, and whether it plays at all.
    /// </summary>
    [Serializable]
    public class TweenList
    {
        public UITweener tween;

        public float delay;

        public bool playReverse;

        public bool enable = true;
    }
}

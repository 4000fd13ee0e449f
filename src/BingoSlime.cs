/*
 * Plays the crane's animation clips from an Anim state. SetAnim stores the state and starts its
 * clip at once. Update restarts the clip whenever it has stopped while the state is WaitLoop, so
 * only that state loops.
 */
using UnityEngine;

public class BingoSlime : MonoBehaviour
{
    public GameObject _crane;
    
    Anim _anim;

    public enum Anim
    {
        WaitLoop,
        Wait,
        GoingDown,
        DownWait,
        GoingUp,
        UpWait,
        DunkLeft,
        DunkRight,
    }

    void Update()
    {
        if(_anim == Anim.WaitLoop && !IsPlaying())
        {
            _crane.animation.Play(GetAnimName(_anim));
        }
    }

    public void SetAnim(Anim anim)
    {
        _anim = anim;
        _crane.animation.Play(GetAnimName(_anim));
    }

    public bool IsPlaying()
    {
        return _crane.animation.isPlaying;
    }

    private string GetAnimName(Anim anim)
    {
        switch(anim)
        {
            case Anim.WaitLoop:
            // WaitLoop and Wait share one clip; only the check in Update makes WaitLoop repeat.
            case Anim.Wait: return "待ち";

            case Anim.GoingDown: return "下がり";
            case Anim.DownWait: return "下がり待ち";

            case Anim.GoingUp: return "上がり";
            case Anim.UpWait: return "上がり待ち";

            case Anim.DunkLeft: return "落とす01";
            case Anim.DunkRight: return "落とす02";
        }

        // Any value not listed above yields null.
        return null;
    }
}

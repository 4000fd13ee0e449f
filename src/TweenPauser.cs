/*
 * Pauses NGUI tweens in bulk and later restores them. The first time a tween is touched, its
 * enabled state is recorded, stored inverted, in _originalInfo. Later SetPause calls only toggle
 * the tween, so Revert returns it to the state it had before its first pause and then forgets it.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// まとめてTweenの制御を行うヘルパークラス
/// </summary>
public class TweenPauser
{
    /// <summary>
    /// The value is the inverse of tween.enabled at first touch, so it is true when the tween was
    /// disabled.
    /// </summary>
    protected Dictionary<UITweener, bool> _originalInfo;

    public TweenPauser()
    {
        _originalInfo = new Dictionary<UITweener, bool>();
    }

    /// <summary>
    /// Tweener有効化
    /// </summary>
    /// <param name="tween"></param>
    /// <param name="pause"></param>
    public void SetPause(UITweener tween, bool pause)
    {
        // Only the first call records, so pausing twice and then resuming does not overwrite the
        // original state.
        if (!_originalInfo.ContainsKey(tween))
        {
            _originalInfo.Add(tween, !tween.enabled);
        }

        tween.SetEnable(!pause);
    }

    public void SetPause(UITweener[] tweens, bool pause)
    {
        foreach (UITweener tween in tweens)
        {
            if (tween != null)
            {
                SetPause(tween, pause);
            }
        }
    }

    /// <summary>
    /// UITweenerをサーチしてポーズを設定する
    /// </summary>
    /// <param name="pause"></param>
    public void SetPauseAutoSearch(bool pause)
    {
        UITweener[] tweens = UnityEngine.Object.FindObjectsOfType(typeof(UITweener)) as UITweener[];
        SetPause(tweens, pause);
    }

    /// <summary>
    /// 指定したTween以外を変更する
    /// </summary>
    /// <param name="ignoreTweens"></param>
    /// <param name="pause"></param>
    public void SetPauseAutoSearchExclude(UITweener[] ignoreTweens, bool pause)
    {
        UITweener[] tweens = UnityEngine.Object.FindObjectsOfType(typeof(UITweener)) as UITweener[];

        foreach (UITweener tween in tweens)
        {
            // Copied to a local for use inside the lambda given to Array.Exists.
            UITweener localTween = tween;
            // 対象が除外リストにない場合
            if (!Array.Exists<UITweener>(ignoreTweens, (UITweener item) => { return item == localTween; }))
            {
                SetPause(tween, pause);
            }
        }
    }

    /// <summary>
    /// 変更したパラメータをもとに戻す
    /// </summary>
    /// <param name="tween"></param>
    public void Revert(UITweener tween)
    {
        if (_originalInfo.ContainsKey(tween))
        {
            // Inverting the stored value gives back the original enabled state.
            tween.SetEnable(!_originalInfo[tween]);

            _originalInfo.Remove(tween);
        }
    }

    /// <summary>
    /// 指定したTweenのみ元に戻す(AutoSearchで管理したものも元に戻すので注意)
    /// </summary>
    /// <param name="tween"></param>
    public void Revert(UITweener[] tweens)
    {
        foreach (UITweener t in tweens)
        {
            if (t != null)
            {
                Revert(t);
            }
        }
    }

    /// <summary>
    /// 変更したTweenを元に戻す
    /// </summary>
    public void Revert()
    {
        // Only tweens that this search returns and that have a recorded entry are restored;
        // entries for tweens the search does not return stay in _originalInfo.
        UITweener[] tweens = UnityEngine.Object.FindObjectsOfType(typeof(UITweener)) as UITweener[];

        Revert(tweens);
    }
}

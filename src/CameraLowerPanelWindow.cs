/*
 * Plays or reverses every tween under the camera lower panel together, either at once or animated.
 */
using UnityEngine;


[ExecuteInEditMode]
public class CameraLowerPanelWindow : GUIDelayWindow
{
    private UITweener[] _tweens;

    protected override void PostCreate()
    {
        // Tweens are collected once here, so StartAnimation and StopAnimation drive only those
        // found at creation.
        _tweens = windowInstance.GetComponentsInChildren<UITweener>();
        foreach (UITweener tween in _tweens)
        {
            var tweenPosition = tween as TweenPosition;
            if (tweenPosition != null)
            {
                // Position tweens are set not to block input while they play.
                tweenPosition.blockInputOnPlay = TweenPosition.BlockInputOnPlay.None;
            }
        }
    }

    /// <summary>
    /// アニメーションを開始する
    /// </summary>
    /// <param name="immediate">一瞬で終わるか</param>
    public void StartAnimation(bool immediate = false)
    {
        foreach (UITweener tween in _tweens)
        {
            if (immediate)
            {
                tween.PlayImmediate(isForward: true);
            }
            else
            {
                tween.Play(forward: true);
            }
        }
    }

    /// <summary>
    /// アニメーションを停止する
    /// </summary>
    /// <param name="immediate">一瞬で終わるか</param>
    public void StopAnimation(bool immediate = false)
    {
        foreach (UITweener tween in _tweens)
        {
            if (immediate)
            {
                // Backward play returns each tween toward its start state, the inverse of
                // StartAnimation.
                tween.PlayImmediate(isForward: false);
            }
            else
            {
                tween.Play(forward: false);
            }
        }
    }
}

/*
 * Starts the assigned AudioSource on Start; each frame past loopEndPoint it jumps back by the loop
 * length, so the overshoot carries into the loop.
 */
using UnityEngine;

/// <summary>
/// BGMプレイヤー
/// </summary>
[AddComponentMenu("touch/Sound/BgmPlayer")]
public class BgmPlayer : MonoBehaviour
{
    /// <summary>
    /// 再生BGMソース
    /// </summary>
    public AudioSource bgm;
    /// <summary>
    /// ループ開始ポイント
    /// </summary>
    public int loopStartPoint;
    /// <summary>
    /// ループ終了ポイント、0より大きい値ならばループする
    /// </summary>
    public int loopEndPoint;

    /// <summary>
    /// 開始時
    /// </summary>
    private void Start()
    {
        bgm.Play();
    }

    /// <summary>
    /// 毎フレーム
    /// </summary>
    private void Update()
    {
        if (loopEndPoint > 0 && bgm.timeSamples >= loopEndPoint)
        {
            // With start 1000 and end 5000, a frame at sample 5030 moves to 1030, keeping the
            // 30-sample overshoot.
            bgm.timeSamples -= loopEndPoint - loopStartPoint;
        }
    }
}

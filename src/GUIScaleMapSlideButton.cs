/*
 * Drags a slider button horizontally and keeps it inside the limits worked out in Start from the
 * bar's and the button's widths. The map code reads its local X as the slide value and resets it
 * to the position saved in Awake.
 */
using UnityEngine;


/// <summary>
/// スモールマップのスライダーボタン全般に使用するスクリプト
/// </summary>
public class GUIScaleMapSlideButton : MonoBehaviour
{
    public GUIScaleMapSlideBar slideBar;

    private float mSlideLeft;
    private float mSlideRight;
    private Vector3 slideButtonPosDefault;

    public void Awake()
    {
        mSlideLeft = 0.0f;
        mSlideRight = 0.0f;       
        
        //最初のスライドボタンの位置を保存
        slideButtonPosDefault = base.gameObject.transform.localPosition;
    }

    public void Start()
    {
        // slideBar must be assigned in the Inspector, because the limits are derived from its
        // scale.
        Debug.AssertMsg(slideBar != null, "slideBar not exist!");

        //スライドバーのサイズ取得
        float bScale = slideBar.gameObject.transform.localScale.x;
        //スライドボタンのサイズ取得
        float sScale = base.gameObject.transform.localScale.x;

        // The button can travel half the leftover width each way; a bar of 400 and a button of 40
        // give limits of ±180.
        mSlideRight =  (bScale - sScale) * 0.5f;
        mSlideLeft = -(mSlideRight);
    }

    public void Update()
    {

    }

    private void OnDestroy()
    {
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            slideBar = null;
        }
    }

    public void OnDrag(Vector2 delta)
    {
        // The drag delta is applied with its sign inverted, then clamped to the limits; before
        // Start runs, both limits are 0.
        base.gameObject.transform.Translate(-delta.x, 0, 0);
        Vector3 slidePos = base.gameObject.transform.localPosition;

        //スライドバーを超えた場合、戻る処理
        if (slidePos.x > mSlideRight)
        {
            slidePos.x = mSlideRight;
        }
        else if (slidePos.x < mSlideLeft)
        {
            slidePos.x = mSlideLeft;
        }

        base.gameObject.transform.localPosition = slidePos;
    }

    /// <summary>
    /// スライドボタンの値をフィールドに渡す
    /// </summary>
    /// <returns></returns>
    public float GetSlideButtonPos()
    {
        // This is the raw local X that SlideMap reads, within the range mSlideLeft to mSlideRight.
        return base.gameObject.transform.localPosition.x;
    }
    
    /// <summary>
    /// InitSlideButtonPos
    /// </summary>
    /// <returns></returns>
    public void InitSlideButtonPos()
    {
        // Restores the position saved in Awake, not the center of the bar.
        base.gameObject.transform.localPosition = slideButtonPosDefault;
        
    }


}

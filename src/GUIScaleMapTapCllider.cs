/*
 * Lets a double tap act on the map-top btn_PlusMinus sibling found in Awake.
 */
using UnityEngine;


//マップ 小画面で、ダブルタップでもボタンを押せる様にするクラス
//ダブルタップがあるゲームは、タップを検知するのに隙間時間が発生するので、（2回目のタップ検知が）遅い.pngのでタップ処理では実装になるかもしれませんね
public class GUIScaleMapTapCllider : MonoBehaviour
{
    private GameObject mPlusMinus;

    private void Awake()
    {
        GameObject map_top = base.gameObject.transform.parent.gameObject;
        mPlusMinus = map_top.transform.FindChild("btn_PlusMinus").gameObject;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            mPlusMinus = null;
        }
    }

    private void OnDoubleClick()
    {
        // Only fires while the button is active, sending a release then a click; a missing
        // receiver is not an error.
        if (mPlusMinus.activeInHierarchy)
        {
            mPlusMinus.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            mPlusMinus.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }
    }
}

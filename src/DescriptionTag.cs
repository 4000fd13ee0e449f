/*
 * A TagBase subclass that holds inspector-assigned arrays of labels, tweeners, transforms,
 * objects, button invokers and tween players, each starting empty.
 */
using UnityEngine;

public class DescriptionTag : TagBase
{
    // テキストリスト
    public UILabel[] textList = new UILabel[0];

    public UITweener[] tweenList = new UITweener[0];

    public Transform[] positionList = new Transform[0];

    public GameObject[] otherGameObjectList = new GameObject[0];

    public UIButtonInvoke[] setInvokeList = new UIButtonInvoke[0];

    public TweenPlayBase[] tweenSpecialPlayList = new TweenPlayBase[0];


}

/*
 * Serializable group of Inspector references making up one selectable button.
 */
using UnityEngine;

[System.Serializable]
public class OneSelectButton
{
	public GameObject		button;
	public UISprite			frame;
	public UILabel			text;
	public UIButtonInvoke	invoke;	//当たり判定有効無効化に使用。
}

// Button that shows one of two images: the pressed image while it is toggled on, the normal one otherwise.
using UnityEngine;

public class UIToggleImageButton : MonoBehaviour
{
	public UISprite	target;
	public string	normalSprite;
	public string	pressedSprite;


	// press の見た目にする（playSe：切り替えの音を鳴らす）
	public void SetTogglePress(bool press, bool playSe)
	{
		if (target != null)
		{
			target.spriteName = press ? pressedSprite : normalSprite;
		}
		if (playSe)
		{
			SystemSeCall.Play(SystemSeCall.SystemSeId.SY_OK);
		}
	}
}

/*
 * Battle version of the character tab status window: it turns off auto-update, pins each of the
 * four status prefabs to its tab name object after each frame's movement, and takes label and
 * sprite from the battle abnormal-status lookup.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BattleCharacterTabPlayerStatusWindow : CharacterTabPlayerStatusWindow
{
	protected override void PostCreate()
	{
		base.PostCreate();
		AutoUpdate = false;
	}

	private void LateUpdate()
	{
		LinkPos();
	}

	private void LinkPos()
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject nameObject = tabWindow.GetNameObject(i);
			if (!(nameObject == null))
			{
				GameObject gameObject = windowPrefabTag.prefabChildList[i].gameObject;
				UISprite sprite = GetSprite(i);
				Vector3 position = gameObject.transform.position;
				// Offsets by half the sprite's x scale, e.g. a name at x=2 with scale 0.4 gives
				// x=2.2.
				position.x = nameObject.transform.position.x + sprite.transform.localScale.x * 0.5f;
				position.y = nameObject.transform.position.y;
				gameObject.transform.position = position;
			}
		}
	}

	protected override bool GetDispStatusInfo(int charId, ref string labelText, ref string spriteName)
	{
		return AbnormalStatusUtility.GetDisplayBattleInfo(charId, ref labelText, ref spriteName);
	}
}

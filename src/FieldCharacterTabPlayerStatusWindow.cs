/*
 * Field version of the party status window, taking each member's bad-status text and sprite from
 * AbnormalStatusUtility.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FieldCharacterTabPlayerStatusWindow : CharacterTabPlayerStatusWindow
{
	protected override bool GetDispStatusInfo(int charId, ref string labelText, ref string spriteName)
	{
		return AbnormalStatusUtility.GetDisplayFieldInfo(charId, ref labelText, ref spriteName);
	}
}

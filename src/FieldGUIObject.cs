// Parts of the field GUI; a parts bit is 1 << (int)PartsKind.
public class FieldGUIObject
{
	public enum PartsKind
	{
		Pad,
		MenuBtn,
		MapBtn,
		AutoBtn,
		MirrorBtn,
		UpperCamera,
		LowerCamera,
		Balloon,
		NaviWindow,
		MessageWindow,
		KillerPantherBtn,
		ShinchoBtn,
		LandingBtn,
		HelpBtn,
		EyeBtn,
		FlickTabWindow,
		OnePersonViewPoint,
		BackBtn,
		NaviAreaCircle,
		NPCTalkBtn,
	}
}

// Button bits of the game pad (CGamePad.Down) for the shoulder buttons.
public static class eKeyDef
{
	public const int LB	= 0x0400;
	public const int RB	= 0x0800;
}

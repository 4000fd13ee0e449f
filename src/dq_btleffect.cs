// Battle effects: the sword trail effect started when a member's attack motion passes its mark.
public static class dq_btleffect
{
	// The sword effect running for each party member (its frames, width and length).
	public class SWORD_EFFECT
	{
		public mgCFrame		end_frame;
		public mgCFrame		hilt_frame;
		public int			width;
		public int			len;
	}

	public static SWORD_EFFECT[] sword_effect = new SWORD_EFFECT[4];

	public static void StartSwordEffect(int chr, mgCFrame end_frame, mgCFrame hilt_frame, int width, int len)
	{
		SWORD_EFFECT eff = new SWORD_EFFECT();
		eff.end_frame = end_frame;
		eff.hilt_frame = hilt_frame;
		eff.width = width;
		eff.len = len;
		sword_effect[chr] = eff;
	}
}

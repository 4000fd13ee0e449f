// Token: 0x02000509 RID: 1289
public static class xobject
{
	// Token: 0x04003BE4 RID: 15332
	public const uint CLIP_DRAW_OFF = 2147483648u;

	// Token: 0x04003BE5 RID: 15333
	public const uint TIME_DRAW_OFF = 1073741824u;

	// Token: 0x0600364F RID: 13903 RVA: 0x00160AFC File Offset: 0x0015ECFC
	public static void GetFadeSpeedRate(FADE_SP_TYPE type, out float on_step, out float off_step)
	{
		float[] onRate = new float[]
		{
			0.1f,
			0.2f,
			0.05f
		};
		float[] offRate = new float[]
		{
			0.1f,
			0.2f,
			0.05f
		};
		if ((int)type < 0 || (int)type >= onRate.Length)
		{
			on_step = (off_step = 1f);
		}
		else
		{
			on_step = onRate[(int)type];
			off_step = offRate[(int)type];
		}
	}
}

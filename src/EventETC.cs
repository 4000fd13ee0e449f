using UnityEngine;

// Token: 0x02000477 RID: 1143
public class EventETC
{
	// Token: 0x060031CE RID: 12750 RVA: 0x0014A47E File Offset: 0x0014867E
	public EventETC()
	{
	}

	// Token: 0x060031CF RID: 12751 RVA: 0x0014A4AC File Offset: 0x001486AC
	public static float ParabolicInitialVectorY(float h0, float h1, float gravity, float time)
	{
		float diff = (h1 - h0) * 2f;
		float fall = gravity * time * time;
		return (diff - fall) / (time * 2f);
	}

	// Token: 0x060031D0 RID: 12752 RVA: 0x0014A4D4 File Offset: 0x001486D4
	public static void CalcPosParabolicJump(out Vector3 rp, Vector3 p0, Vector3 p1, float gravity, float total, float now)
	{
		float y = p0[1];
		float vy = EventETC.ParabolicInitialVectorY(p0[1], p1[1], gravity, total + 1f);
		for (int i = 0; i < (int)now; i++)
		{
			vy += gravity;
			y += vy;
		}
		rp = new Vector3();
		rp[0] = (p1[0] - p0[0]) * now / total + p0[0];
		rp[1] = y;
		rp[2] = (p1[2] - p0[2]) * now / total + p0[2];
	}
}

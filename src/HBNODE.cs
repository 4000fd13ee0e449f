using UnityEngine;

// Token: 0x02000493 RID: 1171
public class HBNODE : CppClass
{
	// Token: 0x0600326D RID: 12909 RVA: 0x0014998F File Offset: 0x00147B8F
	public HBNODE()
	{
		this.m_velo = Vector3.zero;
		this.m_mass = 5f;
		this.m_mass2 = 0f;
		this.m_rest = 0.84f;
	}

	// Token: 0x0600326E RID: 12910 RVA: 0x001499BF File Offset: 0x00147BBF
	public void SetPosition(float x, float y, float z)
	{
		this.m_pos.Set(x, y, z);
	}

	// Token: 0x0600326F RID: 12911 RVA: 0x001499CF File Offset: 0x00147BCF
	public void SetPosition(Vector3 pos)
	{
		this.m_pos = pos;
	}

	// Token: 0x06003270 RID: 12912 RVA: 0x001499D8 File Offset: 0x00147BD8
	public void GetPosition(out Vector3 pos)
	{
		pos = this.m_pos;
	}

	// Token: 0x06003271 RID: 12913 RVA: 0x001499E6 File Offset: 0x00147BE6
	public Vector3 GetPosition()
	{
		return this.m_pos;
	}

	// Token: 0x06003272 RID: 12914 RVA: 0x001499EE File Offset: 0x00147BEE
	public void SetVelocity(Vector3 v)
	{
		this.m_velo = v;
	}

	// Token: 0x06003273 RID: 12915 RVA: 0x001499F7 File Offset: 0x00147BF7
	public void GetVelocity(out Vector3 v)
	{
		v = this.m_velo;
	}

	// Token: 0x06003274 RID: 12916 RVA: 0x00149A05 File Offset: 0x00147C05
	public Vector3 GetVelocity()
	{
		return this.m_velo;
	}

	// Token: 0x06003275 RID: 12917 RVA: 0x00149A0D File Offset: 0x00147C0D
	public void SetFix(bool value)
	{
		this.m_fix = value;
	}

	// Token: 0x06003276 RID: 12918 RVA: 0x00149A16 File Offset: 0x00147C16
	public bool GetFix()
	{
		return this.m_fix;
	}

	// Token: 0x06003277 RID: 12919 RVA: 0x00149A1E File Offset: 0x00147C1E
	public void SetMass(float m)
	{
		this.m_mass = m;
	}

	// Token: 0x06003278 RID: 12920 RVA: 0x00149A27 File Offset: 0x00147C27
	public float GetMass()
	{
		return this.m_mass;
	}

	// Token: 0x06003279 RID: 12921 RVA: 0x00149A2F File Offset: 0x00147C2F
	public void SetMass2(float m)
	{
		this.m_mass2 = m;
	}

	// Token: 0x0600327A RID: 12922 RVA: 0x00149A38 File Offset: 0x00147C38
	public float GetMass2()
	{
		return this.m_mass2;
	}

	// Token: 0x0600327B RID: 12923 RVA: 0x00149A40 File Offset: 0x00147C40
	public void InitForce()
	{
		if (!this.m_fix)
		{
			this.m_force = new Vector3(0f, (this.m_mass + this.m_mass2) * -12.4f, 0f);
		}
		else
		{
			this.m_force = Vector3.zero;
		}
	}

	// Token: 0x0600327C RID: 12924 RVA: 0x00149A92 File Offset: 0x00147C92
	public void AddForce(Vector3 f)
	{
		this.m_force += f;
	}

	// Token: 0x0600327D RID: 12925 RVA: 0x00149AA6 File Offset: 0x00147CA6
	public void AddVelocity(Vector3 v)
	{
		this.m_velo += v;
	}

	// Token: 0x0600327E RID: 12926 RVA: 0x00149ABC File Offset: 0x00147CBC
	public void Update()
	{
		if (this.m_fix)
		{
			return;
		}
		Vector3 accel = this.m_force * (1f / this.m_mass);
		accel *= 0.051020406f;
		this.m_velo += accel;
		this.m_velo *= this.m_rest;
		this.m_pos.y = this.m_pos.y + this.m_velo.y;
	}

	// Token: 0x0600327F RID: 12927 RVA: 0x00149B3D File Offset: 0x00147D3D
	public void SetRest(float r)
	{
		this.m_rest = r;
	}

	// Token: 0x06003280 RID: 12928 RVA: 0x00149B46 File Offset: 0x00147D46
	public float GetRest()
	{
		return this.m_rest;
	}

	// Token: 0x04001950 RID: 6480
	private float m_mass;

	// Token: 0x04001951 RID: 6481
	private float m_mass2;

	// Token: 0x04001952 RID: 6482
	private Vector3 m_pos;

	// Token: 0x04001953 RID: 6483
	private Vector3 m_velo;

	// Token: 0x04001954 RID: 6484
	private Vector3 m_force;

	// Token: 0x04001955 RID: 6485
	private bool m_fix;

	// Token: 0x04001956 RID: 6486
	private float m_rest;
}

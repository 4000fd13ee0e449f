using UnityEngine;

// Token: 0x02000494 RID: 1172
public class HBROPE : CppClass
{
	// Token: 0x06003283 RID: 12931 RVA: 0x00149B4E File Offset: 0x00147D4E
	public HBROPE()
	{
		this.m_length = 1f;
		this.m_k = 0.98f;
	}

	// Token: 0x06003284 RID: 12932 RVA: 0x00149B6C File Offset: 0x00147D6C
	public void Connect(HBNODE b0, HBNODE b1)
	{
		this.m_node[0] = b0;
		this.m_node[1] = b1;
		this.m_length = 1f;
		this.m_k = 0.98f;
	}

	// Token: 0x06003285 RID: 12933 RVA: 0x00149B98 File Offset: 0x00147D98
	public HBNODE GetNode(int i)
	{
		return this.m_node[i];
	}

	// Token: 0x06003286 RID: 12934 RVA: 0x00149BA2 File Offset: 0x00147DA2
	public void SetSpring(float k)
	{
		this.m_k = k;
	}

	// Token: 0x06003287 RID: 12935 RVA: 0x00149BAB File Offset: 0x00147DAB
	public float GetSpring()
	{
		return this.m_k;
	}

	// Token: 0x06003288 RID: 12936 RVA: 0x00149BB4 File Offset: 0x00147DB4
	public void Update()
	{
		Vector3 position = this.m_node[0].GetPosition();
		Vector3 position2 = this.m_node[1].GetPosition();
		float dist = Vector3.Distance(position, position2);
		float stretch = dist - this.m_length;
		float force = this.m_k * stretch;
		if (!this.m_node[0].GetFix())
		{
			Vector3 dir0 = (position2 - position).normalized;
			if (!this.m_node[1].GetFix())
			{
				dir0 *= force / 2f;
			}
			else
			{
				dir0 *= force;
			}
			this.m_node[0].AddForce(dir0);
		}
		if (!this.m_node[1].GetFix())
		{
			Vector3 dir1 = (position - position2).normalized;
			if (!this.m_node[0].GetFix())
			{
				dir1 *= force / 2f;
			}
			else
			{
				dir1 *= force;
			}
			this.m_node[1].AddForce(dir1);
		}
	}

	// Token: 0x06003289 RID: 12937 RVA: 0x00149C9A File Offset: 0x00147E9A
	public float GetLength()
	{
		return this.m_length;
	}

	// Token: 0x0600328A RID: 12938 RVA: 0x00149CA2 File Offset: 0x00147EA2
	public void SetLength(float l)
	{
		this.m_length = l;
	}

	// Token: 0x04001957 RID: 6487
	private HBNODE[] m_node = new HBNODE[2];

	// Token: 0x04001958 RID: 6488
	private float m_length;

	// Token: 0x04001959 RID: 6489
	private float m_k;
}

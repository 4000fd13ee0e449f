using UnityEngine;

// A barrel, box or pot the hero carries and throws: its position, state and the watering-can use.
public class CTaru : CppClass
{
	public enum BRL
	{
		BRL_NONE,
		BRL_BROKEN,
	}

	BRL		m_status;
	Vector3	m_pos;
	bool	m_joro;		// じょうろとして使っている

	public BRL GetStatus()
	{
		return m_status;
	}

	public void GetPosition(out Vector3 pos)
	{
		pos = m_pos;
	}

	// 壊す（当たったポリゴン、壊れるまでの時間）
	public void Broken(CCPoly[] poly, int time)
	{
		m_status = BRL.BRL_BROKEN;
	}

	public void JoroOff()
	{
		m_joro = false;
	}
}

// The scene camera that moves: it eases its position and reference point toward their targets,
// follows a point with an offset, and turns round the reference point with the player's input.
using UnityEngine;

public class CCameraControl : CCamera
{
	// the player's camera input (camctrl.unityControl)
	public class Control
	{
		public bool		rot_back;		// 正面に戻す
		public float	roth;			// 水平回転
		public float	rotv;			// 垂直回転
	}

	public CameraID		CameraId = CameraID.None;

	protected bool			m_control;
	protected bool			m_userStop;
	protected Vector3		m_nextPos;
	protected Vector3		m_nextRef;
	protected Vector3		m_oldRef;
	protected Vector3		m_offsetOfs;
	protected bool			m_follow;
	protected Vector3		m_followPos;
	protected float			m_followHeight;
	protected float			m_hOfs;				// 水平方向の追加回転量
	protected CameraParam	m_param = new CameraParam();

	public override void SetPos(Vector3 pos)
	{
		m_pos = m_nextPos = pos;
	}

	public override void SetRef(Vector3 pos)
	{
		m_ref = m_nextRef = pos;
	}

	public void ControlOn()					{ m_control = true; }
	public void SetUserStop(bool stop)		{ m_userStop = stop; }
	public Vector3 GetNextRef()				{ return m_nextRef; }
	public void SetNextRef(Vector3 pos)		{ m_nextRef = pos; }
	public void SetOldRef(Vector3 pos)		{ m_oldRef = pos; }
	public Vector3 GetOffsetOfs()			{ return m_offsetOfs; }
	public void SetOffsetOfs(Vector3 ofs)	{ m_offsetOfs = ofs; }
	public CameraParam GetParam()			{ return m_param; }
	public bool IsRotBackFlag()				{ return camctrl.unityControl.rot_back; }

	public Vector3 GetDir()
	{
		return (m_ref - m_pos).normalized;
	}

	// the targets become where the camera is, without offset or stop
	public void InitStatus()
	{
		m_nextPos = m_pos;
		m_nextRef = m_ref;
		m_offsetOfs = Vector3.zero;
		m_userStop = false;
		m_follow = false;
		m_hOfs = 0f;
	}

	// back to the default parameters
	public void RetDefParam()
	{
		m_param = new CameraParam();
	}

	// the reference point follows pos, height above it
	public void SetFollow(Vector3 pos, float height)
	{
		m_follow = true;
		m_followPos = pos;
		m_followHeight = height;
	}

	// goes to the targets at once
	public void MoveNextPos()
	{
		m_pos = m_nextPos;
		m_ref = m_nextRef;
	}

	// takes 1/rate of the offset away; below min it is gone
	public void StepOffsetOfs(float rate, float min)
	{
		m_offsetOfs -= m_offsetOfs / rate;
		if (m_offsetOfs.magnitude < min) {
			m_offsetOfs = Vector3.zero;
		}
	}

	// one frame: the player's turn, then rate of the way to the targets (rate <= 0 or >= 1: all the way)
	public void Step(float rate)
	{
		if (m_follow) {
			Vector3 next_ref = m_followPos + new Vector3(0f, m_followHeight, 0f) + m_offsetOfs;
			m_nextPos += next_ref - m_nextRef;		// the arm from the reference point is kept
			m_nextRef = next_ref;
		}
		if (m_control && !m_userStop && CameraId == CameraID.MAIN) {
			Control ctl = camctrl.unityControl;
			if (ctl.roth != 0f) {
				m_hOfs += ctl.roth;
				Vector3 arm = Quaternion.Euler(0f, ctl.roth * Mathf.Rad2Deg, 0f) * (m_nextPos - m_nextRef);
				m_nextPos = m_nextRef + arm;
			}
			if (ctl.rotv != 0f) {
				m_nextPos.y += ctl.rotv * (m_nextPos - m_nextRef).magnitude;
			}
			if (ctl.rot_back) {
				Vector3 arm = Quaternion.Euler(0f, -m_hOfs * Mathf.Rad2Deg, 0f) * (m_nextPos - m_nextRef);
				m_nextPos = m_nextRef + arm;
				m_hOfs = 0f;
				ctl.rot_back = false;
			}
			ctl.roth = ctl.rotv = 0f;
		}
		if (rate <= 0f || rate >= 1f) {
			MoveNextPos();
		} else {
			m_pos = Vector3.Lerp(m_pos, m_nextPos, rate);
			m_ref = Vector3.Lerp(m_ref, m_nextRef, rate);
		}
	}

	public void SaveSuspendData(ref CSuspendData.CameraInfo inf)
	{
		inf.posX = m_pos.x;
		inf.posY = m_pos.y;
		inf.posZ = m_pos.z;
		inf.refX = m_ref.x;
		inf.refY = m_ref.y;
		inf.refZ = m_ref.z;
		inf.hOfs = m_hOfs;
	}
}

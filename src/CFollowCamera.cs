// Camera that follows a target; it keeps the angle it was set to.
public class CFollowCamera : CCameraControl
{
	protected float	m_set_angle;

	public float GetSetAngle()
	{
		return m_set_angle;
	}
}

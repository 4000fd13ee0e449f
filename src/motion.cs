// Drives models and cameras with their motions.
public static class motion
{
	// poses the model at frame of key
	public static void DriveMotion(CMotionObject obj, MOTION_KEY key, float frame)
	{
		CCharacter chara = obj as CCharacter;
		if (key == null || chara == null || chara.unityCharacter == null) {
			return;
		}
		chara.unityCharacter.SetNowMotionFrame(frame);
	}

	// while blending, the model takes the motion it changes to once it weighs more
	public static void DriveMotion(CMotionObject obj, MOTION_KEY key, float frame, MOTION_KEY next_key, float next_frame, float alpha)
	{
		if (alpha < 0.5f) {
			DriveMotion(obj, key, frame);
		} else {
			DriveMotion(obj, next_key, next_frame);
		}
	}

	public static void DriveCameraMotion(int camera_id, mgCCamera camera, MOTION_KEY key, float frame)
	{
	}
}

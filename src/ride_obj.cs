// Ride objects: whether the player rides one, its motion, and its removal.
public static class ride_obj
{
	static bool		ride_mode	= false;	// 乗っているか
	static bool		ride_event	= false;	// イベント中の乗り物
	static string	ride_motion	= null;		// 乗り物のモーション

	public static bool IsRideMode()
	{
		return ride_mode;
	}

	public static void SetRideMode(dqCScene scene, bool sw)
	{
		ride_mode = sw;
	}

	public static void DeleteRideObj(dqCScene scene)
	{
		ride_mode	= false;
		ride_event	= false;
		ride_motion	= null;
	}

	// イベント用の乗り物を外す
	public static void RideObjEventOff(dqCScene scene, int mode)
	{
		ride_event = false;
	}

	public static void SetRideObjectMotion(dqCScene scene, string motion)
	{
		ride_motion = motion;
	}
}

// The visual command and target that a SetVisAction_* routine writes, and how the target was hit.
public struct ActionParam
{
	// Whether the target is hit by the action itself or by a counter.
	public enum AP_TARGET_TYPE
	{
		NORMAL,
		COUNTER,
	}

	public VIS_COMMAND_OBJ			pVisObj;
	public BTL_ACTION_TARGETINFO	pVisTarget;
	public AP_TARGET_TYPE			CurrentTargetType;
	public bool						IsMahokantaReflect;

	public ActionParam( VIS_COMMAND_OBJ vis_obj, BTL_ACTION_TARGETINFO vis_target )
	{
		pVisObj				= vis_obj;
		pVisTarget			= vis_target;
		CurrentTargetType	= AP_TARGET_TYPE.NORMAL;
		IsMahokantaReflect	= false;
	}
}

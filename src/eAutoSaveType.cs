// Kind of auto-save that SaveCommonProcess.StartSave writes.
public enum eAutoSaveType
{
	None,
	MapJumpFromShip,
}

// Save data slots.
public enum eSaveCommonProcess
{
	Slot01,
	Slot02,
	Slot03,
	SuspendSlot,
	AutoSlot,
	ClearDataBackupSlot,
}

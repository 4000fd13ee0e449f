// Status of the staff roll flow (StaffRollUI).
public enum StaffRollStatus
{
	Idling,
	Init,
	Begin,
	WaitPlayStart,
	PlayStart,
	StartFade,
	PlayFade,
	StartScroll,
	PlayScroll,
	End,
}

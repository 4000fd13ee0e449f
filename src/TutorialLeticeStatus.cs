// States of the Letice tutorial screen.
public enum TutorialLeticeStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	End,
}

// States of the TeamOrganization flow.
public enum TeamOrganizationStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	Finish,
	Exit,
}

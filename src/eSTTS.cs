// Return types passed to BringInBack when a menu comes back from an event: a system event or a menu event.
public static class eSTTS
{
	public const int eSTTS_SYSEVENT = 2;
	public const int eSTTS_MENUEVENT = 3;
}

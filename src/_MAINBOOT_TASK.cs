// The main boot tasks of CEvBoot, in the order they are checked.
public enum _MAINBOOT_TASK
{
	_MAINBOOT_CHECK_START,
	_MAINBOOT_CTRL,
}

// The main boot tasks of CEvBoot (a task type, 1 up), in the order they are checked.
public enum _MAINBOOT_TASK
{
	_MAINBOOT_CHECK_START = 1,
	_MAINBOOT_CTRL,
}

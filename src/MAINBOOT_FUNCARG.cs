// What a boot task's function is given: the scene it boots in.
public struct MAINBOOT_FUNCARG
{
	public dqCScene scene;
}

// Back-button check for when no window has registered with PhysicalButtonManager: the quit dialog may open while no UI input lock is held.
public class AnywhereInput : System.IDisposable
{
	public bool CanOpenQuitDialog()
	{
		return UICamera.GetLockCount() == 0;
	}

	public void Dispose()
	{
	}
}

// Marks a window that takes the device's physical buttons (pushed on the PhysicalButtonManager's stack).
public interface IControlPhysicalButton
{
}

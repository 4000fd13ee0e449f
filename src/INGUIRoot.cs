// Root object of a GUI scene (title, field, battle, casino), kept by App.
public interface INGUIRoot
{
	bool IsAlready();
	void Destroy();
}

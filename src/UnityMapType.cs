// Which slot a loaded Unity map takes.
public enum UnityMapType
{
	None,
	Main,
	Sub,
	Battle,
}

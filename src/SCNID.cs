// Kinds of scene objects.
public enum SCNID
{
	MAP,
	CHARA,
	CAMERA,
}

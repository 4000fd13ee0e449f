// Screen modes of the mesh library's init.
public enum SCR
{
	SCR_512_448,
}

// Frame rate of the draw manager.
public enum eFRAMERATE
{
	FRMRATE_60,
	FRMRATE_30,
}

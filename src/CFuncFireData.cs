// Fire data of a function point: its raster effect on and the sound it plays (-1: none).
public class CFuncFireData : CFuncData
{
	public bool	raster_on;
	public int	se_no;
}

// Sound data of a function point: the sound it plays (-1: none).
public class CFuncSoundData : CFuncData
{
	public int	se_no;
}

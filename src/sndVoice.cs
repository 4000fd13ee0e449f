// One voice of a sequence track: the program and key it plays, its play id, and whether it is sounding.
public class sndVoice
{
	public int	prog;
	public int	key;
	public int	id;
	public bool	on;
}

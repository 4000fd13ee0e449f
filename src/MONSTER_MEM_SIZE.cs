// Memory size of a monster's battle data, sorted by monster id.
public class MONSTER_MEM_SIZE
{
	public int	id;
}

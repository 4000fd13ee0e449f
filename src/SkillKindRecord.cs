// Points of one skill line (skillIndex: which line of the member) while they are allotted: at the start, when last decided, now, and whether the line is full.
public class SkillKindRecord
{
	public int skillIndex;
	public int originalPoint;
	public int beforePoint;
	public int afterPoint;
	public bool isMax;
}

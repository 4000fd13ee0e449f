// Skill points of one member while they are allotted: the points left to allot and each skill line's record.
public class SkillRecord
{
	public int beforeSkillPoint;
	public int afterSkillPoint;
	public SkillKindRecord[] records;
}

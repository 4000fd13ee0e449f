// Battle groups as the monster AI numbers them; GROUP_0 is the party's.
public enum BTL_GROUP
{
	GROUP_0,
}

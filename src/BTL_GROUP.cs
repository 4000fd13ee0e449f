// Battle groups as the monster AI names them; GROUP_0 is the party's.
public static class BTL_GROUP
{
	public const GROUP_ID GROUP_0 = GROUP_ID.HEROES;
}

// Control of the mole ride (topo): whether its view is the subjective (first-person) one.
public static class topo_ctrl
{
	static bool m_subjective;

	public static bool IsTopoSubjective()
	{
		return m_subjective;
	}
}

// Save bit numbers of the battle.
public static class save_def
{
	const int SVBIT_FLG_SUPERHIGHTENSION_ONCE_TOP = 1000;	// one bit per party member

	// Bit set once a chara has shown the super high tension visual.
	public static int SVBIT_FLG_SUPERHIGHTENSION_ONCE(int scene_id)
	{
		return SVBIT_FLG_SUPERHIGHTENSION_ONCE_TOP + scene_id;
	}
}

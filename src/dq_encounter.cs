// Encounter checks of the field.
public static class dq_encounter
{
	// false when the sea current takes the place of the monster encounter: while the ship sails
	public static bool CheckKairyuEncount()
	{
		return !ship_ctrl2.IsShipCtrl_2();
	}
}

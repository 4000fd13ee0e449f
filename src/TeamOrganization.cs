// Strategy flow of the team organisation (see MenuKeyWaitFlow): no screen of its own stands in the menu (mos_team's
// functions are empty), so it stands on the menu's flow stack and, once the menu engine is back on the top key, steps
// back to the strategy top, whose BringInBack brings in again the window that PressTeamOrganization took out.
public class TeamOrganization : MenuKeyWaitFlow<TeamOrganization, TeamOrganizationStatus>
{
	protected override bool StepsBack { get { return true; } }
}

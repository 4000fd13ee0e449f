// Strategy flow of the team organisation (see MenuKeyWaitFlow).
public class TeamOrganization : MenuKeyWaitFlow<TeamOrganization, TeamOrganizationStatus>
{
}

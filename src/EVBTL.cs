// Kind of event battle.
public enum EVBTL
{
	EVBTL_EVENT,
	EVBTL_BTLLOAD_ENEMY,
	EVBTL_BTLLOAD_MYTEAM,
}

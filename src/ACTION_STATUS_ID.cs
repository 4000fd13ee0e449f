// Status ids that index a chara's stat_chg_by table (who caused each status).
public enum ACTION_STATUS_ID
{
	KONRAN,
	SLEEP,
	ASTRON,
	MOSUYASU,
	MAHOKANTA,
	DOKUDOKU,
	MAHAPALSY,
	SUSPENSION,
}

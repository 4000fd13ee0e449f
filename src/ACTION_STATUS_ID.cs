// Status ids (bit numbers of the status flag) that index a chara's stat_chg_by table (who caused each status).
public enum ACTION_STATUS_ID
{
	KONRAN = 18,
	SLEEP = 4,
	ASTRON = 2,
	MOSUYASU = 17,
	MAHOKANTA = 16,
	DOKUDOKU = 1,
	MAHAPALSY = 3,
	SUSPENSION = 19,
}

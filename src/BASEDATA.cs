// Which base data set dq_main.LoadBaseDataFile2 loads.
public enum BASEDATA
{
	TITLE,
}

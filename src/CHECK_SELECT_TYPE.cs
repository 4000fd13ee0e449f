// リストのパネルが行を選ぶタイミング：押した時か離した時か
// When a list panel picks the touched row: on press or on release.
public enum CHECK_SELECT_TYPE
{
	PRESSED,
	RELEASED,
}

// What the title screen hands back to dq_title: start a new game, continue, or quit.
public enum eTitleUIReturnCord
{
	END,
	LOAD,
	QUIT,
	CREATE = END,	// 新規作成はENDと同じ扱い（dq_titleがCREATEモードへ）
}

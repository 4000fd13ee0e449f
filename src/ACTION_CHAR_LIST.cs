// One character in the monster AI's turn lists: linked in action order (prev/next by priority)
// and in side/group order (prevQueue/nextQueue by priorityQueue), with the target-filter marks.
public class ACTION_CHAR_LIST : CppClass
{
	public ACTION_CHAR_LIST prev;
	public ACTION_CHAR_LIST next;
	public ACTION_CHAR_LIST prevQueue;
	public ACTION_CHAR_LIST nextQueue;
	public BTL_CHARA_INFO pCharInfo;
	public ushort priority;			// 行動順
	public ushort priorityQueue;	// group << 8 | group list id
	public bool alive;				// リストにつながっている
	public bool killRequest;		// 外す予定
	public bool firstPriority;		// 先に行動する
	public bool mark;				// 対象候補
	public bool mark_prev;			// 直前のフィルタ前の mark

	public void ZeroClear()
	{
		prev = null;
		next = null;
		prevQueue = null;
		nextQueue = null;
		pCharInfo = null;
		priority = 0;
		priorityQueue = 0;
		alive = false;
		killRequest = false;
		firstPriority = false;
		mark = false;
		mark_prev = false;
	}
}

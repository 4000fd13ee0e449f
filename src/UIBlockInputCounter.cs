// Counts the OnBlockInput(true/false) messages a control receives; input is blocked while any block is open.
public struct UIBlockInputCounter
{
	private int mCount;

	public bool IsBlock { get { return mCount > 0; } }

	public void Block(bool block)
	{
		if (block) {
			++mCount;
		} else if (mCount > 0) {
			--mCount;
		}
	}
}

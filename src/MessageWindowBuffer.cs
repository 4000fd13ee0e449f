// The messages waiting for a message window, first in first out.
using System.Collections.Generic;

public class MessageWindowBuffer
{
	private Queue<string> mMessages = new Queue<string>();

	public void AddMessage(string msg)
	{
		mMessages.Enqueue(msg);
	}

	public string RemoveMessage()
	{
		return mMessages.Dequeue();
	}

	public int GetMessageNum()
	{
		return mMessages.Count;
	}

	public void Clear()
	{
		mMessages.Clear();
	}
}

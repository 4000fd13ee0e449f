// Pool of objects: Pop takes a free one, Push gives it back, Get and GetNum walk all of them, Reset makes them all anew and free.
public class mgCObjectStack<T> : CppClass where T : new()
{
	private T[] objs;		// 全オブジェクト
	private T[] stack;		// 空きオブジェクトのスタック
	private int sp;

	public void Create(int num, mgCStack mstack)
	{
		objs = new T[num];
		stack = new T[num];
		Reset();
	}

	public T Pop()
	{
		return stack[--sp];
	}

	public void Push(T obj)
	{
		stack[sp++] = obj;
	}

	public T Get(int i)
	{
		return objs[i];
	}

	public int GetNum()
	{
		return objs.Length;
	}

	public void Reset()
	{
		for (int i = 0; i < objs.Length; i++) {
			stack[i] = objs[objs.Length - 1 - i] = new T();
		}
		sp = objs.Length;
	}
}

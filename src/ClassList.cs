// A list of class objects; with fill set it starts with count new objects, as a C array of structs would.
using System.Collections.Generic;

public class ClassList<T> : List<T> where T : new()
{
	public ClassList(int count, bool fill) : base(count)
	{
		if (fill) {
			for (int i = 0; i < count; i++) {
				Add(new T());
			}
		}
	}
}

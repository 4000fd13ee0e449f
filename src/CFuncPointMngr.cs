using System.Collections.Generic;

// The function points of a map or parts. Empty (FP_TYPE.NOT) entries are the reserve;
// GetStart(type) ... Get() ... GetEnd() walks the points of one kind.
public class CFuncPointMngr : CppClass
{
	public List<CFuncPoint>	table = new List<CFuncPoint>();
	FP_TYPE		get_type;
	int			get_idx = -1;

	public void GetStart(FP_TYPE type)
	{
		get_type = type;
		get_idx = 0;
	}
	public CFuncPoint Get()
	{
		if (get_idx < 0)
			return null;
		while (get_idx < table.Count) {
			CFuncPoint fp = table[get_idx++];
			if (fp.type == get_type)
				return fp;
		}
		return null;
	}
	public void GetEnd()
	{
		get_idx = -1;
	}

	// 予備の空きポイントを使う
	public CFuncPoint AddFromReserve(FP_TYPE type)
	{
		for (int i = 0; i < table.Count; i++) {
			if (table[i].IsEmpty()) {
				table[i].Initialize();
				table[i].type = type;
				return table[i];
			}
		}
		return null;
	}

	public CFuncPoint Search(string name)
	{
		for (int i = 0; i < table.Count; i++) {
			if (!table[i].IsEmpty() && table[i].name == name)
				return table[i];
		}
		return null;
	}
}

/// <summary>
/// Packs one recipe's state into a byte: bit 0 is complete, bit 1 is obtained, and bits 2 to 7 form
/// the material field. For example, data 0x0D gives complete true, get false and material 3.
/// </summary>
[System.Serializable]
public class RENKIN_RECIPE_INFO
{
	public RENKIN_RECIPE_INFO()
	{
	}

	public bool complete_bit
	{
		get
		{
			return (data & 0x1) != 0;
		}
		set
		{
			if (value)
			{
				data = (byte)(data | 0x1);
			}
			else
			{
				data = (byte)(data & -2);
			}
		}
	}

	public bool get_bit
	{
		get
		{
			return (data >> 1 & 0x1) != 0;
		}
		set
		{
			if (value)
			{
				data = (byte)(data | 0x2);
			}
			else
			{
				data = (byte)(data & -3);
			}
		}
	}

	public byte material
	{
		get
		{
			byte mate = (byte)(data >> 2);
			return mate;
		}
	}

	public int CheckInfoState(int index)
	{
		if (index < 0 || 2 < index)
		{
			return 0;
		}
		int mate = material;
		// Shift binds tighter than &, so this tests bit index+1 of material; with material 3,
		// index 0 gives 2, which is nonzero, and index 1 gives 0.
		return mate & 2 << index;
	}

	public void Initialize()
	{
		data = 0;
	}

	public void CopyTo(RENKIN_RECIPE_INFO other)
	{
		other.data = data;
	}

	public byte data;
}

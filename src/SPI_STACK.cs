/// <summary>
/// Argument stack handed to script tag callbacks: Push appends strings into the fixed 128-slot
/// array made by Init, and Count gives how many were pushed. pos selects the current entry, which s
/// returns and type classifies as INT, then FLOAT in invariant culture, else STRING. Because this
/// is a struct, the ++, --, + and - operators move pos on a copy.
/// </summary>
public struct SPI_STACK
{
	private string[] datas;

	private int num;

	private int pos;

	public SPI type
	{
		get
		{
			int intValue;
			if (int.TryParse(s, out intValue))
			{
				return SPI.INT;
			}
			float floatValue;
			if (float.TryParse(s, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out floatValue))
			{
				return SPI.FLOAT;
			}
			return SPI.STRING;
		}
	}

	public string s
	{
		get { return datas[pos]; }
	}

	public int Count
	{
		get { return num; }
	}

	public int Pos
	{
		get { return pos; }
	}

	public void Init()
	{
		datas = new string[128];
		Clear();
	}

	public void Clear()
	{
		num = 0;
	}

	public void Push(string v)
	{
		datas[num] = v;
		num++;
	}

	public static SPI_STACK operator ++(SPI_STACK spi)
	{
		spi.pos++;
		return spi;
	}

	public static SPI_STACK operator --(SPI_STACK spi)
	{
		spi.pos--;
		return spi;
	}

	public static SPI_STACK operator +(SPI_STACK spi, int n)
	{
		spi.pos += n;
		return spi;
	}

	public static SPI_STACK operator -(SPI_STACK spi, int n)
	{
		spi.pos -= n;
		return spi;
	}
}

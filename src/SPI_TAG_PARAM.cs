/// <summary>
/// Pairs a tag name with a callback; each constructor sets the other delegate kind to null.
/// </summary>
public struct SPI_TAG_PARAM
{
	public string tag;

	public SPI_FUNC func;

	public SPI_FUNC2 func2;

	public SPI_TAG_PARAM(string t, SPI_FUNC f)
	{
		tag = t;
		func = f;
		func2 = null;
	}

	public SPI_TAG_PARAM(string t, SPI_FUNC2 f2)
	{
		tag = t;
		func = null;
		func2 = f2;
	}
}

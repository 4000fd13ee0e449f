// Tag handler of the script parameter reader that also gets the caller's parameter.
public delegate int SPI_FUNC2(SPI_STACK st, int n, spiFuncParam param);

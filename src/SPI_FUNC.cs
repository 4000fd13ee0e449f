// Tag handler of the script parameter reader: reads the tag's values from the stack.
public delegate int SPI_FUNC(SPI_STACK st, int n);

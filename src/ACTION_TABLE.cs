/// <summary>
/// Fills three fixed-size tables from a byte stream in this set order: 16×4 bytes, 2×7 floats, 8
/// bytes into dummy1, 4×7 bytes, then 4 bytes into dummy2, so reads must match the data layout
/// exactly.
/// </summary>
public class ACTION_TABLE : CppClass {
	public byte[,] aSpellEffective = new byte
		[16, 4];
	public float[,] aTamePower = new float[2, 7]; // まものをなつけるとっくん
	private byte[] dummy1 = new byte[8];
	public byte[][] aSpellDefence = new byte[4][]{new byte[7], new byte[7], new byte[7], new byte[7]};
	private byte[] dummy2 = new byte[4];

	public void Load( ref BytePtr rawData ) {
		for ( int i = 0; i < 16; i++ ) {
			for ( int j = 0; j < 4; j++ ) aSpellEffective[i, j] = rawData.GetByte();
		}
		for ( int i = 0; i < 2; i++ ) {
			for ( int j = 0; j < 7; j++ ) aTamePower[i, j] = rawData.GetFloat();
		}
		rawData.GetByteArray( dummy1 );
		for ( int i = 0; i < 4; i++ ) {
			for ( int j = 0; j < 7; j++ ) aSpellDefence[i][j] = rawData.GetByte();
		}
		rawData.GetByteArray( dummy2 );
	}
}

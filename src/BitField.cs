/// <summary>
/// Supplies a C-style array-plus-offset handle and helpers for packed bit fields inside a ulong.
/// Ptr&lt;T&gt; converts to true only when its array is set, so Null and Init both give a false
/// handle. BitField's getter and setter build a mask of bitNum ones shifted left by shiftPos and
/// apply it, so bits outside the field stay untouched.
/// </summary>
public struct Ptr<T> {
	public T[] array;
	public int pos;
	
	public Ptr( T[] a) {
		array=a;
		pos=0;
	}
	public Ptr( T[] a, int p ) {
		array=a;
		pos=p;
	}
	
	public static readonly Ptr<T> Null=new Ptr<T>();
	
	public void Init() {
		array=null;
		pos=0;	
	}
	public bool isNull {
		get {
			return( array==null );	
		}
	}
	
	public static implicit operator bool ( Ptr<T> x ) {
		
		return( (x.array!=null) );
	}
};

public class BitField : CppClass {
	
	
	/// <summary>
	/// Example: bitNum 3 and shift 4: the loop leaves 0b1110, the right shift gives 0b111, and the
	/// final shift gives 0x70. bitNum 0 gives 0.
	/// </summary>
	private static ulong CreateMask(int bitNum, int shift)
	{
		ulong mask = 0;
		for(int j=0; j<bitNum; j++) {
			mask |= 0x1;
			mask <<= 1;
		}
		mask >>= 1;
		mask <<= shift;
		
		return mask;
	}
	protected static int GetBitValue(ulong param, int shiftPos, int bitNum)
	{
		ulong mask = CreateMask(bitNum, shiftPos);
		ulong point = (param & mask) >> shiftPos;
		
		return (int)point;
	}
	protected static ulong SetBitValue(ulong param, int shiftPos, int bitNum, int point)
	{
		
		ulong mask = CreateMask(bitNum, shiftPos);
		// The mask trims point to the field width, so its extra high bits are dropped. Example:
		// param 0xFF, shift 4, 3 bits, point 2: mask 0x70, shiftpoint 0x20, result 0x8F | 0x20 =
		// 0xAF.
		ulong shiftpoint = ((ulong)point << shiftPos) & mask;
		
		param = (param & ~mask) | shiftpoint;
		
		return param;
		
	}
}

/// <summary>
/// Groups the IOP service calls, none of which does any work: InitIopService, ExitIopService,
/// FreeIopHeap and TransToIOP return 0, AllocIopHeap returns BytePtr.Null, and Start and End do
/// nothing.
/// </summary>
public static class snd_utl {

	// IOP Service対応。今はダミー。

	public static int InitIopService() {
		return 0;
	}
	public static int ExitIopService() {
		return 0;
	}
	public static BytePtr AllocIopHeap(uint size) {
		return BytePtr.Null;
	}
	public static int FreeIopHeap(BytePtr adr) {
		return 0;
	}
	public static int TransToIOP(BytePtr buff, uint sendAddr, uint size) {
		return 0;
	}
	public static void StartIopService() {}
	public static void EndIopService() {}
}

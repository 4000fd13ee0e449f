/*
 * Groups the file-stream layer: one shared FileStreamMan, a stream handle, a fixed-capacity
 * generic queue, and ring-buffer and stream-pointer classes. StreamHandle and StaticQueue are the
 * types here that keep state through their methods. The init, exit and step entry points,
 * FileStreamMan, the ring buffers and StreamPointer return 0, null, false or BytePtr.Null and have
 * no other effect, so callers get no buffering from them.
 */
using System;
using System.IO;

public static class file_strm {

	/// <summary>
	/// Created once when the class is first used; GetFileStreamMan hands this same instance to
	/// every caller, so all callers share one manager.
	/// </summary>
	private static FileStreamMan file_stream_man = new FileStreamMan();

	// システム設定＆初期化系関数

	// デフォルトCpkサーバの設定
	public static int InitFileStream(int main_priority) {
		// main_priority is not read; the call returns 0.
		return 0;
	}
	public static int ExitFileStream() {
		return 0;
	}

	// パケットの流し込み、破綻チェックディスクエラー検出など
	public static void iFileStreamStep() {
	}

	// FileStreamManを返す
	public static FileStreamMan GetFileStreamMan() {
		return file_stream_man;
	}

	// 原作とは違うが、構造体のままでクラスのメンバ関数を表現できないため
	public class StreamHandle {
		/// <summary>
		/// Only the copy constructor touches this field, copying it from the source handle.
		/// </summary>
		private StreamHandle val;

		private	ushort	Index;
		private	ushort 	CtrlNo;

		/// <summary>
		/// Leaves CtrlNo at 0, so a default-constructed handle reports IsNull as true.
		/// </summary>
		public StreamHandle() {
			Index = 0;
			CtrlNo = 0;
		}
		/// <summary>
		/// Copies all three fields, so the copy is null exactly when the source is.
		/// </summary>
		public StreamHandle(StreamHandle h) {
			val = h.val;
			Index = h.Index;
			CtrlNo = h.CtrlNo;
		}
		private StreamHandle(ushort idx, ushort ctrl) {
			Index = idx;
			CtrlNo = ctrl;
		}

		/// <summary>
		/// Only the control number decides nullness; Index is ignored, so a handle with Index 5 and
		/// CtrlNo 0 still counts as null.
		/// </summary>
		public bool IsNull() {
			return CtrlNo == 0;
		}
	}

	// template <typename T> のエミュレート
	public class StaticQueue<T> {
		/// <summary>
		/// Needed because m_out == m_in holds both when the queue is empty and when it is full;
		/// this flag tells the two apart.
		/// </summary>
		bool		m_empty;
		int			m_out;
		int			m_in;
		T[]			m_data;
		int			SIZE;
		/// <summary>
		/// Capacity is exactly size elements. Indices wrap modulo SIZE, so size must be at least 1.
		/// </summary>
		public StaticQueue(int size) {
			this.SIZE = size;
			this.m_data = new T[size];
			this.Reset();
		}
		/// <summary>
		/// Leaves m_data null and SIZE 0, so this queue needs storage set before Push or Pop.
		/// </summary>
		public StaticQueue() {
			this.Reset();
		}
		public void Reset() {
			m_empty = true;
			m_out = 0;
			m_in = 0;
		}
		public bool Push(T d) {
			// Full means not empty and the indices have met. With SIZE 3, pushing a, b and c moves
			// m_in 0→1→2→0 while m_out stays 0, so a fourth Push returns false and leaves the data
			// unchanged.
			if( !m_empty && (m_out == m_in) ) {
				return false;
			}
			m_data[m_in] = d;
			m_in = (m_in+1) % SIZE;
			m_empty = false;
			return true;
		}
		/// <summary>
		/// Removes the front element in FIFO order and returns false, leaving d unchanged, when
		/// nothing is queued.
		/// </summary>
		public bool Pop(ref T d) {
			if( m_empty && (m_out == m_in) ) {
				return false;
			}
			
			d = m_data[m_out];
			m_out = (m_out+1) % SIZE;
			// When the read index catches up with the write index, the last element has been
			// taken, so the flag is set to keep a later Push from seeing the queue as full.
			if(m_out == m_in) {
				m_empty = true;
			}
			return true;
		}
		/// <summary>
		/// Reads the front element like Pop but leaves m_out where it is, so the same element is
		/// read again next time.
		/// </summary>
		public bool Get(ref T d) {
			if(isEmpty()) { return(false); }
			d = m_data[m_out];
			return(true);
		}
		public bool isEmpty() {
			return (m_empty && (m_out == m_in));
		}
	}

	public class FileStreamMan {

		// メソッド

		public FileStreamMan() {}

		// ファイルストリーム作成
		public StreamHandle CreateStream(BytePtr buff, uint size) {
			return null;
		}

		// ファイルストリーム破棄
		public void DeleteStream(StreamHandle hdl) {
		}
		// ファイルストリームへのポインタ取得
		public StreamPointer GetStream(StreamHandle hdl) {
			return null;
		}
	}

	public class CRingBufferFile : file_strm.CRingBuffer {
		// パブリックメンバ
		public bool		m_blLoop;		// ループ指定時のtrue
		public uint		m_LoopSeek;		// ループ本流位置
		public uint		m_LoopSkip;		// ループリターン時にスキップするバイト数
	
		/// <summary>
		/// Passes a unit size of 1 to the base constructor.
		/// </summary>
		public CRingBufferFile() : base(1) {}
		public override void CreateBuffer(BytePtr buff, uint size) {}
		public void LoopOn(uint loop_seek) {
		}
		public void LoopOff() {
		}
		public bool isLoop() {
			return (false);
		}
		public bool LoopReturn() {

			return(false);
		}
		public int LoadData(int file_hdl, float need_size_ratio = 0f) {
			return 0;
		}
		public void SeekData(int file_hdl, int pos) {
		}
	}
	public class CRingBuffer {
		
		// パブリックメンバ
		public uint			m_UnitSize;	// 単位データサイズ

		// プロテクテッドメンバ
		protected BytePtr	m_pBuffer;		// バッファへのポインタ
		protected uint		m_BufferSize; 	// バッファサイズ
		protected CCriticalSection m_LockObj;	// 通信中の排他制御を行うクリティカルセクション	
		protected uint		m_InPos;		// In位置データサイズ
		protected uint		m_OutPos;		// Out位置データサイズ
		protected bool		m_blEmptyData;	// 空データフラグ
		protected bool		m_blEndData;		// データ終了位置到達
		protected bool		m_blEndLoad;		// データロード打ち切り位置到達
		protected uint		m_TotalPushData;	// リングバッファに流し込んだデータ総量
		protected uint		m_TotalPopData;	// リングバッファから取り出したデータ総量
		protected uint		m_TotalData;		// 読み込み総データ量

		public CRingBuffer(int unit_size = 1) {
		}
		public virtual void CreateBuffer(BytePtr buff, uint size) {
		}

		// リングバッファ破棄
		public void DeleteBuffer() {
		}

		// PopDataで空き領域取り出し
		public uint GetFreeArea(ref uint free_size, ref uint buff_size) {
			return 0;
		}

		// PushDataでデータ領域取り出し
		public uint GetDataArea(ref uint data_size, ref uint buff_size) {
			return 0;
		}

		// 指定した領域のアドレスとそのサイズを取得する
		public int GetMemArea(uint[] area_adr, uint[] area_size, uint pos, uint size, uint buff_size) {
			return 0;
		}

		// オフセットからアドレスを取得する
		public BytePtr GetAddress(uint ptr) {
			return BytePtr.Null;
		}

		// リングバッファから送信する総データサイズを設定
		public void SetTotalDataSize(uint size) {
		}

		// リングバッファが一杯か？
		public bool isFull() { 
			return false;
		}

		// ビュッファのデータをすべて取得したか
		public bool isGetAllData() {
			return false;
		}
		
		// バッファに書き込んだデータ総量を返す
		public int GetNowTotalSize() {
			return 0;
		}
		
		// リングバッファにすべてのデータをロードしたか
		public bool isLoadAllData() {
			return(false);
		}

		// データ送り
		public uint PushData(uint add) {
			return 0;
		}

		// データ取り出し
		public uint PopData(uint add) {
			return 0;
		}

		// ロード打ち切り
		public void EndLoad() {
		}
		// ロード打ち切られているか？
		public bool isEndLoad() {
			return (false);
		}

		// データ取得。
		// データの後端までデータが行き着いた場合は、戻り値は、取得できたバイト数になる。
		public int GetData(BytePtr block, int data_size) {
			return 0;
		}
		// データの状態をリセットし、初めからデータの取得を行う。
		public void ResetData() {
		}

		// 設定してあるデータ数の範囲内からデータ位置seek_posから取得しなおす。
		public void RestartData(int seek_pos) {
		}

		// プロテクテッドメンバ
	
		// リングバッファの空き状態の取得
		protected uint usGetFreeSize() {
			return 0;
		}
		// リングバッファに入っているデータ数の取得
		protected uint usGetDataSize() {
			return 0;
		}
		protected uint usGetRawFreeSize() {
			return 0;
		}
		protected uint usGetRawDataSize() {
			return 0;
		}
	}

	public class StreamPointer : CppClass {
	
		public StreamPointer() {
		}
		public void Open() {
		}
		public void Close() {
		}
		public void GetData(BytePtr data) {
		}
		public uint GetDataSize() {
			return 0;
		}
	}

	public class FileStream {
		public FileStream() {
		}
	}						
}

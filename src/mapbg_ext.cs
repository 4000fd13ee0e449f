/*
 * Static helpers for field map images and map file loading. InitIMGStackBase must run first: it
 * sets the size of the per-map info table and the range of texture blocks that InitIMGStack,
 * GetFieldIMGBlockTexNo and DeleteBlockHeapImage read. InitIMGStack reserves the image heap from a
 * stack and resets every info entry. GetFieldIMGBlockTexNo finds a free run of blocks not claimed
 * by any registered entry. The load helpers fill map load info, load files in the background or
 * directly, and reserve stack space for a loaded pak.
 */
using UnityEngine;

public static class mapbg_ext {

	#region 各マップ固有情報管理
	const int	FLD_BLOCKIMG_NUM		= 12;
	const int	FLD_BLOCKIMG_HEAPSIZE	= (1024*80);		//80K
	const int	FLD_BLOCKIMG_TEXNUM		= 32;
	const int	FLD_BLOCKIMG_TEXBLOCKNUM	= 16;
	
	public class FLD_MAPIMG_USEINFO_STR : CppClass {
		public const int	NAME_LEN	= 32;
		public string			name = default(string);
		public BytePtr			info_adr = default(BytePtr);
		object[]				tex_adr = new object[FLD_BLOCKIMG_TEXNUM];
		int[]					tex_size = new int[FLD_BLOCKIMG_TEXNUM];
		public sbyte[]		map_id		= new sbyte[26];
		/// <summary>
		/// Index 0 is the first texture block used and index 1 is the number of blocks, as
		/// GetFieldIMGBlockTexNo reads them.
		/// </summary>
		public short[]	texbNum = new short[2];		//使用テクスチャブロック

		public mgCStack			stack = new mgCStack();
		
		public FLD_MAPIMG_USEINFO_STR(){ Init(); }
		
		/// <summary>
		/// Clearing name marks the entry as unregistered, so GetFieldIMGBlockTexNo ignores its
		/// blocks.
		/// </summary>
		public void Init() {
			info_adr = BytePtr.Null;
			stack.SetBuffer(null, 0);
			Conversion.memset(map_id, -1);
			name = string.Empty;
			texbNum[0] = texbNum[1] = 0;
			for (int i=0; i<FLD_BLOCKIMG_TEXNUM; i++) {
				tex_adr[i] = null;
				tex_size[i] = 0;
			}
		}
	};
	
	/// <summary>
	/// Describes one run of free texture blocks: its starting block and its length.
	/// </summary>
	class TEXB_INFO_F : CppClass {
		public short		texb;				//ブロックナンバー
		public short		num;				//ブロックに存在する空のイメージ数
	};
	
	static FLD_MAPIMG_USEINFO_STR[]	FldMapUseImgInfo;
	static short	FldMapUseInfoNum;
	static short	IMGMapUseTexTop;		//管理に使用するテクスチャのトップ
	static short	IMGMapUseTexNum;		//管理に使用するテクスチャの数
	
	static mgCStack	IMGMapStackAll		= new mgCStack();
	static BytePtr	IMGMapAdr;
	static int		IMGMapSize;
	/* テクスチャブロック初期化 */
	public static void InitIMGStackBase(mgCStack stack, int manage_num, int texb, int tnum) {
		// With a null stack the table is dropped and the count set to 0, while the texture block
		// range keeps its previous values.
		if (stack != null) {
			FldMapUseImgInfo = mg_memory.NEW_TABLE<FLD_MAPIMG_USEINFO_STR> (null, manage_num);
			FldMapUseInfoNum = (short)manage_num;
			IMGMapUseTexTop  = (short)texb;
			IMGMapUseTexNum  = (short)tnum;
		} else {
			FldMapUseImgInfo = null;
			FldMapUseInfoNum = 0;
		}
	}
	
	//一時的にロードした辺りのブロックをクリアする
	public static void DeleteBlockHeapImage() {
		mgCTextureManager texture = mglib.mgGetTextureManager();
		// Deletes every block in the managed range, whether or not an entry uses it.
		for (int i=0; i<IMGMapUseTexNum; i++) {
			texture.DeleteBlock(IMGMapUseTexTop+i);
		}
	}
	
	public static void InitIMGStack(mgCStack stack, int alloc_size)
	{
		//スタック領域確保
		IMGMapAdr = BytePtr.Null;
		IMGMapSize = 0;
		// Without a stack the managed heap is set empty, with a null address and size 0.
		if (stack) {
			IMGMapAdr = stack.Alloc(alloc_size);
			IMGMapSize = alloc_size;
		}
		
		//スタック管理設定
		IMGMapStackAll.SetHeapMem(IMGMapAdr, IMGMapSize);
		
		//登録情報初期化
		for (int i=0; i<FldMapUseInfoNum; i++) {
			FLD_MAPIMG_USEINFO_STR info = FldMapUseImgInfo[i];
			info.Init();
		}
	}
	
	/// <summary>
	/// Orders runs by length, shortest first.
	/// </summary>
	static int cmpChkTexFree(TEXB_INFO_F ha, TEXB_INFO_F hb) {
		if (ha.num > hb.num) {
			return 1;
		} else if (ha.num < hb.num) {
			return -1;
		}
		
		return 0;
	}
	
	//フィールド用イメージブロック検索
	public static int GetFieldIMGBlockTexNo(int use_num) {
		// Marks blocks used by registered entries, groups consecutive free blocks in the managed
		// range into runs, sorts the runs shortest first, and returns the start of the first run
		// with at least use_num blocks. Example: range 10 to 17 with 12 and 13 used gives runs
		// (10, 2) and (14, 4); use_num 3 returns 14, and use_num 5 returns 0. Block numbers must
		// stay below 128 and there can be at most 64 runs.
		sbyte[] texb_use = new sbyte[128];
		//ロード済みイメージ確認
		for (int map_no=0; map_no<FldMapUseInfoNum; map_no++) {
			FLD_MAPIMG_USEINFO_STR info = FldMapUseImgInfo [map_no];
			if (string.IsNullOrEmpty(info.name) || info.name[0] == 0) {	//スタック登録なし
				continue;
			}
			
			int t_top = info.texbNum[0];
			for (int tex_cnt=0; tex_cnt<info.texbNum[1]; tex_cnt++) {
				texb_use[t_top+tex_cnt] = 1;
			}
		}
		
		//空き検索
		int chk_num = 0;
		TEXB_INFO_F[] tptr = mg_memory.NEW_TABLE<TEXB_INFO_F>(null, 64);
		for (int ft=0; ft<64; ft++) {
			tptr[ft].texb = -1;
		}
		TEXB_INFO_F ip = null;
		for (int i=IMGMapUseTexTop; i<IMGMapUseTexTop+IMGMapUseTexNum; i++) {
			if (texb_use[i] != 0) {
				// A used block ends the current run, so the next free block starts a new one.
				ip = null;
				continue;
			}
			
			if (!ip) {
				ip = tptr[chk_num++];
				ip.texb = (short)i;
				ip.num = 0;
			}
			ip.num++;
		}
		Conversion.qsort(tptr, chk_num, cmpChkTexFree);
		for (int i=0; i<chk_num; i++) {
			if (use_num <= tptr[i].num) {
	    			return tptr[i].texb;
			}
		}
		
		// Returned when no run is long enough.
		return 0;
	}
	#endregion
	
	
	#region load_map.csの内部実装に絡んでいるもろもろ
	/// <summary>
	/// A null block name returns false and leaves info unchanged; otherwise map_id is reset to -1,
	/// a place_parts_num of 0 or less becomes 10, and the path fields are filled.
	/// </summary>
	public static bool GetFieldBlockLoadMapInfo(ref SCN_LOADMAP_INFO2 info, string rootpath, string block_name) {
		if (block_name == null) {
			return false;
		}
		
		info.map_id = -1;
		
		if (info.place_parts_num <= 0) {
			info.place_parts_num = 10;
		}
		
		//パスを作る
		info.file_info.path = rootpath;
		info.file_info.load_flag = true;
		info.file_info.load_pak = true;
		info.file_info.fname = block_name;
		info.map_name = block_name;
		return true;
	}
	
	//指定ファイルの読み込み
	public static bool LoadFileField(string path, FileBytePtr adr, out int size, bool loadbg) {
		// loadbg chooses the background loader; otherwise the direct loader is used, and either
		// loader's failure returns false.
		if (loadbg) {
			if (!file.LoadFileBG(path, ref adr, out size)) {
				return false;
			}
		} else {
			if (!file.LoadFile2(path, ref adr, out size)) {
				return false;
			}
		}
		return true;
	}
	
	public static void get_easy_ctrlchara_position(dqCScene scene, out Vector3 gp) {
		// Gives the zero vector when there is no scene or no controlled character.
		if (!scene) {
			gp = new Vector3(0.0f, 0.0f, 0.0f);;
		} else {
			CCharacter2 chara0 = scene.GetControlChara();
			if (chara0) {
				gp = chara0.GetPosition();
			} else {
				gp = new Vector3(0.0f, 0.0f, 0.0f);
			}
		}
	}

	//マップのバイナリファイルを読み込む
	public static bool LoadFileBGMap(MAP_FILE_INFO mfi0, mgCStack read_stack, bool loadbg) {
		string path = mfi0.MakePath("pak");	//バイナリファイルの場合、拡張子はpak
		mfi0.load_pak = true;
		mfi0.pak_file = (FileBytePtr)BytePtr.Null;
		int	size = 0;
		
		// Any background read already running is stopped and a new one started before the load.
		if (loadbg) {
			file.BreakReadBG();
			file.StartReadBG();
		}
		bool isLoadSucceeded = false;
		if (loadbg) {
			// The file is loaded at the stack's current address, and the space is reserved
			// afterwards.
			mfi0.pak_file = (FileBytePtr)read_stack.GetAddress();
			if (file.LoadFileBG(path, ref mfi0.pak_file, out size)) {
				isLoadSucceeded = true;
			}
		} else {
			mfi0.pak_file = (FileBytePtr)read_stack.GetAddress();
			if (file.LoadFile2(path, ref mfi0.pak_file, out size)) {
				isLoadSucceeded = true;
			}
		}
		
		// The reservation depends only on size, so it also happens when size is positive but the
		// load reported failure; for example, size 100 passes (100>>4)+1 = 7 to Alloc.
		if (size > 0) {
			read_stack.Alloc((size>>4)+1);
		}
		if (!isLoadSucceeded) {
			mfi0.pak_file = (FileBytePtr)BytePtr.Null;
			mfi0.load_pak = false;
		}
		
		if (!mfi0.load_pak) {
			return false;
		}
		
		// The stack is aligned only after a successful load.
		read_stack.Align64();
			
		return true;		
	}

	//マップから参照されるメモリファイル名を返す
	public static string GetBGMapMemoryFileName(MAPBG type) {
		// Types outside MAP8 to SEA_2 return null; otherwise the name comes from a three-entry
		// array at the enum's integer value.
		if (type < MAPBG.MAP8 || MAPBG.SEA_2 < type) {
			return null;
		}
		string[] memfile_name = new string[]{"memmap8.cfg" , "memsea_0.cfg" , "memsea_0.cfg"};
		
		return memfile_name[(int)type];
	}
	#endregion loadmap
	
	
	static void ErrorMapBG() {
		// Runs an empty loop and has no other effect.
		for (int i=0; i<180; i++ ) { ; }
	}
}

/*
 * Keeps one loaded NPC model and a linked list of references to characters copied from it.
 * BuildChara loads the model onto a stack. CopyChara copies it into another character and stores,
 * in a new list entry, the stack addresses taken before and after the copy. DeleteChara removes
 * matching entries and frees the model once none remain. m_bLeave, on the model and on each entry,
 * is set when the stack searches in REVERSE.
 */
#region class CNpcBaseList

public class CNpcBaseList : CppClass
{
	#region field
	public VILLAGER_DATA_STR		m_info;	//villager_#_data.binのアドレス
	public CCharacter2				m_chara;
	public char						load_state;	//STEP_NPC_WAIT_
	public char						build_state;
	// 読み込み参照リスト
	public CList<CNpcListInfo>		pRefList;	//CList<CNpcListInfo>
	public bool						m_bLeave;			//単純ヒープへの常駐化
	#endregion

	public CNpcBaseList()
	{
		Initialize();
	}

	// データセットアップ
	public int BuildChara(mgCMemory stack_mem, VILLAGER_DATA_STR model_info, FileBytePtr read_buff, mgCMemory work_mem)
	{
		// Returns 0 and leaves every field as it was when an argument is missing; otherwise 1.
		if ( !stack_mem || !model_info || !read_buff )
			return 0;

		// 建データを追加
		m_info = model_info;

		// 建用のヒープを取得
		m_chara = mg_memory.NEW<CCharacter2>((mgCStack)(object)stack_mem);

		// キャラ初期化
		m_chara.Initialize(false);

		// キャラクター構築
		dq_mainchara.EasyLoadChrFile(m_chara, read_buff, (mgCStack)(object)stack_mem, true);

		// 探すヒープの性質によって常駐化フラグを設定
		if ( stack_mem.search_type == mgCMemory.FLDMEM_ALC.REVERSE )
			this.m_bLeave = true;
		else
			this.m_bLeave = false;

		return 1;
	}

	//  参照リストにキャラクターを追加(データのコピー)
	public int CopyChara(mgCMemory stack_mem, CCharacter2 dst, CNpcListInfo npcInfo)
	{
		// Needs a model loaded by BuildChara first.
		if ( !m_chara )
			return 0;

		if ( !stack_mem )
			return 0;

		// pBuff[0] is read before the list node is allocated and pBuff[1] after the copy, so the
		// pair spans the stack memory this reference takes.
		BytePtr[] pBuff = new BytePtr[2];
		pBuff[0] = stack_mem.GetAddress();

		// 追加する参照情報を作成
		CList<CNpcListInfo> pWk = mg_memory.NEW<CList<CNpcListInfo>>((mgCStack)(object)stack_mem);
		if ( !pWk )
			return 0;	// FAILED
		pWk.Initialize();

		var list_info = pWk.pGetData();
		list_info.Initialize();

		// こいつをコピー(再描画のため、ポインタを取得)
		m_chara.Copy(dst, (mgCStack)(object)stack_mem);

		pBuff[1] = stack_mem.GetAddress();

		var info = pWk.pGetData();
		info.Copy(npcInfo);
		info.SetAddress(pBuff);
		if ( stack_mem.search_type == mgCMemory.FLDMEM_ALC.REVERSE )
			info.m_bLeave = true;
		else
			info.m_bLeave = false;

		// 参照リストに追加
		if ( pRefList == null )
			pRefList = pWk;
		else
			pRefList.AddLast(pWk);

		return 1;	// SUCCESS
	}

	// キャラを削除
	// 削除できたら1
	// モデルごと削除したら2
	public int DeleteChara(int del_type, int id)
	{
		if ( !m_chara )
			return 0;

		int ret = 0;	//失敗

		int i = 0;

		// パーティチェック
		CList<CNpcListInfo> pNext;
		// pNext is read before Remove, so the walk goes on after the current node is unlinked; the
		// value Remove returns becomes the new head.
		for ( CList<CNpcListInfo> pTest = pRefList; pTest != null; pTest = pNext )
		{
			// パーティに所属していたらtrue
			bool bRemove = false;

			var test = pTest.pGetData();
			if ( test.Comp(del_type, id) )
			{
				bRemove = true;
			}

			// 次候補をセットアップ
			// ここでやらないと、Removeの仕様変更で正しく動かないかも
			pNext = pTest.GetNext();

			// 消去可能ならここで消去
			if ( bRemove )
			{
				ret = 1;	//成功
				i++;		//今回消えた数
				test.Initialize();
				this.pRefList = pTest.Remove();
			}
		}

		// An empty list frees the model and clears all fields, giving 2. With two references and
		// one match the result is 1; if both match it is 2. This also happens when the list was
		// already empty.
		if ( pRefList == null )
		{
			// するなら読み込みデータを解放しないといけない
			DeleteCharaData();
			Initialize();
			ret = 2;	//常駐解放成功
		}
		else
		{
		}

		return ret;
	}

	//  データを削除
	public void DeleteCharaData()
	{
		if ( m_chara != null )
		{
			m_chara.DeleteChara();
			m_chara.Initialize(false);
		}
	}

	public int CheckAddrress(BytePtr adr)
	{
			return 1;	// TRUE
	}

	//  参照リストの取得	//CList<CNpcListInfo> なので取得してもこまるかも
	public CList<CNpcListInfo> pGetRefList()
	{
		return this.pRefList;
	}

	/// <summary>
	/// Drops references only; freeing the model itself is DeleteCharaData's job.
	/// </summary>
	public void Initialize()
	{
		this.m_info = null;
		this.m_chara = null;
		this.pRefList = null;
		this.m_bLeave = false;
	}
};
#endregion

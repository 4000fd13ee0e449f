/*
 * Loads one character model into a stack-backed buffer and drives it through motion, alpha,
 * visibility, per-frame step and draw calls. Initialize must run first so that m_stack has memory.
 * Create then clears that stack, allocates the character from it and loads model and motions
 * through the shared btl_cmn.sLoadInfo. Every other call returns quietly while no character
 * exists, and Delete frees the images and empties the stack for reuse.
 */
using UnityEngine;

/**
 * 簡易的な移植作業用の仮ファイル
 */
public class CBtlPCParts
{
	protected int m_chr_id;		/*!<	ｷｬﾗ番号.	*/

	protected CCharacter2 m_chara; 	/*!<	ｷｬﾗ.	*/

	protected float mStepRate;
	
	/// <summary>
	/// The character and its model and motion data are all allocated from this one stack, so Clear
	/// releases everything Create built.
	/// </summary>
	protected mgCStack m_stack = new mgCStack();	/*!<	ｽﾀｯｸ.	*/
	
	//===========================================================================
	/*!	
	 *	@brief	ｺﾝｽﾄﾗｸﾀ.
	 *	
	 *	@retval	なし.
	 */
	public CBtlPCParts() 
	{ 
	}

	public CCharacter2	GetCharacter()
	{
		return m_chara;
	}
	
	//===========================================================================
	/*!	
	 *	@brief	ｷｬﾗ作成
	 *	
	 *	@param	data	rsdブロック.
	 *	
	 *	@retval	なし.
	 */
	public void Create(FileBytePtr data, mgCTexture OutlineWork)
	{
		if(!data) return;
		
		// Deletes an earlier character, releasing its images, and resets the stack so that a
		// repeated Create starts allocating at the beginning of the buffer.
		Delete();
		
		m_chara = mg_memory.mgNEW<CCharacter2>(m_stack);
		if(!m_chara) return;

		// sLoadInfo is shared static state: Init wipes whatever an earlier load left, and then
		// every field the loader reads is set before LoadChrFile.
		btl_cmn.sLoadInfo.Init();
		btl_cmn.sLoadInfo.pack			= data;
		btl_cmn.sLoadInfo.info			= mloop._chara_build_cfgname;
		btl_cmn.sLoadInfo.model_stack	= m_stack;
		btl_cmn.sLoadInfo.motion_stack	= m_stack;
    	btl_cmn.sLoadInfo.ol_flag		= true;
				
		m_chara.Initialize(true);

		m_chara.LoadChrFile(btl_cmn.sLoadInfo);
		
		// The zero vector serves as both the origin position and the zero rotation.
		UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;

		m_chara.SetPosition(pos);
		m_chara.SetRotation(pos);
		m_chara.SetScale(1.0f, 1.0f, 1.0f);
		
		mStepRate = mloop_sub.GetStepRateByFrameRate();

	}

	//===========================================================================
	/*!	
	 *	@brief	ｷｬﾗ削除
	 *	
	 *	@param	なし.
	 *	
	 *	@retval	なし.
	 */
	public void Delete()
	{
		// Images are released before the character, and the stack is cleared last because it holds
		// the character's memory.
		if(!!m_chara)
		{
			m_chara.DeleteImage(0);
			m_chara.DeleteChara();
		}
		
		m_chara = null;
		m_stack.Clear();
	}
	
	//===========================================================================
	/*!	
	 *	@brief	参照座標をﾘﾝｸ
	 *	
	 *	@param	なし.
	 *	
	 *	@retval	なし.
	 */
	public void SetReferenceBtl(int chara_id, CCharacter2 chara)
	{
		/* NULLﾁｪｯｸ */
		if(!chara) return;
		if(!m_chara) return;
		
		/* 主人公 */
		if(chara_id == 0){
			// Only chara_id 0 links a reference frame: the C4 frame of the given character goes to
			// SetRefFrame, and other ids change nothing.
			mgCFrame frame = chara.GetFrame().SearchFrame("C4");
			if(!!frame)
				m_chara.SetRefFrame(frame, null);
		}
	}
	
	//===========================================================================
	/*!	
	 *	@brief	ﾓｰｼｮﾝ再生
	 *	
	 *	@param	name	ﾓｰｼｮﾝ名.
	 *	
	 *	@retval	なし.
	 */
	public void SetMotionPCParts(string name, MTN type)
	{
		/* NULLﾁｪｯｸ */
		if(!m_chara) return;
		
		m_chara.SetMotion(name, type);
	}
	
	//===========================================================================
	/*!	
	 *	@brief	ｱﾙﾌｧ値ｾｯﾄ
	 *	
	 *	@param	alp		ｱﾙﾌｧ値.
	 *	
	 *	@retval	なし.
	 */
	public void SetCharaAlphaPCParts(float alp)
	{
		/* NULLﾁｪｯｸ */
		if(!m_chara) return;
	
		m_chara.SetCharaAlpha(alp);
	}
	
	//===========================================================================
	/*!	
	 *	@brief	投影カメラフラグｾｯﾄ
	 *	
	 *	@param	flg		投影カメラフラグ.
	 *	
	 *	@retval	なし.
	 */
	public void SetDistClipFlagPCParts(int flg)
	{
        Debug.AssertMsg(false, "未使用との予測が外れた！？");
	}

	//===========================================================================
	/*!	
	 *	@brief	ｷｬﾗ非表示ﾌﾗｸﾞｾｯﾄ
	 *	
	 *	@param	なし.
	 *	
	 *	@retval	なし.
	 */
	public void SetDrawOff()
	{
		/* NULLﾁｪｯｸ */
		if(!m_chara) return;

		// SetDrawOff and ResetDrawOff both use bit 0x1, so each undoes the other.
		m_chara.SetDrawOffFlag(0x1);
	}

	//===========================================================================
	/*!	
	 *	@brief	ｷｬﾗ表示ﾌﾗｸﾞｾｯﾄ
	 *	
	 *	@param	なし.
	 *	
	 *	@retval	なし.
	 */
	public void ResetDrawOff()
	{
		/* NULLﾁｪｯｸ */
		if(!m_chara) return;

		m_chara.ResetDrawOffFlag(0x1);
	}
	
	//===========================================================================
	/*!	
	 *	@brief	ｷｬﾗ更新
	 *	
	 *	@param	なし.
	 *	
	 *	@retval	なし.
	 */
	public void Step()
	{
		/* NULLﾁｪｯｸ */
		if(!m_chara) return;
		
		// Uses the step rate computed from the frame rate at Create, so motion speed does not
		// depend on how often Step is called.
		m_chara.Step(mStepRate);
	}
	
	//===========================================================================
	/*!	
	 *	@brief	ｷｬﾗ描画
	 *	
	 *	@param	なし.
	 *	
	 *	@retval	なし.
	 */
	public void Draw()
	{
		/* NULLﾁｪｯｸ */
		if(!m_chara) return;
		
		m_chara.DrawStep(1.0f);
		m_chara.DrawDirect();
	}
	
	//===========================================================================
	/*!
	 *	@brief	初期化処理
	 *
	 *	@param	なし.
	 *
	 *	@retval	なし.
	 */
	public void Initialize(int chr_id, BytePtr buf, int size)
	{
		m_chr_id		= chr_id;
		// Drops any previous character reference without deleting it, so Delete should come first
		// if a character was created.
		m_chara			= null;
        m_stack.SetBuffer(buf, size);
	}


}

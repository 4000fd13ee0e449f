using System;

//選択した行動のバトルデータクラスラッパーです

#if true //$$
/*!
 *	@brief	BTL_ORDERACT_INFOのエクステント。戦闘制御用に参照する情報を追加
 */
public class EZMOS_SEQ_ARG
{
	public EZMOS_SEQ seq;		/* モンスター行動データ中の処理番号	*/
	public VIS_COMMAND_OBJ visobj;
	public long[] val = new long[4];		/* 任意の引数(とりあえず4個)			*/
};
#endif //$$

/*!
 *	@name	可視行動コマンド
 *	@{
 */

public class VIS_COMMAND
{
	public const int _DQ_BATTLE_TARGET_NUM		= 20;	// ターゲットの数
	public const int _DQ_BATTLE_SELFREACTION_NUM	= 1;	// 自分への追加リアクションの数
	
	protected VIS_COMMAND_OBJ[] Action = new VIS_COMMAND_OBJ[128];		// テーブルの最大数
	public int end_action_type;              // 終端行動種別	// end_action_type:int
	public int end_action_tblno;             // 終端行動番号	// end_action_tblno:int
	public sbyte debug_mode;                  // debug_mode:sbyte
	
	//プロセス用のスタックを渡してテーブル設定を行ってください
	protected mgCStack m_Stack;
	protected int NowTableNo;

	// --------------------------------------------------------------------
	// 戦闘可視情報の取得

	// Visテーブルを取得して、中身をクリア
	// ターゲット情報はnull,target_id_maxはtarget_max
	public VIS_COMMAND_OBJ SearchSpaceVISCOMMAND(int target_num = _DQ_BATTLE_TARGET_NUM,
		int self_num = _DQ_BATTLE_SELFREACTION_NUM)
	{
		VIS_COMMAND_OBJ pVisObj;
		int n;

		// 現在、裏に設定系処理を回しているので、visテーブル操作系のプロセスは必ず終わらせてください
		for(n = 0; n < 128; n++) {
			if(Action[n] == null
				|| (Action[n].act_scene_id < 0 && Action[n].unit_id < 0) ) {
				if ( Action[n] != null ) {
					BattleDebug.Log("VIS_COMMAND：取得した後使えよ！！\n");
					Action[n] = null;
				}
				pVisObj = mg_memory.mg_new<VIS_COMMAND_OBJ>(m_Stack);
				
				
				//使用予想が検出された target_max 個のビジュアル情報領域を確保
				//==================================================
				pVisObj.target_idmax = (short)target_num;
				pVisObj.selfreaction_max = (short)self_num;
				
				pVisObj.target_info = mg_memory.NEW_TABLE<BTL_ACTION_TARGETINFO>(null, pVisObj.target_idmax);
				pVisObj.selfreaction_info = mg_memory.NEW_TABLE<BTL_ACTION_TARGETINFO>(null, pVisObj.selfreaction_max);
				
				if(pVisObj.target_info == null || pVisObj.selfreaction_info == null) {
					pVisObj = null;
					return null;
				}
				
				// デバッグ用
				//==================================================
				if(debug_mode != 0) {
					pVisObj.debug = mg_memory.mg_new<BTLDBG_DATAINFO>(m_Stack);

					for(int cnt = 0; cnt < pVisObj.target_idmax; cnt++) {
						pVisObj.target_info[cnt].debug = mg_memory.mg_new<BTLDBG_DATAINFO>(m_Stack);
					}
				}
				// Visテーブル末端に登録
				//==================================================
				Action[n] = pVisObj;
				end_action_tblno = n;						/* 末端に登録 */

				return pVisObj;
			}
		}

		return null;
	}

	// 戦闘可視情報の初期化
	//未→ターゲット初期化
	//メッセージ情報初期化
	//減衰ダメージ設定

	// VIS_COMMAND_OBJの初期化
	public void InitVISCOMMAND( VIS_COMMAND_OBJ pVisObj, BTL_ORDERPLAY_INFO p_order_info, BTL_CHARA_INFO action_chara, int cmd_unique_id )
	{
		if(!pVisObj) return;
		if(!action_chara) return;

		pVisObj.unique_id = (short)cmd_unique_id;
		
		pVisObj.act_scene_id = action_chara.scene_id;
		pVisObj.unit_id = (short)action_chara.unit_id;
		pVisObj.p_chara_info = action_chara;

		pVisObj.action_tagid = ACTION_LIST_E.NULL;
		pVisObj.action_tagid_org = ACTION_LIST_E.NULL;
		
		//とりあえずNULLでおk
		pVisObj.p_action_data = dq_battle.monsterAI.getActionDataPtr(pVisObj.action_tagid);

		//ここからターゲット数によるもの＋ビジュアル再生した時のデータ
		//キャラごとにビジュアルのループを回した時点で更新されるもの

		pVisObj.threaten = THREATEN.NONE;

		pVisObj.is_damage_action = false;
		pVisObj.is_counter_damage_action = false;
		
		pVisObj.end_status = BTL_END_STAT.NONE;
		pVisObj.end_status_supplier = null;
		pVisObj.action_result = BTL_CHECK_ACTSTS.OK;
		pVisObj.use_item_no = -1;

		pVisObj.status_error_action = 0;
		pVisObj.status_error_info = 0;
		pVisObj.status_error_info_result = action_chara.GetState();

		for (int i = 0; i < 2; i++)
			pVisObj.substatus[i] = action_chara.ai_params.substatus[i];

		pVisObj.tame_level = action_chara.GetTameLevel();
		
		pVisObj.target_idnum = 0;
		pVisObj.sub_bit = 0;

		pVisObj.hide_action_msg = false;
		pVisObj.hide_damage_msg = false;
		pVisObj.no_visual = false;
		pVisObj.is_okobore = false;
		pVisObj.need_personal_msg = false;
		
		pVisObj.pVisTechInfo = null;
	
		//メッセージ表示
		pVisObj.msg_cnt = 0;
		pVisObj.msg_cnt_n = 0;
		pVisObj.msg_cnt_ba = 0;
		pVisObj.msg_cnt_a = 0;
		pVisObj.msg_cnt_be = 0;
		pVisObj.msg_cnt_e = 0;
		pVisObj.msg_cnt_ae = 0;
		pVisObj.msg_cnt_aa = 0;
		pVisObj.msg_info_act =  new MSG_INFO_ACTION();
	}

	//ターゲット情報の初期化
	public void InitVISCOMMANDTarget( BTL_ACTION_TARGETINFO trg_info, BTL_CHARA_INFO target_chara, int sub_unique_id )
	{
		if(!trg_info) return;
		if(!target_chara) return;

		trg_info.sub_unique_id = (short)sub_unique_id;

		trg_info.target_unit_id = target_chara.unit_id;
		trg_info.target_scene_id = target_chara.scene_id;

		trg_info.reaction = BTL_DMG_REACT.NO_REACT;
		trg_info.result_point = 0;
		trg_info.add_point = 0;
		trg_info.sub_point[0] = 0;
        trg_info.kaishin_flag = false;

		trg_info.react_status_before = 0;
		trg_info.react_status = 0;
		trg_info.add_status = 0;
		trg_info.status_on = 0;
		trg_info.status_off = 0;
		
		trg_info.hp     = target_chara.GetHp();
		trg_info.hp_max = target_chara.GetHpMax();
		trg_info.result_status  = target_chara.GetState();

		for (int i = 0; i < 2; i++)
			trg_info.substatus[i] = (int)target_chara.ai_params.substatus[i];

		trg_info.tame_level = target_chara.GetTameLevel();
		trg_info.tame_chg_status = TAME_CHG_STATUS.NONE;

		trg_info.is_wide_range = false;
		trg_info.is_same_unit = false;
		trg_info.is_alone = false;

		trg_info.is_effective = false;
		trg_info.is_eff_wide_range = false;
		trg_info.is_eff_same_unit = false;
		trg_info.is_eff_alone = false;
	
		trg_info.nondmg_flag = false;
		
		trg_info.p_chara_info = target_chara;

		trg_info.metamorphose_unit_id = -1;
		trg_info.react_mot = 0;
		
		//メッセージ表示
		trg_info.msg_cnt    = 0;
		trg_info.msg_cnt_n  = 0;
		trg_info.msg_cnt_be = 0;
		trg_info.msg_cnt_e  = 0;
		trg_info.msg_cnt_ae = 0;
		trg_info.msg_special_id = 0;
		trg_info.msg_info = new TARGET_MSG_INFO();
	}

	//ターゲット増設（先頭ターゲット以外のaddなので sub_unique_id は 1以上）
	public void AddVISCOMMANDTarget( ref VIS_COMMAND_OBJ pVisObj, ref BTL_ACTION_TARGETINFO trg_info )
	{
		if(!pVisObj) return;
		if(!trg_info) return;
		if(pVisObj.target_idnum >= pVisObj.target_idmax) return;

		pVisObj.target_idnum++;

		trg_info.sub_unique_id = pVisObj.target_idnum;
	}

	//自分へのリアクション増設（先頭は含まれない）
	public void AddVISCOMMANDSelfReaction( ref VIS_COMMAND_OBJ pVisObj, ref BTL_ACTION_TARGETINFO trg_info )
	{
		if(!pVisObj) return;
		if(!trg_info) return;
		if(pVisObj.selfreaction_num >= pVisObj.selfreaction_max) return;

		pVisObj.selfreaction_num++;

		trg_info.sub_unique_id = pVisObj.selfreaction_num;
	}

	// VIS_COMMAND_OBJの解放
	public void DelVISCOMMAND( VIS_COMMAND_OBJ pVisObj )
	{
		if(!pVisObj) return;	// 念のためチェック

		pVisObj.unit_id = -1;
		pVisObj.act_scene_id = -1;
		pVisObj.action_tagid = ACTION_LIST_E.NULL;
		pVisObj.action_tagid_org = ACTION_LIST_E.NULL;
		pVisObj.target_idnum = 0;
		pVisObj.selfreaction_num = 0;
	}

	//次のターゲットを追加する
	public BTL_ACTION_TARGETINFO GetVISCOMMANDNextTarget( VIS_COMMAND_OBJ pVisObj, BTL_CHARA_INFO target_chara)
	{
		if(!pVisObj) return null;

		if(pVisObj.target_idnum >= pVisObj.target_idmax) return null;

		BTL_ACTION_TARGETINFO pTrgInfo = pVisObj.target_info[ pVisObj.target_idnum ];

		pVisObj.target_idnum++;

		this.InitVISCOMMANDTarget( pTrgInfo, target_chara, pVisObj.target_idnum );
		
		return pTrgInfo;
	}

	//次の自分へのリアクションを追加する
	public BTL_ACTION_TARGETINFO GetVISCOMMANDNextSelfReaction( VIS_COMMAND_OBJ pVisObj )
	{
		if(!pVisObj) return null;

		if(pVisObj.selfreaction_num >= pVisObj.selfreaction_max) return null;

		BTL_ACTION_TARGETINFO pTrgInfo = pVisObj.selfreaction_info[ pVisObj.selfreaction_num ];

		pVisObj.selfreaction_num++;

		this.InitVISCOMMANDTarget( pTrgInfo, pVisObj.p_chara_info, pVisObj.selfreaction_num );
		
		return pTrgInfo;
	}

	//現在のターゲットを削除する
	public void DelVISCOMMANDCurrTarget( VIS_COMMAND_OBJ pVisObj )
	{
		if(!pVisObj) return;
		
		if(pVisObj.target_idnum <= 0) return;
		
		pVisObj.target_idnum--;
		
		return;
	}

	//現在の自分へのリアクションを削除する
	public void DelVISCOMMANDCurrSelfReaction( VIS_COMMAND_OBJ pVisObj )
	{
		if(!pVisObj) return;
		
		if(pVisObj.selfreaction_num <= 0) return;
		
		pVisObj.selfreaction_num--;
		
		return;
	}

	//指定した順番のVisCommandObjを持っているポインタを返してくれます
	public VIS_COMMAND_OBJ GetVISCOMMAND(int id)
	{
		if(id < 0 || 128 <= id) return null;
		return Action[id];
	}

	//現在の行動を取得するとテーブルを進行状態にします。
	//何も無い場合はnullを返します
	//Endコマンドはきちんと受け取って今の所はnull
	public VIS_COMMAND_OBJ GetVISInfo()
	{
		VIS_COMMAND_OBJ torih = GetVISCOMMAND( NowTableNo );
		NowTableNo++;

		//テーブルからすべて取りきったか行動終了コマンド
		if(end_action_tblno + 1 < NowTableNo || 128 < NowTableNo) {
			NowTableNo = 128;
			return null;
		}
		return torih;
	}

	//情報を取得するテーブルを先頭から行います
	public void Rewind()
	{
		NowTableNo = 0;
	}

	public void PrintVISCommandList()
	{
		int cnt, i;
		BTL_ACTION_TARGETINFO info;
		
		BattleDebug.Log("----- VIS Command Information -----\n");

		VIS_COMMAND_OBJ trg_obj = null;
		
		Rewind();
		
		while( !!(trg_obj = GetVISInfo()) ) {
			if(trg_obj.unique_id < 0) break;
			
			BattleDebug.Log(string.Format("[unique_id={0}]\n", trg_obj.unique_id));
			
			BattleDebug.Log(string.Format("  act_scene_id={0}\n", trg_obj.act_scene_id));
			BattleDebug.Log(string.Format("  unit_id={0}", trg_obj.unit_id));
			if(!!trg_obj.p_chara_info)
				BattleDebug.Log(string.Format("(<{0}<{1})\n", trg_obj.p_chara_info.begin_unit_id, trg_obj.p_chara_info.first_unit_id));
			else
				BattleDebug.Log(string.Format("(***)\n"));
				
			BattleDebug.Log(string.Format("  action_tagid={0}\n", trg_obj.action_tagid));
			BattleDebug.Log(string.Format("  no_visual={0}\n", trg_obj.no_visual));
			BattleDebug.Log(string.Format("  end_status={0}\n", trg_obj.end_status));
			BattleDebug.Log(string.Format("  end_status_supplier={0:x}\n", trg_obj.end_status_supplier));
			BattleDebug.Log(string.Format("  action_result={0}\n", trg_obj.action_result));
			BattleDebug.Log(string.Format("  use_item_no={0}\n", trg_obj.use_item_no));
			BattleDebug.Log(string.Format("  status_error_info_result={0:x}H\n", trg_obj.status_error_info_result));
			BattleDebug.Log(string.Format("  substatus={0},{1}\n", trg_obj.substatus[0], trg_obj.substatus[1]));
			BattleDebug.Log(string.Format("  tame_level={0}\n", trg_obj.tame_level));
			BattleDebug.Log(string.Format("  use_item_no={0}\n", trg_obj.use_item_no));
			BattleDebug.Log(string.Format("  target_idnum={0}\n", trg_obj.target_idnum));
			BattleDebug.Log(string.Format("  target_info:\n"));
			
			for(cnt = 0; cnt < trg_obj.target_idnum; cnt++) {
				info = trg_obj.target_info[cnt];
				BattleDebug.Log(string.Format("  [{0}, sub_unique_id={1}]\n", cnt, info.sub_unique_id));
				
				BattleDebug.Log(string.Format("    target_scene_id={0}\n", info.target_scene_id));
					BattleDebug.Log(string.Format("    target_unit_id={0}", info.target_unit_id));
					if(!!info.p_chara_info)
						BattleDebug.Log(string.Format("(<{0}<{1})\n", info.p_chara_info.begin_unit_id, info.p_chara_info.first_unit_id));
					else
						BattleDebug.Log(string.Format("(***)\n"));
				BattleDebug.Log(string.Format("    reaction={0}\n", info.reaction));
				BattleDebug.Log(string.Format("    result_point={0}\n", info.result_point));
				BattleDebug.Log(string.Format("    add_point={0}\n", info.add_point));
				BattleDebug.Log(string.Format("    react_status_before={0:x}H\n", info.react_status_before));
				BattleDebug.Log(string.Format("    react_status={0}\n", info.react_status));
				BattleDebug.Log(string.Format("    add_status={0:x}H\n", info.add_status));
				BattleDebug.Log(string.Format("    hp={0}/{1}\n", info.hp, info.hp_max));
				BattleDebug.Log(string.Format("    result_status={0:x}H\n", info.result_status));
				BattleDebug.Log(string.Format("    substatus={0},{1}\n", info.substatus[0], info.substatus[1]));
				BattleDebug.Log(string.Format("    tame_level={0:x}H\n", info.tame_level));
				BattleDebug.Log(string.Format("    tame_chg_status={0:x}H\n", info.tame_chg_status));
				BattleDebug.Log(string.Format("    is_wide_range={0}\n", info.is_wide_range));
				BattleDebug.Log(string.Format("    is_same_unit={0}\n", info.is_same_unit));
				BattleDebug.Log(string.Format("    is_alone={0}\n", info.is_alone));
				BattleDebug.Log(string.Format("    is_effective={0}\n", info.is_effective));
				BattleDebug.Log(string.Format("    is_eff_wide_range={0}\n", info.is_eff_wide_range));
				BattleDebug.Log(string.Format("    is_eff_same_unit={0}\n", info.is_eff_same_unit));
				BattleDebug.Log(string.Format("    is_eff_alone={0}\n", info.is_eff_alone));
				BattleDebug.Log(string.Format("    metamorphose_unit_id={0}\n", info.metamorphose_unit_id));
			}

			BattleDebug.Log(string.Format("  selfreaction_num={0}\n", trg_obj.selfreaction_num));
			BattleDebug.Log(string.Format("  selfreaction_info:\n"));
			
			for(cnt = 0; cnt < trg_obj.selfreaction_num; cnt++) {
				info = trg_obj.selfreaction_info[cnt];
				BattleDebug.Log(string.Format("  [{0}, sub_unique_id={1}]\n", cnt, info.sub_unique_id));
				
				BattleDebug.Log(string.Format("    target_scene_id={0}\n", info.target_scene_id));
					BattleDebug.Log(string.Format("    target_unit_id={0}", info.target_unit_id));
					if(!!info.p_chara_info)
						BattleDebug.Log(string.Format("(<{0}<{1})\n", info.p_chara_info.begin_unit_id, info.p_chara_info.first_unit_id));
					else
						BattleDebug.Log(string.Format("(***)\n"));
				BattleDebug.Log(string.Format("    reaction={0}\n", info.reaction));
				BattleDebug.Log(string.Format("    result_point={0}\n", info.result_point));
				BattleDebug.Log(string.Format("    add_point={0}\n", info.add_point));
				BattleDebug.Log(string.Format("    react_status_before={0:x}H\n", info.react_status_before));
				BattleDebug.Log(string.Format("    react_status={0}\n", info.react_status));
				BattleDebug.Log(string.Format("    add_status={0:x}H\n", info.add_status));
				BattleDebug.Log(string.Format("    hp={0}/{1}\n", info.hp, info.hp_max));
				BattleDebug.Log(string.Format("    result_status={0:x}H\n", info.result_status));
				BattleDebug.Log(string.Format("    tame_level={0:x}H\n", info.tame_level));
				BattleDebug.Log(string.Format("    tame_chg_status={0:x}H\n", info.tame_chg_status));
				BattleDebug.Log(string.Format("    is_wide_range={0}\n", info.is_wide_range));
				BattleDebug.Log(string.Format("    is_same_unit={0}\n", info.is_same_unit));
				BattleDebug.Log(string.Format("    is_alone={0}\n", info.is_alone));
				BattleDebug.Log(string.Format("    is_effective={0}\n", info.is_effective));
				BattleDebug.Log(string.Format("    is_eff_wide_range={0}\n", info.is_eff_wide_range));
				BattleDebug.Log(string.Format("    is_eff_same_unit={0}\n", info.is_eff_same_unit));
				BattleDebug.Log(string.Format("    is_eff_alone={0}\n", info.is_eff_alone));
				BattleDebug.Log(string.Format("    metamorphose_unit_id={0}\n", info.metamorphose_unit_id));
			}
			
			if(!!trg_obj.pVisTechInfo) {
				BattleDebug.Log(string.Format("  pVisTechInfo.act_num={0}\n", trg_obj.pVisTechInfo.act_num));
				BattleDebug.Log(string.Format("  pVisTechInfo.exec_num={0}\n", trg_obj.pVisTechInfo.exec_num));

				BattleDebug.Log(string.Format("  pVisTechInfo.act_scene_id={0},{1},{2},{3}\n", 
					trg_obj.pVisTechInfo.act_scene_id[0], trg_obj.pVisTechInfo.act_scene_id[1], trg_obj.pVisTechInfo.act_scene_id[2], trg_obj.pVisTechInfo.act_scene_id[3]));
			}
		}
		Rewind();

		BattleDebug.Log("------------------------------\n");
	}	
	
	// --------------------------------------------------------------------
	// 戦闘可視情報の取得

	// IDが一致するVIS_COMMAND_OBJを取得する
	public VIS_COMMAND_OBJ GetVisCOMMAND(int id)
	{
		if(id < 0 || 128 <= id) return null;
		return Action[id];
	}

	// 現在のVIS_COMMAND_OBJを取得　引数でオフセットを設定可能
	public VIS_COMMAND_OBJ GetCurrentVisCOMMAND(int offset = 0)
	{
		return GetVisCOMMAND(NowTableNo + offset);
	}

	// VISテーブルの終端に来たか判定
	public bool IsEndData()
	{
		return NowTableNo >= end_action_tblno;
	}

	// 行動総数を数える
	public int CheckActionNum()
	{
        Debug.AssertMsg(false, "未使用との予測が外れた！？");
        return 0;
	}

	public void Initialize(BytePtr mem, int size)
	{
		NowTableNo = 0;
		end_action_tblno = -1;
		end_action_type = 0;
		debug_mode = 0;
		
		for(int n = 0; n < 128; n++) {
			Action[n] = null;
		}
	}
};

/*! @} */

/*
 * Manages up to four thrown objects, each one a map part paired with a barrel. Entry claims a free
 * slot, marks it as the latest throw, records its position and a direction, and restarts one
 * countdown that all slots share. Step runs once per frame. It forces unbroken barrels to break
 * when the countdown runs out and waits a few steps after the break. It then turns the part's
 * treasure into an item, money or another reward, with an icon, a sound and a system message, and
 * frees the slot.
 */
using UnityEngine;

public class CThrowObjManager {
	// ============ #defines =============
	private const int THROWOBJ_INFOMAX = 4;

	// ============ #defines =============
	private const int THROWOBJ_TARUNUM = 2;

	// ============ extern変数郡 =============
	protected DQ_THROWOBJ_INFO[] m_info;
	protected bool m_draw_icon_prg;
	protected int m_draw_icon_no;
	/// <summary>
	/// The countdown is shared: Step decrements it once per unbroken slot on each call, so two
	/// unbroken barrels use it up twice as fast.
	/// </summary>
	protected int m_throw_counter;
	protected Vector3 m_draw_icon_pos;
	protected Vector3 m_last_objpos;

	// ------------------------------
	// コンストラクタ
	// ------------------------------
	public CThrowObjManager() {
		Initialize();
	}

	// ------------------------------
	// 利用状態チェック
	// ------------------------------
	public int Check() {
		int result = 0;
		for(int i=0;i<THROWOBJ_INFOMAX;i++){
			if(m_info[i].m_parts != null){
				result++;
			}
		}
		return result;
	}

	// ------------------------------
	// 座標値の取得
	// ------------------------------
	public int GetActiveThrowObjPos(out Vector3 objp){
		// Always writes the last position; the return value only says whether any slot is
		// occupied.
		if(Check() != 0){

			objp = m_last_objpos;
			return 1;
		}

		objp = m_last_objpos;
		return 0;
	}

	// ------------------------------
	// 新規ダンボ登録
	// ------------------------------
	public int Entry(THROW_OBJARG arg) {
		if (arg == null) return 0;
		if (arg.parts == null) return 0;

		DQ_THROWOBJ_INFO info = null;
		for(int i=0;i<THROWOBJ_INFOMAX;i++) {
			if(m_info[i].m_parts != null) continue;
			info = m_info[i];
			break;
		}

		if (info == null) return 0;

		// Only the new slot keeps last_id 1, so Step's position updates follow the newest throw.
		for (int i = 0; i < THROWOBJ_INFOMAX;i++) {
			m_info[i].last_id = 0;
		}

		info.m_parts = arg.parts;
		info.m_taru	= arg.taru;
		info.counter = 0;
		info.last_id = 1;
		info.m_taru.GetPosition(out m_last_objpos);

		info.m_rot_origin= Vector3.zero;
		info.m_pos_origin = m_last_objpos;

		Vector3 dir = Vector3.zero;
		dir.z = 1.0f;
		if(arg.chara != null){
			// The direction points from the object to the character on a horizontal plane, because
			// the character's height is replaced by the object's height; without a character it
			// stays +z.
			Vector3 p = arg.chara.GetPosition();
			p.y = m_last_objpos.y;
			mg_calc.mgVu0SubVector(out p,p,m_last_objpos);
			mg_calc.mgVu0Normalize(out dir,p);
		}

		m_throw_counter = GameDeltaFrame.TIMESPEED_ADJUSTRATE(75);
		info.m_pos_dir	= dir;
		return 1;
	}

	// ------------------------------
	// ダンボの状態を返す
	// ------------------------------
	public int GetObjStatus(int id = -1) {
		// The id argument is not used; the status comes from dq_ctrl's active barrel, or is 0 when
		// there is none.
		if(dq_ctrl.pGetActiveTaru() != null){
			return (int)dq_ctrl.pGetActiveTaru().GetStatus();
		}
		return 0;
	}

	// ------------------------------
	public void ResetLastObjPos() {
		mg_calc.mgZeroVector(out m_last_objpos);
	}

	// ------------------------------
	public void GetLastObjPos(out Vector3 p) {
		p = m_last_objpos;
	}

	// ------------------------------
	// フレーム進行
	// ------------------------------
	public void Step(dqCScene scene) {
		CMapParts parts;
		DQ_THROWOBJ_INFO info = m_info[0];
		
		for (int i = 0; i < THROWOBJ_INFOMAX; i++) {
			info = m_info[i];
			if (info.m_parts == null) continue;
			if (info.m_taru == null) continue;

			// An unbroken barrel waits until the shared countdown reaches zero, then is broken by
			// force and handled further in the same call.
			if (info.m_taru.GetStatus() != CTaru.BRL.BRL_BROKEN) {
				m_throw_counter--;
				if (m_throw_counter <= 0) {
					mgCMemory pMem = scene.GetWorkMemory();
					CCPoly[] pPoly = null;
					info.m_taru.Broken(pPoly, 384); //強制消滅
					pMem.Free(pPoly);
				}else{
					continue;
				}
			}

			if(info.last_id != 0){
				info.m_taru.GetPosition(out m_last_objpos);
			}

			info.counter ++;
			// counter is 0 from Entry and grows only on calls where the barrel counts as broken,
			// including the call that forces the break, so the reward is handled on the fifth such
			// call.
			if (info.counter < 5) continue;

			parts = info.m_parts;
			CTreasureManager pTreasureMan = ScriptFunc.GetTreasureManager();
			// Leaves Step entirely, so this slot and the later slots stay occupied and are tried
			// again on the next call.
			if (pTreasureMan == null) return; //どして
			
			CTreasure pTreasure;
			pTreasure = pTreasureMan.GetTreasure(parts.GetPartsID());

			if (pTreasure != null) {
			
			pTreasure.status	= CTreasure.STATUS.STATUS_DESTROY;
			int get_no	= pTreasure.item_no[0];	//入手ID
			CScenario pScen	= dq_main.SaveData.Scenario;
			bool chk_flg= pScen.GetTreasureFlag(pTreasure.save_flag);

			// A treasure that was already collected, or one whose item number is not positive, is
			// still marked destroyed but gives nothing.
			if ((!chk_flg)&&(0 < get_no)) {	//まだ取ってない
				pScen.SetTreasureFlag(pTreasure.save_flag, true);	//保存させる
				Vector3 objp;
				mg_calc.mgZeroVector(out objp);
				if (info.m_taru != null) {
					info.m_taru.GetPosition(out objp); //樽からポジはる
				}

				ThrowIconInit();
				m_draw_icon_pos = objp;

				SYSMES_INFO pSysMesInfo = new SYSMES_INFO();
				pSysMesInfo.mes_no	= -1;
				pSysMesInfo.mes_cls_no = 0;
				pSysMesInfo.item_no[0] = itemdata.GetItemNameSystemNo(get_no);

				pSysMesInfo.value[0] = get_no;
				pSysMesInfo.close_frame= 75;	//時間伸ばす
				pSysMesInfo.direct= 1;	//ダイレクトキー見る
				//書いてあるものが何か？その１ 0=アイテム 1=お金 2=なし
				switch (pTreasure.item_type[0]) 
				{
				case 0: //アイテム。
					//リストに入れる.
					//勇者の盾、ドラゼオ専用
					bool special_icon = dq_mes.IsGetItemMessageSp(get_no);

					//アイテム取得は特殊場合、装備欄に入る.
					int ITEM_NO =0;
					if (special_icon) {
						//ドラゼオの盾タイプ
						ITEM_NO = dq_main.SaveData.UserData.CheckItemBagSpace(get_no, 1);
					} else {
						//通常アイテム＋ヒット率10%アップの盾(ぬののタンガ)
						ITEM_NO = dq_main.SaveData.UserData.CheckItemBagSpace(get_no, 0);
					}

					// A special item with a returned index of 0 to 3 goes into that equipment slot
					// with message 100 plus the index, e.g. index 2 gives 102; every other item
					// goes to slot 4 with message 10.
					if (special_icon && (0 <= ITEM_NO) && (ITEM_NO < 4)){
						//特殊(盾・兜など)
						pSysMesInfo.mes_no = 100 + ITEM_NO;
						dq_main.SaveData.UserData.GetItem(ITEM_NO, (short)get_no,1);
					}else{
						//通常アイテム
						dq_main.SaveData.UserData.GetItem(4, (short)get_no,1);
						pSysMesInfo.mes_no = 10;
					}

					itemdata.GetItemNameString(get_no, ref pSysMesInfo.m_buff[0], 0);
					m_draw_icon_no	= get_no;
					break;

				case 1: //お金
					dq_main.SaveData.UserData.Money += get_no;
					pSysMesInfo.mes_no = 12;
					m_draw_icon_prg = true;
					m_draw_icon_no = 1001;
					break;
				// This case sets no message, so mes_no stays -1 and no system message is entered.
				case 2: //キラキラ
					m_draw_icon_no = 1000;
					m_draw_icon_prg = true;
					break;
				default:
					break;
				}

				dq_evboot.FindItemEntry(m_draw_icon_no, objp);
				dq_sound.SystemSePlay(15);

				if (0 < pSysMesInfo.mes_no) {
					dq_mes.EnterSystemMessInfo(pSysMesInfo);
					//システムメッセージに「?てにいれた」表示
				}

				//ログ
				if (0 < pSysMesInfo.mes_no) {
					if (pSysMesInfo.mes_no == 12) {//お金
						Debug.Log("get gold=" + pSysMesInfo.value[0]);
					}else if(pSysMesInfo.m_buff[0] != string.Empty){
						Debug.Log("get item=" + pSysMesInfo.m_buff[0]);
					}
				}else if(pTreasure.item_type[0] == 2){
					Debug.Log("get map get_item_no="+get_no);
				}
			}
			}

			info.m_parts	= null;
			info.m_taru		= null;
			info.last_id	= 0;
		}
	}

	// ------------------------------
	public void ThrowIconInit() {
		m_draw_icon_prg = false;
		m_draw_icon_pos = Vector3.zero;
	}

	// ------------------------------
	// 初期化
	// ------------------------------
	public void Initialize() {
		if (m_info == null) {
			m_info = mg_memory.NEW_TABLE<DQ_THROWOBJ_INFO>(null, THROWOBJ_INFOMAX); //addされて残り続けてるけど
		} else {
			for(int i=0;i<m_info.Length;i++){
				m_info[i].Clear();
			}
		}

		ThrowIconInit();
		m_draw_icon_no = 0;
		m_throw_counter = 0;
		ResetLastObjPos();
	}
}

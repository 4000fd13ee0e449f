/*
 * Starts a weapon trail effect when a party member's attack motion passes a set point. On each
 * call, Update checks four member indices against a static table, matching equipped weapon type,
 * current motion name and motion rate. It calls dq_btleffect.StartSwordEffect only on the frame
 * where the match first becomes true, and dat_bse keeps each member's match result between calls.
 */
using UnityEngine;

public class BTL_SWORD_EFFET
{
	private EQUIPTYPE type;			/* 剣の種類        */
	private float str;			/* 発動再生レート  */
	private int len;			/* エフェクトの長さ */
	private string name;		/* モーション名    */
	
	public
	BTL_SWORD_EFFET(EQUIPTYPE type, float str, int len, string name)
	{
		this.type = type;
		this.str  = str;
		this.len  = len;
		this.name = name;
	}

	/***************************************************/
	//キャラクタ用テーブル
	private static BTL_SWORD_EFFET[][] bse_chr = {
		new BTL_SWORD_EFFET[] {		/* キャラ 0 ヒーロー */
			new BTL_SWORD_EFFET( EQUIPTYPE.WTYPE_BUMERAN, 0.657f, 10, "攻撃１A" ),
			new BTL_SWORD_EFFET( EQUIPTYPE.WTYPE_BUMERAN, 0.510f, 11, "攻撃１B" )
		},
		null,								/* キャラ 1 アリーナ */
		null,								/* キャラ 2 クリフト */
		null,								/* キャラ 3 トルネコ */
	};

	/***************************************************/
	private static int[] bse_num = {
		bse_chr[0] == null ? 0 : bse_chr[0].Length,
		bse_chr[1] == null ? 0 : bse_chr[1].Length,
		bse_chr[2] == null ? 0 : bse_chr[2].Length,
		bse_chr[3] == null ? 0 : bse_chr[3].Length,
	};
	
	/***************************************************/
	private static int[] dat_wdt = {			/* 剣の太さ */
		96,
		96,
		80,
		80,
	};

	/***************************************************/
	private static bool[] dat_bse = new bool[4];	/* エフェクト再生中かどうか */

	/***************************************************/
	public static void
	Update(dqCScene scene)
	{
		int a, b;
		CCharacter2 hChr, eChr;
		mgCFrame hFrm, eFrm;
		
		float nowFrw;				/* 現在の再生レート */
		int eqt;					/* 剣の種類         */
		string name;				/* モーション名     */
		
		BTL_SWORD_EFFET[] bse;		/* 剣エフェクトのデータテーブル            */
		BTL_SWORD_EFFET[][] bse_dat = bse_chr;	/* キャラクタ剣エフェクトのデータテーブル  */
		
		bool flg;					/* エフェクトを発動させるかどうか          */

		//==============================================================================
		// ヒーロー / モンスター用剣エフェクトの発動
		//==============================================================================
		for (a = 0; a < 4; a++){									/* 主人公 atk */
			hChr = scene.GetCharacter( a );						/* キャラクタ atk */
			// The weapon character for member a is at scene slot 8 + 3a, which gives slots 8, 11,
			// 14 and 17.
			eChr = scene.GetCharacter( 8 + (a * 3) );						/* キャラクタ 武器 */
			if (!hChr || !eChr)	continue;
			
			hFrm = eChr.GetFrame();
			if(!hFrm) continue;
			
			nowFrw = hChr.GetNowFrameWait();						/* atkの現在のフレーム保持を取得 */
			eqt = dq_main.SaveData.UserData.CheckSwordType(a);		/* 剣の種類 */
			name = hChr.GetNowMotionName();							/* atkの再生中のモーション名を取得 */
			
			if ( name == null ) continue;							/* モーション名が取得できない場合、強制終了 */
			// A coffin state of zero or less ends the whole loop, so later members are skipped
			// this frame and keep their previous dat_bse value.
			if ( btl_pcinfo.btlPCInfo[a].GetCoffinState() <= 0 ) break;		/* 棺桶ならば抜ける */
			
			bse = null;		/* まずは初期化 */
			flg = false;
			bse = bse_dat[a];		/* atkのキャラクタIDから、発動させる剣エフェクトのテーブルを取得 */

			for (b = 0; b < bse_num[a]; b++){				/* atkに設定されている剣エフェクトの個数をチェック */
				if ((int)bse[b].type != eqt) continue;		/* 装備剣の種類をチェック */
				if (bse[b].name != name) continue;				/* 再生中のモーション名で判断 */
				// An entry matches once the rate reaches str: for the second entry, 0.50 is
				// skipped and 0.52 matches.
				if (nowFrw < bse[b].str) continue;			/* モーション位置で判断 */
				
				//--------------------------------

				flg = true;
				break;
			}
			
			// The effect fires on the rising edge only: at 0.52 with dat_bse false it starts with
			// length 11 and width 96, and at 0.55 the stored true blocks a restart.
			if (flg && !dat_bse[a]){
				/* フレームの取得 */
				eFrm = hFrm.SearchFrame( "ken01" );
				// eFrm is searched before hFrm is overwritten, since both lookups must start from
				// the weapon's root frame.
				hFrm = hFrm.SearchFrame( "ken00" );
				/* エフェクト呼び出し */
				dq_btleffect.StartSwordEffect(a, eFrm, hFrm, dat_wdt[a], bse[b].len);
			}
			
			dat_bse[a] = flg;		/* 再生中判定用変数を保存 */
		}
		
	}
};

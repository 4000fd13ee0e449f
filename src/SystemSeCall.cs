/*
 * Plays a system sound effect by name. The enum member's integer value is passed to
 * snd_mngr.sndSePlay as the sound index, alongside dq_sound.SystemSND_ID and a trailing 0.
 */
using UnityEngine;

public class SystemSeCall
{
	
	public static void Play(SystemSeId id)
	{
		// The cast passes the member's integer straight through; for example, SY_CANCEL becomes 42
		// and SY_PS2_OK becomes 0.
		snd_mngr.sndSePlay(dq_sound.SystemSND_ID,(int)id,0);
	}
	
	// システム効果音
	public	enum SystemSeId
	{
		DUMMY = -1,
		
		SY_PS2_OK,				// 0	
		SY_PS2_NG,		
		SY_COUNT,		
		SY_OPEN_SELECT,			
		SY_IMPOSSIBLE,			// 4		
		
		SY_PAGE0,		
		SY_PAGE1,		
		SY_PAGE2,		  
		SY_CHANGE_EQUIP0,		
		SY_CHANGE_EQUIP1,		//9		
		
		SY_RAISE,				// 10	
		SY_THROW,				// 11	
		SY_BREAK_BOX,	
		SY_BREAK_JAR,	
		SY_BREAK_BARREL,		// 14	
	
		SY_GET_ITEM,	
		SY_TALK_MODE,	
		SY_OPEN_TREASURE1,		// 17
		SY_OPEN_CUPBOARD,	
		SY_OPEN_CLOSET,			// 19
			
		SY_OPEN_BAG,		
		SY_TAKE_BOOK1,	
		SY_PLACED_BOOK,	
		SY_SKILL_COUNT,	
		SY_SKILL_OK,			// 24
			
		SY_CLOSE,			
		SY_OPEN_KEY,									
		/// <summary>
		/// This explicit value skips 27 to 29, so SY_OPEN_KEY stays 26 and the members after this
		/// one continue from 31.
		/// </summary>
		SY_ALCHEMY_FINISH = 30,				
  		SY_OPEN_MAP,		// 31
	
		SY_EXCLAMATION,		
		SY_MOVE,			
		SY_STRUCK_BARREL,	
		SY_HUNT_JAR,		
		SY_WRITE_MAP,		// 36	
  
		SY_EAT_FRUIT,		
		SY_TAKE_BOOK2,		
		SY_OPEN_TREASURE2,		
		SY_PS2_CURSOR,		// 40	
	
		SY_OK,		// 41	
		SY_CANCEL,		
		SY_NG,
		SY_CURSOR,
		
		// 画面用の名前（同じ音を鳴らす）
		APPLY			= SY_OK,
		NO				= SY_NG,
		DISABLE_BUTTON	= SY_IMPOSSIBLE,	// 押せないボタン
		SHOP_CALC_NUM	= SY_COUNT,		// 電卓の数字
	}
}

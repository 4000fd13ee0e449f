using UnityEngine;

public partial class CMonsterAI : CppClass {

	protected delegate bool AIfunc();

	protected void _eraseStillMosyasu() {
		for( int i=0; i<6; i++ ) m_cChar[i]=0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == 0xFFFF ) break;
			curAC.mark_prev = curAC.mark;
			if( !curAC.mark ) continue;
			BTL_CHARA_INFO curBCI = curAC.pCharInfo;
			if( !curBCI ) break;
			ACTION_CHAR_LIST subAC = m_head;
			while( subAC.nextQueue ) {
				subAC = subAC.nextQueue;
				if( subAC.priorityQueue == 0xFFFF ) break;
				BTL_CHARA_INFO subBCI = subAC.pCharInfo;
				if( !subBCI ) break;			// リストの終端
				if( (int)subBCI.IsMosyasu() == curBCI.unit_id ) {
					curAC.mark = false;
				}
			}
			m_cChar[curAC.priorityQueue >> 8]++;
		}
	}

	protected void _eraseTameLevelZero() {
		for( int i=0; i<6; i++ ) m_cChar[i]=0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == 0xFFFF ) break;
			curAC.mark_prev = curAC.mark;
			if( !curAC.mark ) continue;
			if( dq_monster_ai._g_getTameLevel(curAC.pCharInfo) == 0 ) {
				curAC.mark = false;
				continue;
			}
			m_cChar[curAC.priorityQueue >> 8]++;
		}
	}
	protected void _eraseTameLevel_GE_N(int n) {
		for( int i=0; i<6; i++ ) m_cChar[i]=0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == 0xFFFF ) break;
			curAC.mark_prev = curAC.mark;
			if( !curAC.mark ) continue;
			if( dq_monster_ai._g_getTameLevel(curAC.pCharInfo) >= n ) {
				curAC.mark = false;
				continue;
			}
			m_cChar[curAC.priorityQueue >> 8]++;
		}
	}

	protected void _eraseTameLevelMax() {
		for( int i=0; i<6; i++ ) m_cChar[i]=0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == 0xFFFF ) break;
			curAC.mark_prev = curAC.mark;
			if( !curAC.mark ) continue;
			if( dq_monster_ai._g_getTameLevel(curAC.pCharInfo) >= 4 ) {
				curAC.mark = false;
				continue;
			}	
			m_cChar[curAC.priorityQueue >> 8]++;
		}
	}

	protected void _eraseTameLevelNearMax() {
		for( int i=0; i<6; i++ ) m_cChar[i]=0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == 0xFFFF ) break;
			curAC.mark_prev = curAC.mark;
			if( !curAC.mark ) continue;
			if( dq_monster_ai._g_getTameLevel(curAC.pCharInfo) >= 3 ) {
				curAC.mark = false;
				continue;
			}	
			m_cChar[curAC.priorityQueue >> 8]++;
		}
	}

	private struct ai_prm_pair_for_checkStatusRecovery_forTurnEnd {
		public long bs;
		public int  si;
		public ai_prm_pair_for_checkStatusRecovery_forTurnEnd( long b_, int s_ ) {
			bs = b_;
			si = s_;
		}
	}

	protected enum CHAR_E {
		MARK = 0,
		EXIST,
		ALIVE,
	}
}

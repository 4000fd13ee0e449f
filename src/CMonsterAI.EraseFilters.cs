/*
 * Narrows a linked list of battle characters by per-entry mark flags, then picks a target for the
 * owning monster's action. Each _erase filter walks from m_head's successor up to the END entry.
 * It copies mark into mark_prev, clears the marks that meet its condition and recounts the
 * survivors per group (priorityQueue >> 8) into m_cChar. _undoMarks brings back that one saved
 * level. The second checks chain filters, test the resulting counts, and then call a chooser that
 * writes the target ids into the owner's ai_params. Filters only ever remove marks, so a check
 * that needs the whole list again calls _markAllChar first.
 */
using UnityEngine;

public partial class CMonsterAI : CppClass {

	/// <summary>
	/// Same shape as the parameterless bool _2ndchk_ methods.
	/// </summary>
	protected delegate bool AIfunc();

	/// <summary>
	/// A marked entry is unmarked when any listed entry's IsMosyasu() equals its unit_id. The inner
	/// walk covers the whole list, including the entry itself.
	/// </summary>
	protected void _eraseStillMosyasu() {
		for( int i=0; i<6; i++ ) m_cChar[i]=0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
			curAC.mark_prev = curAC.mark;
			if( !curAC.mark ) continue;
			BTL_CHARA_INFO curBCI = curAC.pCharInfo;
			// An entry without character info ends the whole walk, so later entries keep their
			// marks, are not counted and have mark_prev left unsaved.
			if( !curBCI ) break;
			ACTION_CHAR_LIST subAC = m_head;
			while( subAC.nextQueue ) {
				subAC = subAC.nextQueue;
				if( subAC.priorityQueue == ACTION_PRIORITY.END ) break;
				BTL_CHARA_INFO subBCI = subAC.pCharInfo;
				if( !subBCI ) break;			// リストの終端
				if( subBCI.IsMosyasu() == curBCI.unit_id ) {
					curAC.mark = false;
				}
			}
			// The high byte of priorityQueue is the group slot, which must fall in 0 to 5 for
			// m_cChar.
			if( curAC.mark ) m_cChar[curAC.priorityQueue >> 8]++;
		}
	}

	protected void _eraseTameLevelZero() {
		for( int i=0; i<6; i++ ) m_cChar[i]=0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
			curAC.mark_prev = curAC.mark;
			if( !curAC.mark ) continue;
			if( dq_monster_ai._g_getTameLevel(curAC.pCharInfo) == 0 ) {
				curAC.mark = false;
				continue;
			}
			m_cChar[curAC.priorityQueue >> 8]++;
		}
	}
	/// <summary>
	/// Keeps tame levels below n; with n = 2, levels 0 and 1 stay marked.
	/// </summary>
	protected void _eraseTameLevel_GE_N(int n) {
		for( int i=0; i<6; i++ ) m_cChar[i]=0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
			curAC.mark_prev = curAC.mark;
			if( !curAC.mark ) continue;
			if( dq_monster_ai._g_getTameLevel(curAC.pCharInfo) >= n ) {
				curAC.mark = false;
				continue;
			}
			m_cChar[curAC.priorityQueue >> 8]++;
		}
	}

	/// <summary>
	/// Same as _eraseTameLevel_GE_N(4).
	/// </summary>
	protected void _eraseTameLevelMax() {
		for( int i=0; i<6; i++ ) m_cChar[i]=0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
			curAC.mark_prev = curAC.mark;
			if( !curAC.mark ) continue;
			if( dq_monster_ai._g_getTameLevel(curAC.pCharInfo) >= 4 ) {
				curAC.mark = false;
				continue;
			}	
			m_cChar[curAC.priorityQueue >> 8]++;
		}
	}

	/// <summary>
	/// Same as _eraseTameLevel_GE_N(3).
	/// </summary>
	protected void _eraseTameLevelNearMax() {
		for( int i=0; i<6; i++ ) m_cChar[i]=0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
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

	/// <summary>
	/// Chooses what _isCharOf tests: MARK reads the mark flag, EXIST checks target-side membership,
	/// and any other value checks target side and alive.
	/// </summary>
	protected enum CHAR_E {
		MARK = 0,
		EXIST,
		ALIVE,
	}

	// ---- target filters: the list's marks narrowed down, then a target chosen among them ----

	// damage the owner's attack would do to each listed character, by m_aCharList index
	private int[] m_aCalcDamage = new int[32];

	// the owner is set and every listed character marked
	protected void _2ndchk_Init(BTL_CHARA_INFO pCharInfo) {
		// Must run before any filter or chooser, because _getSide and the owner comparisons read
		// m_pOwn.
		m_pOwn = pCharInfo;
		_markAllChar();
	}

	protected void _markAllChar() {
		for( int i=0; i<6; i++ ) m_cChar[i]=0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
			curAC.mark_prev = curAC.mark;
			// The old mark is saved so that _undoMarks can take this step back as well.
			curAC.mark = true;
			m_cChar[curAC.priorityQueue >> 8]++;
		}
	}

	// the last filter is taken back
	protected void _undoMarks() {
		for( int i=0; i<6; i++ ) m_cChar[i]=0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
			// Only one level is kept: every filter overwrites mark_prev and this method leaves it
			// alone, so a second call changes nothing.
			curAC.mark = curAC.mark_prev;
			if( curAC.mark ) m_cChar[curAC.priorityQueue >> 8]++;
		}
	}

	// the side the action aims at: _playerSide (groups 0, 1) or _monsterSide (groups 2 to 5)
	protected int _getSide() {
		// Group ids 0 and 1 are the player side.
		int own = ( (int)m_pOwn.group_id < 2 ) ? _playerSide : _monsterSide;
		TARGET_DIR dir = m_pOwn.ai_params.direction;
		// SIDE and ME aim at the owner's own side; any other direction gives 1 - own.
		if( dir == TARGET_DIR.SIDE || dir == TARGET_DIR.ME ) return own;
		return 1 - own;
	}

	private bool _isTargetSide(ACTION_CHAR_LIST pList) {
		int group = (int)pList.pCharInfo.group_id;
		// Membership is read from group_id, while m_cChar groups entries by priorityQueue >> 8.
		return ( _getSide() == _playerSide ) ? ( group >= 0 && group <= 1 ) : ( group >= 2 && group <= 5 );
	}

	private bool _isAliveTargetSide(ACTION_CHAR_LIST pList) {
		return ( _getSide() == _playerSide ) ? _isAlivePlayerSide(pList) : _isAliveMonsterSide(pList);
	}

	private delegate bool EraseCond(ACTION_CHAR_LIST pList);

	// every marked character that meets cond loses its mark; m_cChar counts what is left by group
	private void _eraseIf(EraseCond cond) {
		for( int i=0; i<6; i++ ) m_cChar[i]=0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
			curAC.mark_prev = curAC.mark;
			// An unmarked entry stays unmarked, so chained filters can only narrow the set.
			if( !curAC.mark ) continue;
			if( cond(curAC) ) {
				curAC.mark = false;
				continue;
			}
			m_cChar[curAC.priorityQueue >> 8]++;
		}
	}

	// keeps the target side only
	protected void _eraseTargetSide() {
		_eraseIf( p => !_isTargetSide(p) );
	}

	// keeps the living of the target side
	protected void _eraseDeadTargetSide() {
		_eraseIf( p => !_isTargetSide(p) || !_isAliveTargetSide(p) );
	}

	// keeps the dead of the target side (to revive)
	protected void _eraseAliveTargetSide() {
		_eraseIf( p => !_isTargetSide(p) || _isAliveTargetSide(p) );
	}

	protected void _eraseMyself() {
		// A reference comparison against the owner.
		_eraseIf( p => p.pCharInfo == m_pOwn );
	}

	protected void _eraseGroup(int group) {
		_eraseIf( p => (int)p.pCharInfo.group_id == group );
	}

	protected void _eraseStatusOn(long mask) {
		// Erased if any bit of mask is set; _eraseStatusOff erases when none is.
		_eraseIf( p => ( dq_monster_ai._g_getCurrentStatus(p.pCharInfo) & mask ) != 0 );
	}

	protected void _eraseStatusOff(long mask) {
		_eraseIf( p => ( dq_monster_ai._g_getCurrentStatus(p.pCharInfo) & mask ) == 0 );
	}

	protected void _eraseSubstatusOn(int slot, ACTION_SUBSTATUS_E substatus) {
		_eraseIf( p => p.pCharInfo.GetSubState(slot) == substatus );
	}

	// HP を満タンの者
	protected void _eraseHPFine() {
		_eraseIf( p => dq_monster_ai._g_getCurrentHP(p.pCharInfo) >= dq_monster_ai._g_getMaxHP(p.pCharInfo) );
	}

	protected void _eraseHP_GE_Half() {
		// With max 100, an HP of 50 gives 100 >= 100 and is erased, while 49 gives 98 and stays.
		_eraseIf( p => dq_monster_ai._g_getCurrentHP(p.pCharInfo) * 2 >= dq_monster_ai._g_getMaxHP(p.pCharInfo) );
	}

	// HP が最大の num/den 以上の者
	protected void _eraseHP_GE_percent_of_max(int num, int den) {
		// For (1, 3) with max 90, an HP of 30 gives 90 >= 90 and is erased, while 29 gives 87 and
		// stays.
		_eraseIf( p => dq_monster_ai._g_getCurrentHP(p.pCharInfo) * den >= dq_monster_ai._g_getMaxHP(p.pCharInfo) * num );
	}

	protected void _eraseMPZero() {
		_eraseIf( p => dq_monster_ai._g_getCurrentMP(p.pCharInfo) <= 0 );
	}

	// これ以上下がらない / 上がらない守備力・素早さ
	protected void _eraseDefenceZero() {
		_eraseIf( p => dq_monster_ai._g_getCurrentDefence(p.pCharInfo) <= 0 );
	}

	protected void _eraseDefenceMax() {
		// The limit is twice the base defence, from _getLimitDefence.
		_eraseIf( p => dq_monster_ai._g_getCurrentDefence(p.pCharInfo) >= _getLimitDefence(p.pCharInfo) );
	}

	protected void _eraseDefenceHigh() {
		// Erased when current defence is above base; _eraseDefenceNoUped erases the rest.
		_eraseIf( p => dq_monster_ai._g_getCurrentDefence(p.pCharInfo) > dq_monster_ai._g_getDefence(p.pCharInfo) );
	}

	protected void _eraseDefenceNoUped() {
		_eraseIf( p => dq_monster_ai._g_getCurrentDefence(p.pCharInfo) <= dq_monster_ai._g_getDefence(p.pCharInfo) );
	}

	// ルカニを重ねても下がらない者（守備力が元の半分以下）
	protected void _eraseRukaniMax() {
		// With a base of 40, a current 20 gives 40 <= 40 and is erased, while 21 stays.
		_eraseIf( p => dq_monster_ai._g_getCurrentDefence(p.pCharInfo) * 2 <= dq_monster_ai._g_getDefence(p.pCharInfo) );
	}

	protected void _eraseAgilityZero() {
		_eraseIf( p => dq_monster_ai._g_getCurrentAgility(p.pCharInfo) <= 0 );
	}

	protected void _eraseAgilityMax() {
		// With a base agility of 30, a current 60 is erased and 59 stays.
		_eraseIf( p => dq_monster_ai._g_getCurrentAgility(p.pCharInfo) >= dq_monster_ai._g_getAgility(p.pCharInfo) * 2 );
	}

	protected void _eraseAgilityNoUped() {
		_eraseIf( p => dq_monster_ai._g_getCurrentAgility(p.pCharInfo) <= dq_monster_ai._g_getAgility(p.pCharInfo) );
	}

	// 守備力の上限は元の2倍
	protected int _getLimitDefence(BTL_CHARA_INFO pCharInfo) {
		return dq_monster_ai._g_getDefence(pCharInfo) * 2;
	}

	// the owner's attack on each marked character: power / 2 - defence / 4
	protected void _calcDamage() {
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
			// Computed for every listed entry, marked or not. With power 100 and defence 60 this
			// is 50 - 15 = 35; with power 20 and defence 100 it is -15, which is stored as 0.
			int dmg = dq_monster_ai._g_getCurrentPower(m_pOwn) / 2 - dq_monster_ai._g_getCurrentDefence(curAC.pCharInfo) / 4;
			// The & 31 keeps the slot inside the 32-entry array.
			m_aCalcDamage[System.Array.IndexOf(m_aCharList, curAC) & 31] = ( dmg > 0 ) ? dmg : 0;
		}
	}

	// keeps the ones left with the least HP after the calculated damage
	protected void _eraseHP_GT_Min() {
		// Reads m_aCalcDamage, so _calcDamage must run first, or the values left from an earlier
		// run are used.
		int min = int.MaxValue;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
			// Only marked entries set the minimum. With none marked, min stays int.MaxValue and
			// the erase pass finds nothing to clear.
			if( curAC.mark && _restHP(curAC) < min ) min = _restHP(curAC);
		}
		// Ties all survive: rest HP values of 12, 5 and 5 give a minimum of 5 and keep two
		// entries.
		_eraseIf( p => _restHP(p) > min );
	}

	private int _restHP(ACTION_CHAR_LIST pList) {
		// Can be negative when the damage exceeds the current HP.
		return dq_monster_ai._g_getCurrentHP(pList.pCharInfo) - m_aCalcDamage[System.Array.IndexOf(m_aCharList, pList) & 31];
	}

	/// <summary>
	/// Counts every entry up to END that matches kind, not only marked ones.
	/// </summary>
	protected int _getTargetCharCount(CHAR_E kind) {
		int count = 0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
			if( _isCharOf(curAC, kind) ) count++;
		}
		return count;
	}

	protected int _getTargetGroupCount(CHAR_E kind) {
		// Each group slot from priorityQueue >> 8 is counted once, however many entries match.
		bool[] found = new bool[6];
		int count = 0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
			int group = curAC.priorityQueue >> 8;
			if( !found[group] && _isCharOf(curAC, kind) ) {
				found[group] = true;
				count++;
			}
		}
		return count;
	}

	private bool _isCharOf(ACTION_CHAR_LIST pList, CHAR_E kind) {
		switch( kind ) {
		case CHAR_E.MARK:	return pList.mark;
		case CHAR_E.EXIST:	return _isTargetSide(pList);
		default:			return _isTargetSide(pList) && _isAliveTargetSide(pList);
		}
	}

	protected bool _isFoundChar(GROUP_ID groupId, int groupListId) {
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
			// Only a marked entry matching both ids counts.
			if( curAC.mark && curAC.pCharInfo.group_id == groupId && curAC.pCharInfo.group_list_id == groupListId ) return true;
		}
		return false;
	}

	// the n-th marked character (in queue order), or null
	private ACTION_CHAR_LIST _getMarkedChar(int n, int group) {
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
			// A group of -1 accepts any group. n counts matches from 0, so n = 2 returns the third
			// one.
			if( !curAC.mark || ( group >= 0 && (curAC.priorityQueue >> 8) != group ) ) continue;
			if( n-- == 0 ) return curAC;
		}
		return null;
	}

	private void _setTarget(ACTION_CHAR_LIST pList) {
		// Only the target ids are written; action_id and direction are left as they were.
		m_pOwn.ai_params.target_group_id = pList.pCharInfo.group_id;
		m_pOwn.ai_params.target_group_list_id = pList.pCharInfo.group_list_id;
	}

	// the whole target side: its first marked (else listed) character stands for it
	protected void _chooseSide() {
		ACTION_CHAR_LIST pList = _getMarkedChar(0, -1);
		if( pList == null ) {
			// The fallback rebuilds the marks, discarding the caller's filtering and its saved
			// mark_prev.
			_markAllChar();
			_eraseTargetSide();
			pList = _getMarkedChar(0, -1);
		}
		if( pList != null ) {
			_setTarget(pList);
		} else {
			// With no entry on the target side at all, the side's first group is chosen with list
			// id -1.
			m_pOwn.ai_params.target_group_id = ( _getSide() == _playerSide ) ? GROUP_ID.HEROES : GROUP_ID.MONSTERS1;
			m_pOwn.ai_params.target_group_list_id = -1;
		}
	}

	// a group with a marked character, each group alike
	protected void _chooseRandomGroup() {
		int count = _getTargetGroupCount(CHAR_E.MARK);
		if( count <= 0 ) return;
		// With 3 marked groups, a draw of 0.7 gives 2 (2.1 truncated), which is the third marked
		// group in slot order.
		int n = (int)( mg_calc.mgRnd() * count );
		for( int group = 0; group < 6; group++ ) {
			// Groups are taken in the same priorityQueue slots that _getTargetGroupCount counts,
			// so n stays within the groups found here.
			ACTION_CHAR_LIST pList = _getMarkedChar(0, group);
			if( pList == null ) continue;
			if( n-- == 0 ) {
				_setTarget(pList);
				return;
			}
		}
	}

	// a marked character, each alike
	protected void _chooseRandomChar() {
		int count = _getTargetCharCount(CHAR_E.MARK);
		if( count <= 0 ) return;
		// With 5 marked entries, a draw of 0.5 gives index 2, which is the third marked entry in
		// queue order.
		ACTION_CHAR_LIST pList = _getMarkedChar((int)( mg_calc.mgRnd() * count ), -1);
		if( pList != null ) _setTarget(pList);
	}

	// ---- second checks of the later actions ----

	// never chosen
	protected bool _2ndchk_not_select() {
		return false;
	}

	// calls its own kind only while it is the last of its side
	protected bool _2ndchk_yobi_doushu_C_forNK() {
		return _2ndchk_yobi_doushu_B_forNK();
	}

	// confusion on a group (N) / over a reflecting one too (K)
	protected bool _2ndchk_medapanima_forN() {
		return _2ndchk_medapani_forP_forN();
	}

	protected bool _2ndchk_medapanima_forK() {
		return _2ndchk_medapani_forP_forK();
	}

	// MP to a living companion with MP spent
	protected bool _2ndchk_mahoageru_forNK() {
		_eraseDeadTargetSide();
		_eraseMyself();
		// Entries whose current MP has reached sts_param.mp[0] are erased.
		_eraseIf( p => dq_monster_ai._g_getCurrentMP(p.pCharInfo) >= p.pCharInfo.sts_param.mp[0] );
		if( _getTargetCharCount(CHAR_E.MARK) > 0 ) {
			_chooseRandomChar();
			return true;
		}
		return false;
	}

	// the whole side, while someone there is still without the status (bit)
	private bool _2ndchk_side_status_off(long bit) {
		_eraseDeadTargetSide();
		_eraseStatusOn(bit);
		// One living target still lacking the bit is enough to take the whole side.
		if( _getTargetCharCount(CHAR_E.MARK) > 0 ) {
			_chooseSide();
			return true;
		}
		return false;
	}

	protected bool _2ndchk_pesukatore_forNK() {
		// The status enum value is a bit position, shifted into the 64-bit mask.
		return _2ndchk_side_status_off(1L << (int)ACTION_STATUS_E.PESUKATORE);
	}

	protected bool _2ndchk_dodesugaten_forNK() {
		return _2ndchk_side_status_off(1L << (int)ACTION_STATUS_E.DODESUGATEN);
	}

	protected bool _2ndchk_devine_spell_forNK() {
		_eraseDeadTargetSide();
		_eraseStatusOn(1L << (int)ACTION_STATUS_E.DIVINE_SPELL);
		// Marked groups are counted here rather than characters, since a whole group is drawn.
		if( _getTargetGroupCount(CHAR_E.MARK) > 0 ) {
			_chooseRandomGroup();
			return true;
		}
		return false;
	}

	// a cold smile on one whose tension is up
	protected bool _2ndchk_cold_smile_forNK() {
		_eraseDeadTargetSide();
		_eraseTameLevelZero();
		if( _getTargetCharCount(CHAR_E.MARK) > 0 ) {
			_chooseRandomChar();
			return true;
		}
		return false;
	}

	// four of its own kind in its group merge into one
	protected bool _2ndchk_4tai_gattai_forNK() {
		// Counts every living entry, not only marked ones, that shares unit_id and group_id with
		// the owner, and the owner itself is among them. The owner plus three such allies reaches
		// 4.
		int num = 0;
		ACTION_CHAR_LIST curAC = m_head;
		while( curAC.nextQueue ) {
			curAC = curAC.nextQueue;
			if( curAC.priorityQueue == ACTION_PRIORITY.END ) break;
			BTL_CHARA_INFO info = curAC.pCharInfo;
			// Entries without character info or with HP at or below 0 are skipped.
			if( !info || info.GetHp() <= 0 ) continue;
			if( info.unit_id == m_pOwn.unit_id && info.group_id == m_pOwn.group_id ) num++;
		}
		if( num >= 4 ) {
			// The target is left to _2ndchk_jibun_1.
			_2ndchk_jibun_1();
			return true;
		}
		return false;
	}
}

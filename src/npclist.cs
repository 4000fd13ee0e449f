/*
 * Keeps a static linked list of built village NPC data, with one CNpcBaseList node per
 * VILLAGER_DATA_STR, found by reference equality. BuildNpcList builds a node from a read buffer
 * only when none exists for that data, then copies it onto a character, so models that share data
 * are built once. The size helpers estimate the kilobytes this needs. DeleteNpcList unlinks nodes
 * whose DeleteChara reports 2.
 */
using UnityEngine;

using Random = System.Random;
using System.Collections.Generic;

public static class npclist
{
	public static CList<CNpcBaseList>	pNpcList = null;

	public static CList<CNpcBaseList> GetNpcList() { return pNpcList; }

	public static void InitializeNpcList()
	{
		pNpcList = null;
	}

	public static int DeleteNpcList(int del_type, int id)
	{
		int ret = 0;

		CList<CNpcBaseList> lstop = GetNpcList();
		while (lstop) {
			CNpcBaseList pinfo = lstop.pGetData();

			// next is taken before any removal, so the walk continues past a node that gets
			// unlinked.
			CList<CNpcBaseList> next = lstop.GetNext();
			if (pinfo) {
				int is_del = pinfo.DeleteChara(del_type, id);
				if (is_del == 1) {
					ret = 1;
				}
				if (is_del == 2) {
					// Remove's result becomes the new head. A null head means the list is empty,
					// so it is reset and the walk stops. ret ends as the code of the last node
					// that reported 1 or 2.
					pNpcList	= lstop.Remove();
					ret = 2;
					if (pNpcList == null) {
						InitializeNpcList();
						break;
					}
				}
			}

			lstop = next;
		}

		return ret;
	}


	public static CNpcBaseList CheckBuildedNpcList(VILLAGER_DATA_STR m_info)
	{
		if (!m_info) {
			return null;
		}
		CList<CNpcBaseList> pnpclist = GetNpcList();
		while (pnpclist) {
			CNpcBaseList	info = pnpclist.pGetData();
			// Matches by reference, so an equal but separate VILLAGER_DATA_STR is not found.
			if (ReferenceEquals(info.m_info, m_info)) {
				return info;
			}

			pnpclist = pnpclist.GetNext();
		}

		return null;
	}


	public static void UpdateNPCSoundID(dqCScene scene)
	{
		CList<CNpcBaseList> pnpclist = GetNpcList();
		while (pnpclist) {
			CNpcBaseList info = pnpclist.pGetData();
			if (info) {
				CList<CNpcListInfo> npclist = info.pGetRefList();
				while (npclist) {
					CNpcListInfo ninfo = npclist.pGetData();
					CCharacter2 chara = scene.GetCharacter(ninfo.chara_id);
					if (chara) {
						chara.SetExSoundID(dq_fieldmap.GetFieldNPCSndID());
						// Every listed character gets the field NPC sound id, and only placed
						// animals also get it as their footstep sound.
						if (npcload.IsPlacedAnimal(ninfo.unique_id)) {
							chara.SetFootSeID(dq_fieldmap.GetFieldNPCSndID());
						}
					}

					npclist = npclist.GetNext();
				}
			}

			pnpclist = pnpclist.GetNext();
		}
	}

	/// <summary>
	/// 村人ＮＰＣリスト構築に必要なメモリサイズを返す
	/// type =0 常駐リスト
	/// type =1 ビルドリスト
	/// </summary>
	public static int _get_npclist_needsize(VILLAGER_DATA_STR m_info, int type)
	{
		int sz = 0;

		if (type == 0) {
			sz	= 20 + m_info.copy_size * 1024;
		}
		if (type == 1) {
			sz	= 532 + m_info.build_size * 1024;
		}
		// Integer division followed by +1 rounds up, and also adds one on exact multiples. Type 0
		// with copy_size 10 gives 10260/1024 = 10, then 11. Any other type yields 1.
		sz	/= 1024; sz++;

		return sz;
	}

	public static int CheckNeedBuildNPCSize(VILLAGER_DATA_STR m_info)
	{
		int sz = 0;

		CNpcBaseList info = CheckBuildedNpcList(m_info);
		if (info) {
			sz = 20 + m_info.copy_size * 1024;
		} else {
			// 552 is the 20 and 532 of _get_npclist_needsize added together, since both lists are
			// needed when nothing is built yet. For example, build_size 10 and copy_size 5 give
			// 552 + 10240 + 5120 + 576 = 16488, which becomes 17.
			sz = 552 + m_info.build_size * 1024 + m_info.copy_size * 1024;
		}
	
		sz += 576;	// パーティー台詞リスト用バッファサイズ

		sz	/= 1024;
		sz++;

		return sz;
	}

	public static int BuildNpcList(mgCMemory[] stack_mem, CCharacter2 dst, CNpcListInfo npcInfo, VILLAGER_DATA_STR m_info, FileBytePtr read_buff, mgCMemory work_mem)
	{
		if (stack_mem == null || !dst || !m_info || !read_buff || !work_mem) {
			UnityEngine.Debug.LogError("BuildNpcList ArgERROR\n");
			return 0;
		}

		// stack_mem[0] receives the shared build and stack_mem[1] each copy, so the array needs
		// two entries. The build step is skipped when this data is already built.
		CNpcBaseList	pbuild	= CheckBuildedNpcList(m_info);
		if (!pbuild) {
			AddBuildNpcList(stack_mem[0], m_info, read_buff, work_mem);
		}

		return  CopyBuildNpcList(stack_mem[1], dst, npcInfo, m_info);
	}

	public static void DebugNPCList(string str)
	{

	}

	/// <summary>
	/// 村人ＮＰＣリストにビルド後の情報を作成してスタック
	/// </summary>
	public static int AddBuildNpcList(mgCMemory stack_mem, VILLAGER_DATA_STR model_info, FileBytePtr read_buff, mgCMemory work_mem)
	{
		if (!stack_mem || !model_info || !read_buff) {
			return 0;
		}

		CList<CNpcBaseList> pnewlist = mg_memory.NEW<CList<CNpcBaseList>>((mgCStack)(object)stack_mem);
		if (!pnewlist) {
			return 0;
		}
		pnewlist.Initialize();
		pnewlist.pGetData().Initialize();
		// The new node is linked in, at the tail, before BuildChara runs.
		if (!pNpcList) {
			pNpcList = pnewlist;
		} else {
			pNpcList.AddLast(pnewlist);
		}

		return pnewlist.pGetData().BuildChara(stack_mem, model_info, read_buff, work_mem);
	}

	/// <summary>
	/// 村人ＮＰＣリストの情報を元に、指定されているキャラクタ情報へＣｏｐｙする
	/// </summary>
	public static int CopyBuildNpcList(mgCMemory stack_mem, CCharacter2 dst, CNpcListInfo npcInfo, VILLAGER_DATA_STR m_info)
	{
		if (!stack_mem || !dst || !m_info) {
			UnityEngine.Debug.LogError("CopyBuildNpcList Arg ERROR\n");
			return 0;
		}

		CNpcBaseList pinfo = CheckBuildedNpcList(m_info);
		if (pinfo) {
			// Returns 0 when no node has been built for m_info.
			return pinfo.CopyChara(stack_mem, dst, npcInfo);
		}

		return 0;
	}
}

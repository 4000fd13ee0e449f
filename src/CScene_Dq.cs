/*
 * Gives generic access to slot state by SCNID and ID through GetData, along with the control
 * character ID and the scene-wide draw attribute bits. Lookups that find no slot return defaults
 * such as false, NONE or nothing. For character slots, SetActive and ResetActive also show or hide
 * the Unity object. SetLayer sets the layer on the model object and on every transform below it.
 */
using UnityEngine;

partial class CScene
{
	#region 制御関数
	/***
		制御関数

		@param	なし
		@return	制御キャラクタID
	***/
	public int GetControlCharaID()
	{
		return ControlCharaID;
	}

	/***
		制御関数

		@param	なし
		@return	制御キャラクタ
	***/
	public CCharacter2 GetControlChara()
	{
		// The -1 that InitObject sets gives null here.
		return GetCharacter(GetControlCharaID());
	}

	/***
		制御関数

		@param	id
		@return	なし
	***/
	public void SetControlCharaID(int id)
	{
		ControlCharaID = id;
	}
	#endregion


	/***
		制御関数

		@param	add_attr
						f
		@retval	なし
	***/
	public void SetSceneDrawAttr(int add_attr, bool f)
	{
		// add_attr may hold several bits. True ORs them in and false clears exactly those bits, so
		// an attribute of 0b0110 with add_attr 0b0010 and false gives 0b0100.
		if(f == true)
		{
			SceneDrawAttr |= add_attr;
		}
		else
		{
			SceneDrawAttr &= ~add_attr;
		}
	}

	/***
		制御関数

		@param	なし
		@retval	描画属性
	***/
	public int GetSceneDrawAttr()
	{
		return SceneDrawAttr;
	}



	public bool IsActive(SCNID obj_id, int id)
	{
		CSceneData data = GetData(obj_id, id);
		if (!data)
		{
			return false;
		}
		return data.IsActive();
	}

	public void SetActive(SCNID obj_id, int id)
	{
		CSceneData data = GetData(obj_id, id);
		if (!data)
		{
			return;
		}
		data.SetActive();

		if (obj_id == SCNID.CHARA)
		{
			CCharacter2 chara = GetCharacter(id);
			if (( chara ) && (chara.unityCharacter != null))
			{
				chara.unityCharacter.SetActive(true);
			}else{
			}
		}
	}

	public void ResetActive(SCNID obj_id, int id)
	{
		CSceneData data = GetData(obj_id, id);
		if (!data)
		{
			return;
		}
		data.ResetActive();

		if (obj_id == SCNID.CHARA)
		{
			CCharacter2 chara = GetCharacter(id);
			if ((chara) && (chara.unityCharacter != null))
			{
				chara.unityCharacter.SetActive(false);
			}
			else
			{
			}
		}
	}

	public void SetStatus(SCNID obj_id, int id, SCN_ST st)
	{
		CSceneData data = GetData(obj_id, id);
		if (!data)
		{
			return;
		}
		data.SetStatus(st);
	}

	public void ResetStatus(SCNID obj_id, int id, SCN_ST st)
	{
		CSceneData data = GetData(obj_id, id);
		if (!data)
		{
			return;
		}
		data.ResetStatus(st);
	}

	public SCN_ST GetStatus(SCNID obj_id, int id)
	{
		CSceneData data = GetData(obj_id, id);
		if (!data)
		{
			return SCN_ST.NONE;
		}
		return data.GetStatus();
	}

	public void SetType(SCNID obj_id, int id, SCN_TYPE type)
	{
		CSceneData data = GetData(obj_id, id);
		if (!data)
		{
			return;
		}
		data.SetType(type);
	}
	public SCN_TYPE GetType(SCNID obj_id, int id)
	{
		CSceneData data = GetData(obj_id, id);
		if (!data)
		{
			return SCN_TYPE.NONE;
		}
		return data.GetType();
	}


	public void SetLayer(SCNID obj_id, int id, int layer)
	{
		CSceneData data = GetData(obj_id, id);
		if (!data)
		{
			return;
		}
		// Only character slots change layer, and other SCNID values are looked up and then left
		// alone.
		if (obj_id == SCNID.CHARA)
		{
			CCharacter2 chara = GetCharacter(id);
			if ((chara) && (chara.unityCharacter != null))
			{
				chara.unityCharacter.modelObject.layer = layer;
				SetLayerChild(chara.unityCharacter.modelObject.transform, layer);
			}
		}
	}
	/// <summary>
	/// Recurses depth first so that every descendant takes the layer, not only the direct children.
	/// The parent object itself is set by the caller.
	/// </summary>
	public void SetLayerChild(Transform parent, int layer)
	{
		int child_num = parent.childCount;
		for (int j = 0; j < child_num; j++)
		{
			Transform child = parent.GetChild(j);
			child.gameObject.layer = layer;
			if(child.childCount > 0)
			{
				SetLayerChild(child, layer);
			}
		}
	}
}

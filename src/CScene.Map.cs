using UnityEngine;

partial class CScene
{
	#region マップ, タイムゾーン, スカイ

	/***
		マップの削除

			@param	id マップID
							del_other 他データの削除
			@retval	失敗
	***/
	public bool DeleteMap(int id, bool del_other = true)
	{
		CSceneMap scene_data = GetSceneMap(id);
		if (!scene_data)
		{
			return false;
		}
		CMap map = GetMap(id);
		if (!map)
		{
			return false;
		}

		UnityMain.instance.mapManager.Delete(map.unityMap);
		map.unityMap = null;
		scene_data.InitSceneData();
		map.Initialize();

		if (del_other == false)
		{
			return true;
		}

		return true;
	}

	/***
		マップの割り当て

			@param	id マップID
							map マップ
							name 名称
			@retval	(>=0)	スセットされたマップID
						(int)retcode スセットされたコード
						リソースは存在するがセットされていない場合
	***/
	public int AssignMap(int id, CMap map, string name = null)
	{
		
		if (id < 0)
		{
			//空いているマップを検索
			for (int i = 0; i < MapNum; i++)
			{
				CSceneMap scene_data = GetSceneMap(i);
				if (!scene_data)
				{
					continue;
				}
				if (scene_data.IsEmpty())
				{
					id = i;
					break;
				}
			}
			if (id < 0)
			{
				return (int)scnRetCode.ERROR;
			}
		}

		CSceneMap active_map = GetSceneMap(id);
		if (!active_map)
		{
			return (int)scnRetCode.ERROR;
		}

		if (name == null)
		{
			string def_name = "no_name";
			name = def_name;
		}

		if (MainMapID < 0)
		{
			MainMapID = id;
		}
		if (active_map.AssignData(map, name) < 0)
		{
			return (int)scnRetCode.ERROR;
		}

		return id;
	}

	/***
		マップの名称を取得

			@param	id マップID
			@retval	マップ名称
	***/
	public string GetMapName(int id)
	{
		CSceneMap scene_data = GetSceneMap(id);
		if (scene_data == null)
		{
			return null;
		}
		return scene_data.GetName();
	}
	/***
		マップのIDを取得

			@param	name マップ名称
			@retval	マップID
	***/
	public int GetMapID(string name)
	{
		if (name == null)
		{
			return -1;
		}

		for (int i = 0; i < MapNum; i++)
		{
			CSceneMap scene_data = GetSceneMap(i);
			if (scene_data == null)
			{
				continue;
			}
			if (scene_data.IsEmpty())
			{
				continue;
			}
			if (name == scene_data.GetName())
			{
				return i;
			}
		}
		return -1;
	}

	/***
		マップシーンデータ取得

			@param	id マップID
			@retval	マップ
	***/
	public CSceneMap GetSceneMap(int id)
	{
		if ((id < 0) || (id >= MapNum))
		{
			return null;
		}
		return Map[id];
	}

	/***
		マップ取得

			@param	id マップID
			@retval	マップ
	***/
	public CMap GetMap(int id)
	{
		CSceneMap scene_data = GetSceneMap(id);
		if (scene_data == null)
		{
			return null;
		}
		if (scene_data.IsEmpty())
		{
			return null;
		}
		return scene_data.GetMap();
	}
	/***
		マップの取得

			@param	name マップ名称
			@retval	マップ
	***/
	public CMap GetMap(string name)
	{
		return GetMap(GetMapID(name));
	}

	/***
		太陽の座標計算

			@param	map マップ
			@retval	太陽座標
	***/
	public Vector3 GetSunPosition(CMap map)
	{
		Vector3 vSunPos = Vector3.zero;

		if (!map)
		{
			return vSunPos;
		}

		//太陽
		Vector3 cam_pos;
		GetActiveCameraPos(out cam_pos);
		GetPlanetPoint(0, out vSunPos, map);
		mg_calc.mgVu0AddVector(out vSunPos, vSunPos, cam_pos);
		
		return vSunPos;
	}

	public void GetPlanetPoint(int get_Type, out Vector3 spos, CMap map)
	{
		spos = Vector3.zero;
		if (!map)
		{
			return;
		}
		
		/*::太陽を回転させる時は疑似座標。各自で回転してください*/
		if (get_Type == 0)/*通常天体位置*/
		{
			spos = map.GetSunPoint();
			spos = spos.normalized * 5000.0f;
			spos.y += map.GetMapInfo().sky_height;
		}

		if (get_Type == 1)//疑似天体位置
		{
			float        theta;
			Vector3      def = new Vector3(0.0f, -2900.0f, 1700.0f);
			Matrix4x4    m;
			Matrix4x4    my, mz;

			theta = mg_calc.mgAngleLimit(2.0f*Mathf.PI*((12.0f + (float)(map.GetNowTime())) / 24.0f));
			
			mg_calc.mgRotMatrixZ(out mz, theta);
			mg_calc.mgRotMatrixY(out my, mg_calc.mgAngleLimit(map.GetMapInfo().north));
			m = my * mz;
			mg_calc.mgApplyMatrixW1(out spos, m, def);
			mg_calc.mgVu0Normalize(out spos, spos);
			mg_calc.mgVu0ScaleVector(out spos, spos, 5000.0f);
			spos.y += map.GetMapInfo().sky_height;
		}
	}

	/***
		スカイシーンデータ取得

			@param	id スカイID
			@retval	スカイ
	***/
	public CSceneSky GetSceneSky(int id)
	{
		if ((id < 0) || (id >= SkyNum))
		{
			return null;
		}
		return Sky[id];
	}

	/***
		スカイ取得

			@param	id スカイID
			@retval	スカイ
	***/
	public CMapSky GetSky(int id)
	{
		CSceneSky scene_data = GetSceneSky(id);
		if (!scene_data)
		{
			return null;
		}
		if (scene_data.IsEmpty())
		{
			return null;
		}
		return scene_data.GetSky();
	}

	/***
		スカイの割り当て

			@param	id スカイID
							sky スカイ
							name 名称
			@retval	(>=0)	スセットされたスカイID
						(int)retcode スセットされたコード
						リソースは存在するがセットされていない場合
	***/
	public int AssignSky(int id, CMapSky sky, string name = null)
	{
		if (id < 0)
		{
			//空いているスカイを検索
			for (int i = 0; i < SkyNum; i++)
			{
				CSceneSky scene_data = GetSceneSky(i);
				if (!scene_data)
				{
					continue;
				}
				if (scene_data.IsEmpty())
				{
					id = i;
					break;
				}
			}
			if (id < 0)
			{
				return (int)scnRetCode.ERROR;
			}
		}

		CSceneSky scene_data2 = GetSceneSky(id);
		if (!scene_data2)
		{
			return (int)scnRetCode.ERROR;
		}


		//CSceneData::GetName()良く使うので
		string def_name = "no_name";
		if (name == null)
		{
			name = def_name;
		}

		if (scene_data2.AssignData(sky, name))
		{
			return id;
		}
		else
		{
			return (int)scnRetCode.ERROR;
		}
	}

	public bool DeleteSky(int id)
	{
		CSceneSky scene_data = GetSceneSky(id);
		if (!scene_data)
		{
			return false;
		}
		scene_data.InitSceneData();
		return true;
	}
	public bool DeleteSkyAll(int id)
	{
		DeleteSky(id);
		return true;
	}
	
	public void EffectStep()
	{
	}

	/***
		アクティブなマップ

			@param	map_table マップテーブル
							table_num マップテーブル数
			@retval	アクティブなマップ数
	***/
	public int GetActiveMap(CMap[] map_table, int table_num)
	{
		int i;
		int num = 0;

		for(i=0; i<MapNum; i++)
		{
			if(num >= table_num)
			{
				break;
			}
			if(IsActive(SCNID.MAP, i) == true)
			{
				map_table[num++] = GetMap(i);
			}
		}

		return num;
	}

	/***
		ビルドしたマップ

			@param	map_table マップテーブル
							table_num マップテーブル数
			@retval	ビルドしなマップ数
	***/
	public int GetBuildMap(CMap[] map_table, int table_num)
	{
		int i;
		int num = 0;

		for(i=0; i<MapNum; i++)
		{
			if(num >= table_num)
			{
				break;
			}
			if((GetStatus(SCNID.MAP, i) & SCN_ST.LOAD) != 0)
			{
				map_table[num++] = GetMap(i);
			}
		}
		
		return num;
	}

	/***
		メインマップの取得

			@param	なし
			@return	メインマップ
	***/
	public CMap GetMainMap()
	{
		return GetMap(MainMapID);
	}

	/***
		メインマップID設定

			@param	id マップID
	***/
	public void SetMainMapID(int id)
	{
		MainMapID = id;
	}

	/***
		メインマップID取得

			@return	メインマップID
	***/
	public int GetMainMapID()
	{
		return MainMapID;
	}

	/***
		メインマップ名称取得

			@return	メインマップ名称
	***/
	public string GetMainMapName()
	{
		return GetMapName(MainMapID);
	}
	#endregion
}

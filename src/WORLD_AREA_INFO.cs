/*
 * Per-area world settings read from one binary record: pack and script names, sound set, heap
 * size, fixed object and light files, tree and grass IDs, center area and light name.
 */
using System;
using UnityEngine;


public class WORLD_AREA_INFO : CppClass
{
	#region field
	public FIELD_AREA	area_id;						// エリアID
	public string pack_name;	// 地形pack名
	public string script_name;	// 地形スクリプト名
	public Int32 sound_set_id;	// 音データ番号
	public Int32 img_heap_size;	// 入れるメモリ量
	public string stay_obj_file;	// 固定置きモデルファイル名
	public string stay_light_file;	// 固定置きライトファイル名
	public Int16[] tree_id = new Int16[4];	// 木ID
	public Int16[] grass_id = new Int16[4];	// 草ID
	public string center_area;	// センターエリア名
	public string light_name;	// ライトファイル名
	#endregion
	

	public WORLD_AREA_INFO()
	{
	}

	public void Load(ref BytePtr p)
	{
		//数値変換があるので１個ずつね・・・
		area_id				= (FIELD_AREA)p.GetInt16();
		pack_name			= p.GetString(12);
		script_name			= p.GetString(10);
		sound_set_id		= p.GetInt32();
		img_heap_size		= p.GetInt32();
		stay_obj_file		= p.GetString(16);
		stay_light_file		= p.GetString(16);
				
		p.GetInt16Array(tree_id);
		p.GetInt16Array(grass_id);

		center_area			= p.GetString(8);
		light_name			= p.GetString(16);
				// Fields are read in record order, so moving one shifts every later value; the
				// last 32 bytes are skipped so p ends past the record.
				p += 32;
	}
}

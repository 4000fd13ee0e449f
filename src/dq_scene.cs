// The scene's helpers: loading a map's files, the time bands of the day clock, the fade length
// at the frame rate, the map's lighting and sound numbers.
public static class dq_scene
{
	// the map file (NAME.map), or its pack (load_pak, NAME.pak); empty when it could not be read
	public static FileBytePtr LoadMapData(ref SCN_LOADMAP_INFO2 info, bool load_bg)
	{
		MAP_FILE_INFO	fi		= info.file_info;
		string			full	= fi.MakePath(fi.load_pak ? "pak" : "map");
		FileBytePtr		buff	= FileBytePtr.Null;
		int				size;
		bool			ret		= load_bg ? @file.LoadFileBG(full, ref buff, out size) : @file.LoadFile2(full, ref buff, out size);
		if (!ret) {
			return FileBytePtr.Null;
		}
		if (fi.load_pak) {
			fi.pak_file	= buff;
		} else {
			fi.map_file	= buff;
			fi.map_size	= size;
		}
		return buff;
	}

	// takes the map, its cfg and its sky pack out of the map's pack (NAME.map, NAME.cfg, NAME_sky)
	public static void ConvertMapFileInfo(ref MAP_FILE_INFO fi, string name)
	{
		if (name == null) {
			name = fi.fname;
		}
		fi.map_file	= @file.GetPackFile(fi.pak_file, name + ".map", out fi.map_size);
		fi.cfg_file	= @file.GetPackFile(fi.pak_file, name + ".cfg", out fi.cfg_size);
		fi.spack	= @file.GetPackFile(fi.pak_file, name + "_sky", out fi.sky_size);
	}

	// three figures: 7 gives "007"
	public static void GetNumber3(out string s, int no)
	{
		s = no.ToString("D3");
	}

	// fades are counted in 30 fps frames: twice as many at 60 fps
	public static int getSceneFadeRate()
	{
		return (mloop.GetNowFrameRate() == eFRAMERATE.FRMRATE_60) ? 2 : 1;
	}

	// time band of the hour (0 to 24), by the map's band hours (CMapChangeTime): 0 day, 1 evening, 2 night
	public static int scene_timeband(float time)
	{
		return xmap.GetTimeBand(time);
	}

	// the ambient sound's sequence follows the same bands
	public static int sndGetTimeBand(float time)
	{
		return scene_timeband(time);
	}

	// the lights, ambient, background and fog of the map are set for the drawing
	public static void scene_update_mapinfo(CMapLightingInfo li)
	{
		mglib.mgSetLight(li.dirlight);
		mglib.mgSetAmbient(li.ambient);
		mglib.mgSetBackGround(li.bg_color);
		if (li.fog_flag) {
			mglib.mgSetFogParam(li.fog_param);
		}
	}

	// the volume a BGM plays at by default (0 to 127)
	public static float scnGetSeDefVol(int bgm_no, SND_ID id, int se_id)
	{
		return 127f;
	}
}

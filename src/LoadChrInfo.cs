/*
 * Collects what a character load needs: motion and skin model IDs appended into eight-slot arrays,
 * plus a Unity record of the model and motion file names with flags marking which were given.
 * InitLoadChrInfo zeroes the counts, points the ID arrays back at the default buffers and clears
 * the Unity record. CopyOutputData passes only the two counts to another instance.
 */
using UnityEngine;

public class LoadChrInfo : CppClass
{
	//	パブリックメンバ変数
	public FileBytePtr		pack;
	public string					info;

	public mgCStack			model_stack;
	public mgCStack			motion_stack;
	public bool				ol_flag;
	public int				model_id;
	public int				mot_num;
	public int[]			mot_data_id;
	public int				mot_num_max;
	public int				skin_num;
	public int[]			skin_model_id;
	public int				skin_num_max;
	public int				PresetInfoNum;
	public PresetInfo[]		pPresetInfoTbl;

	public Unity unity = new Unity();

	public class Unity
	{
		[System.Flags]
		public enum Flag
		{
			None = 0,

			Model = 1,
			Motion = (1<<1),
		}

		Flag							flags;

		string							model_fname;

		System.Collections.Generic.List<string>	motions = new System.Collections.Generic.List<string>();

		public Unity()
		{
			Init();
		}

		public void Init()
		{
			flags			= Flag.None;

			model_fname		= null;

			motions.Clear();
			motions.TrimExcess();
		}

		public int GetMotionCount()
		{
			return motions.Count;
		}
		public string GetMotionName( int no )
		{
			// Returns an empty string, not null, for any index outside the list, including when
			// the list is empty.
			return motions.Count != 0 && no >= 0 && no < motions.Count
				? motions[ no ]
				: string.Empty
			;
		}

		public string GetModelName()
		{
			return model_fname;
		}

		public bool IsFlag( Flag mask )
		{
			return ( flags & mask ) != 0;
		}

		public void SetModel( string fname )
		{
			// Setting a model or adding a motion also sets its flag, so IsFlag(Flag.Model |
			// Flag.Motion) is true once either has been given.
			flags |= Flag.Model;
			model_fname = fname;
		}
		public void AddMotion( string mot_name )
		{
			flags |= Flag.Motion;
			motions.Add( mot_name );
		}
	}

	public class PresetInfo : CppClass
	{	//	パブリック定数

		public const int NAME_LEN = 64;

		//	パブリックメンバ変数

		public string		fname;
		public BytePtr		adr;
		public int			size;

		//	パブリックメンバ関数
		public PresetInfo()
		{
			fname = null;
			adr = BytePtr.Null;
			size = 0;
		}
	};

//	パブリックメンバ関数
	public	LoadChrInfo()
	{
		InitLoadChrInfo();
	}
	public void InitLoadChrInfo()
	{
		mot_num				= 0;
		mot_num_max			= LoadChrInfo.MAX_ID_NUM;
		mot_data_id			= def_mot_id;
		skin_num			= 0;
		skin_num_max		= LoadChrInfo.MAX_ID_NUM;
		skin_model_id		= def_model_id;
		unity.Init();
	}

	public const int MAX_ID_NUM = 8;
	public int[] def_mot_id	= new int[ MAX_ID_NUM ];
	public int[] def_model_id	= new int[ MAX_ID_NUM ];

	public void AddMotDataID( int id )
	{
		// Calls past the capacity are dropped silently; with the default arrays, the ninth ID and
		// any later ones are ignored.
		if(mot_num >= mot_num_max)		return;
		
		mot_data_id[ mot_num++ ] = id;
	}

	public void AddSkinModelID( int id )
	{
		if(skin_num >= skin_num_max)		return;
		
		skin_model_id[ skin_num++ ] = id;
	}

	public void CopyOutputData( ref LoadChrInfo obj )
	{
		obj.mot_num = mot_num;
		obj.skin_num = skin_num;
	}
}

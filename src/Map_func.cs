/*
 * Holds the data and small controllers that map scenes use: fire raster slots, message and event
 * data, function points, map loading and BGM state, looping sound effects, per-port volume
 * control, screen fades and colour or blur settings. Most classes have an Initialize or Init
 * method that the constructor calls, so that an object can be reset in place. CLoopSeMngr keeps a
 * fixed table of looping sounds that callers refresh and that Step plays, updates and stops.
 * CFadeInOut moves a 0–128 alpha on each FadeStep and pushes the result to ScreenEffectFadeColor
 * and to the cross-fade and motion-blur image effects.
 */
using UnityEngine;
using System;
using Boolean=System.Boolean;

using String=System.String;
public class CFireRaster : CppClass
{
	/// <summary>
	/// Sets the number of CFireRasterData entries that Initialize allocates and resets.
	/// </summary>
	private const int FIRE_RASTER_NUM = 20;

	//	Type.
	public	CFireRasterData[] Data;

	//	Flag.
	private	Boolean				enable;

	//	Texture.
	public mgCTexture			work_tex;

	private	UnityEngine.Vector3				cr_pos;


	
	public CFireRaster()
	{
		this.Initialize();
	}
	public void		SetEnableFlag(Boolean flag)
	{
		enable=flag;
	}
	public Boolean		GetEnableFlag()
	{
		return(enable);
	}
	//
	//	Set texture.
	//
	public void		SetTexture(mgCTexture tex)
	{
		if(!tex)return;
		
		work_tex=tex;
		// Each texture assigned here has its TEX0.TCC field set to 0.
		work_tex.TEX0.TCC=0;
	}
	//
	//	SetParam.
	//
	public void		SetCreatePos(sceVu0FVECTOR p)
	{
		cr_pos=p;
	}
	//
	public void		Step()
	{
	}
	//
	//	Draw.
	//
	public void		Draw(sceVu0FVECTOR pos,sceVu0FVECTOR scale)
	{
	}
	//
	public void Initialize()
	{
		//	Texture arees.
		if(Data==null)Data=mg_memory.NEW_TABLE<CFireRasterData>(null,FIRE_RASTER_NUM);

		//	Flag.
		enable=true;

		//	Vector.
		mg_calc.mgZeroVectorW(out cr_pos);

		for(int i=0;i<FIRE_RASTER_NUM;i++)
		{
			Data[i].Initialize();
		
		}
	}
}
///
///mapMessage
///
/**
 @brief マップギミック用メッセージクラス
*/
public class CSceneMessage : CSceneData
{
	private CMessage Mes;
	public CSceneMessage()
	{
		InitSceneData();
	}
	/// <summary>
	/// /  メッセージの取得.
	/// </summary>
	/// <returns>
	/// /  メッセージ
	/// </returns>
	/// 
	public CMessage		 GetMessage()
	{
		return(Mes);
	}
	///
	/// @brief	　メッセージセット
	/// @param	　メッセージクラスポインタ
	/// @return 　終了処理時に返却されるステータスコード.
	///
	public scnRetCode		AssignData(CMessage mes,string name)
	{
		// If mes is null, the method returns ERROR and the current state is left as it is.
		if(!mes)return(scnRetCode.ERROR);

		//	初期化.
		InitSceneData();
		// Stored data and status are cleared before the new message is attached. A null name is
		// stored as an empty string, and the status ends as ASSIGN.
		ResetAllStatus();

		//	Mes.
		Mes=mes;
	
		//	Name.
		if(name==null)
			Name=string.Empty;
		else
			Name=name;
		
		//	Status.
		SetStatus(SCN_ST.ASSIGN);
	
		return(scnRetCode.SUCCESS);
	}
	/// <summary>
	/// Runs from the constructor and from AssignData. Mes is cleared before the base class resets
	/// the rest of the scene data.
	/// </summary>
	public override void InitSceneData()
	{
		//メッセージクラス参照用の変数を初期化
		Mes=null;
		
		//親クラスのInitSceneData()メソッドを使ってステージ情報を初期化する
		base.InitSceneData();
	}
}
public class MapEventInfo : CppClass
{
	//	Needed.
	public int							action;

	//	Model.
	public DRAW_MARK					draw_mark;
	public UnityEngine.Matrix4x4							mat;
	public int							parts_id;
	public int							tr_box_id;

	//	Block.
	public float							block_sqr_dist;
	public MapEventInfo()
	{
	}
	/// <summary>
	/// Resets only the drawing fields. action and block_sqr_dist keep their values.
	/// </summary>
	public void		Init()
	{
		draw_mark=DRAW_MARK.NONE;

		mg_calc.mgUnitMatrix(out mat);

		parts_id=tr_box_id=-1;
	}
	public Boolean		EventEqual(MapEventInfo v)
	{
		// block_sqr_dist is not part of the comparison. Copy transfers the same five fields.
		return(
			action==v.action&&
			draw_mark==v.draw_mark&&
			mat==v.mat&&
			parts_id==v.parts_id&&
			tr_box_id==v.tr_box_id
		);
	}
	public void		Copy(MapEventInfo v)
	{
		action=v.action;
		draw_mark=v.draw_mark;
		mat=v.mat;
		parts_id=v.parts_id;
		tr_box_id=v.tr_box_id;
	}
}
public class CFuncPoint : CFuncPointBase
{
	public int	grp_id;		///<	番号
	public int	flg_no;		///<	フラグ番号
	public float	st,et;		///<	有効時間
	/// <summary>
	/// A single slot is shared by all of the typed accessors below. Each getter creates its own
	/// type only when the slot is empty. If the slot already holds an object of another type, the
	/// `as` cast returns null. Setting null empties the slot, so the next getter creates a fresh
	/// object.
	/// </summary>
	private CFuncData	data;		///<	ファンクションデータ


	public CFuncPoint()
	{
	}

	//EventData.
	public CFuncEffectData		effect_data
	{
		get
		{
			if(data==null)data=new CFuncEffectData();
			return(data as CFuncEffectData);
		}
		set
		{
			data=value;
		}
	}
	public CFuncEventData		event_data
	{
		get
		{
			if(data==null)data=new CFuncEventData();			
			return(data as CFuncEventData);
		}
		set
		{
			data=value;
		}
	}
	public CFuncFireData		fire_data
	{
		get
		{
			if(data==null)data=new CFuncFireData();						
			return(data as CFuncFireData);
		}
		set
		{
			data=value;
		}
	}
	public CFuncLightData		light_data
	{
		get
		{
			if(data==null)data=new CFuncLightData();			
			return(data as CFuncLightData);
		}
		set
		{
			data=value;
		}
	}
	public CFuncAnimeData		anime_data
	{
		get
		{
			if(data==null)data=new CFuncAnimeData();			
			return(data as CFuncAnimeData);
		}
		set
		{
			data=value;
		}
	}
	public CFuncInventData		invent_data
	{
		get
		{
			if(data==null)data=new CFuncInventData();			
			return(data as CFuncInventData);
		}
		set
		{
			data=value;
		}
	}
	public CFuncSoundData		sound_data
	{
		get
		{
			if(data==null)data=new CFuncSoundData();			
			return(data as CFuncSoundData);
		}
		set
		{
			data=value;
		}
	}
	public CFuncPlaceData		place_data
	{
		get
		{
			if(data==null)data=new CFuncPlaceData();			
			return(data as CFuncPlaceData);
		}
		set
		{
			data=value;
		}
	}

	public CFuncBlurData		blur_data
	{
		get
		{
			if(data==null)data=new CFuncBlurData();			
			return(data as CFuncBlurData);
		}
		set
		{
			data=value;
		}
	}

	//	Interface.
	public override Int32 Iam()
	{
		// Class ID for this type. Interface accepts this ID and passes any other ID to the base
		// class.
		return(10011);
	}
	public override Boolean Interface(Int32 cid)
	{
		if(cid==10011)return(true);
		return(base.Interface(cid));
	}
	
	//
	//　判定の実行
	//
	public Boolean		Check(CFuncPointCheck chk=null)
	{
		//	有効フラグチェック
		if(!on_flg)
			return(false);
	
		//	記録データ制限。
		if(!chk)
			return(true);
	
	
		// Reached only when the point is on and a check record is given. The record's time is then
		// tested against the st..et window.
		return mapfunc.CheckTime(chk.time,st,et);
	}
	//
	//　判定が空かいなか
	//
	public Boolean		IsEmpty()
	{
		return(type==FP_TYPE.NOT);
	}
	//
	public override void Initialize()
	{
		//Parameters.
		base.Initialize();

		//Parameter.
		grp_id=0;
		flg_no=0;
		st=et=0;

		//Data.
		data=null;
	}
	public override void CopyFrom(object _src)
	{
		base.CopyFrom(_src);
		
		// Throws InvalidCastException if _src is not a CFuncPoint.
		CFuncPoint src=(CFuncPoint)_src;
		
		//Parameter.
		grp_id=src.grp_id;
		flg_no=src.flg_no;
		st=src.st;
		et=src.et;		

		//Data.
		if(src.data!=null)
			data=src.data.ShallowCopy();
		else
			data=null;
	}
}
/* *****************************************************
	SceneInfoクラス
 ***************************************************** */
public class CSceneInfo : CppClass
{
	public	CMapChangeTime MapChngTime = new CMapChangeTime();
	public bool check_mirror;
	public bool glare_off;
	public CSceneInfo()
	{
		Initialize();
	}
	public void Initialize()
	{
		MapChngTime.Init();
		// glare_off is not reset here.
		this.check_mirror = false;// check_mirrorをfalseに初期化
	
	}
}
/*
* ノーマルマップ情報
*/
public class SCN_LOADMAP_INFO2
{
	public MAP_FILE_INFO file_info = new MAP_FILE_INFO();		///<	マップファイル情報
	//	Read.
	public BytePtr			read_buf;	///<	読み込みバッファへのポインタ
	//	Identifier.
	public string				map_name;					///<	マップ名
	public UnityMapType			unityMapType;
	public int					place_parts_num;
	public bool					from_memory;

	//	Map.
	public int					map_id;		///<	マップ番号(-1:nothing) 
	public iUnityMap unityMap;

	//	Sky.
	public System.WeakReference		map_sky;		///<	空オブジェのポインタ.

	public SCN_LOADMAP_INFO2(){
		Initialize();
	}
	public void Initialize()
	{
		this.file_info.Clear();
		this.read_buf = BytePtr.Null;
		this.place_parts_num = 0;
		this.from_memory = false;
		// -1 means no map. map_name and map_sky are not reset here.
		this.map_id = -1;
		this.unityMapType = UnityMapType.None;
		this.unityMap = null;
	}
}
/**
	@brief	BGM情報構造体
*/
public class BGM_INFO : CppClass
{
	public const int BGM_BUFF =2;
	public int port;		///< PortNo
	public SND_ID BgmID;	///< SoundID(SND_ID構造体)
	public int NowBgmNo_True;///< 上層viewerから指定のあった現在のBGM.
	public int NowBgmNo;	///< マスターボリュームの暗転開始時に記憶したBGM番号.
	public float BgmMasterVol;///< BGM ボリューム 0.0f 〜 1.0f
	public int BgmVol;		///< 再生中のBGM 0.0f 〜 1.0f
	public float NowBgmVol;	///< 現在の最終ボリューム 0.0f 〜 1.0f
	public float NowFadeBgmVol;	///< フェイド用 BGM ボリューム 0.0f 〜 1.0f
	public float FadeBgmStep;	///< フェイドかかってる時のステップ
	public float FadeBgmTarget;    ///< 現在のフェードの目標
	public int NowPlayBgmNo;///< 現在再生中のBGM番号
	public Boolean BgmVolMode;		///< マスターボリューム制御
	public float BgmVolLimmitMin;	///< BGMの下限値
	public mgCStack BgmStack = new mgCStack();		///< BGMスタック
	public void		Init(){
		// Bgm numbers and the fade target start at -1. The master volume and the fade volume start
		// at 1.
		BgmID		= snd_def.SND_ERROR;
		NowBgmNo	= -1;
		NowBgmNo_True = -1;
		BgmMasterVol = 1.0f;
		BgmVolMode	= false;
		FadeBgmStep = 0.0f;
		NowFadeBgmVol=1.0f;
		FadeBgmTarget=-1.0f;
		BgmVolLimmitMin = 0.0f;
	}
}

/**
* SE
*/
public class CLoopSeMngr : CppClass
{
	private int		LoopSeNum;					///<	ループSEの音の数
	private	SND_LOOP_SE_SEQ[] LoopSe;				///<	ループSEのサウンド
	private float		m_MasterVolf;				///<	マスターボリュームの値

	public		CLoopSeMngr()
	{
		Initialize();
	}

	/// <summary>
	/// private メソッド
	/// </summary>
	private	SND_LOOP_SE_SEQ		GetLoopSe(out bool over_write,SND_ID se_id,int id)
	{
		// Returns a slot for a looping sound. The first pass finds the first free slot, one whose
		// snd_id is an error ID. The second pass looks for a live slot with the same snd_id and
		// id. A match is returned with over_write set to true. Otherwise the free slot is
		// returned, or null when the table is full.
		int		i;
		SND_LOOP_SE_SEQ	free=null;

		over_write=false;

		//	Set pointer for registered pointer.
		if(LoopSe==null)return(null);

		for(i=0;i<LoopSeNum;i++)
		{
			if(snd_def.SND_CHK_ERR(LoopSe[i].snd_id))
				{free=LoopSe[i];break;}
		}

		//	Same sound effect?
		if(!snd_def.SND_CHK_ERR(se_id))
		{
			for(i=0;i<LoopSeNum;i++)
			{
				if(!snd_def.SND_CHK_ERR(LoopSe[i].snd_id))
					if (LoopSe[i].snd_id == se_id)
						if(LoopSe[i].id==id)
							{	over_write=true;return(LoopSe[i]);	}
			}
		}

		return(free);
	}
	/// <summary>
	/// expand
	/// </summary>
	public	Boolean		Create(int se_num,mgCStack stack)
	{
		// stack is only checked for null. The table is allocated separately, and LoopSeNum is set
		// only after the allocation succeeds.
		if(!stack)return(false);

		LoopSe=mg_memory.NEW_TABLE<SND_LOOP_SE_SEQ>(null,se_num);
		if(LoopSe==null)return(false);

		LoopSeNum=se_num;

		return(true);
	}
	public	void		Clear()
	{
		int	i;

		if(LoopSe==null)return;
		for(i=0;i<LoopSeNum;i++)
		{
			LoopSe[i].Initialize();
		}
	}

	public Boolean	SeLoopPlayStop(SND_ID snd_id,int se_no,int count,int id=32)
	{
		// A volume of -1 tells Step to use the master volume alone. Pan defaults to 0.
		return(SeLoopPlayStop(snd_id,se_no,count,-1,0,id));
	}
	public Boolean	SeLoopPlayStop(SND_ID snd_id,int se_no,int count,float vol,float pan,int id=32)
	{
		bool	over_write;

		if(snd_def.SND_CHK_ERR(snd_id)||se_no<0)
			return(false);

		//	Search same id.
		snd_id	=snd_mngr.sndCreateID(snd_id,se_no);
		SND_LOOP_SE_SEQ	se=GetLoopSe(out over_write,snd_id,id);
		if(!se)
			return(false);

		//	Regist.
		se.snd_id=snd_id;
		se.max_cnt=(short)count;
		se.vol=vol;
		se.pan=pan;
		// A refresh of a sound that is already playing sets cnt to 1, so Step does not start it
		// again and only re-applies the volume and pan. A new entry starts at 0, so the next Step
		// plays it.
		if(over_write)
			se.cnt=1;
		else
			se.cnt=0;
		se.id = (short)id;

		return(true);
	}
	//	Step sound effect.
	public void		Step()
	{
		// Runs once per frame for every live slot. A sound is kept alive by calling SeLoopPlayStop
		// again. With count 2, the sound stops on the second Step after the last refresh unless it
		// is refreshed again.
		int					i;
		SND_LOOP_SE_SEQ		se;
		float				fadeVol;
		float				mono;
		int					snd_no;

		if(LoopSe==null)return;
		for(i=0;i<LoopSeNum;i++)
		{
			se=LoopSe[i];

			//	Cancel data is exist?
			if(snd_def.SND_CHK_ERR(se.snd_id))
				continue;

			//	Play sound effect.
			fadeVol		=se.vol;
			mono		=se.pan;

			//	Compute volume.
			if(fadeVol>=0)fadeVol*=m_MasterVolf;
			else fadeVol=m_MasterVolf;

			//	Force play.
			snd_no=snd_mngr.sndGetSeNo(se.snd_id);

			if(se.cnt==0)
			{
				//	Play sound effect.
				snd_mngr.sndSePlayVPf(se.snd_id,snd_no,fadeVol,mono,se.id);
			}
			else if(se.vol>=0)
			{
				//	Force volume.
				snd_mngr.sndSetSeVolf(se.snd_id,snd_no,fadeVol,se.id);	
				snd_mngr.sndSetSePanf(se.snd_id,snd_no,mono,se.id);		
			}
		
			//	End?
			if(se.cnt>=se.max_cnt)
			{
				//	Stop sound effect.
				snd_mngr.sndSeStop(se.snd_id,snd_no,se.id);	

				//	Play sound effect.
				se.Initialize();
			}
			//	Count send.
			se.cnt++;
		}
	}
	//
	//	Stop all sounds.
	//
	public void		AllSeStop()
	{
		int					i;
		SND_LOOP_SE_SEQ		se;
		int					snd_no;

		if(LoopSe==null)return;
		for(i=0;i<LoopSeNum;i++)
		{
			se=LoopSe[i];

			//	Cancel data is exist?
			if(snd_def.SND_CHK_ERR(se.snd_id))
				continue;

			//	Force play.
			snd_no=snd_mngr.sndGetSeNo(se.snd_id);
			snd_mngr.sndSeStop(se.snd_id,snd_no,se.id);	

			//	Play sound effect.
			se.Initialize();
		}
	}
	//
	//	Set master volumw
	//
	public void		SetMasterVol(float volf)
	{
		int					i;
		int					snd_no;
		float				fadeVol;

		// The value is stored before the null check, so it is also used by later Step calls when
		// no table exists yet.
		m_MasterVolf=volf;

		if(LoopSe==null)return;

		SND_LOOP_SE_SEQ		se;
		for(i=0;i<LoopSeNum;i++)
		{
			se=LoopSe[i];

			//	Cancel data is exist?
			if(snd_def.SND_CHK_ERR(se.snd_id))
				continue;

			//	Force play.
			snd_no=snd_mngr.sndGetSeNo(se.snd_id);
			fadeVol		=se.vol;

			//	Compute volume.
			if(fadeVol>=0)fadeVol*=m_MasterVolf;
			else	fadeVol=m_MasterVolf;
			// Each live sound has its volume recomputed with the same rule as Step, but its pan is
			// not touched.
			snd_mngr.sndSetSeVolf(se.snd_id,snd_no,fadeVol,se.id);
		}
	}
	public float		GetMasterVol(){
		return(m_MasterVolf);
	}
	public void		Initialize()
	{
		LoopSeNum=0;
		LoopSe=null;
		m_MasterVolf=1.0f;
	}
}
public class sndCSndControl
{
	int PortNum;

	/// <summary>
	/// The array has 16 slots, but CtrlInit creates and initializes only the first PortNum (13)
	/// entries.
	/// </summary>
	private	CotrolData[] CtrlData=new CotrolData[16];
	//	ボリューム制御パラメータ構造体
	public class CotrolData
	{
		private int		status;
		public float	master;
		public float	step;
		public float	now_vol;
		public float	target_vol;
		public float	delay;
		public float	old_vol;
		public bool		end_reset_off;

		public CotrolData()
		{
		}
		/// <summary>
		/// Reset also restores now_vol and old_vol. Reset2 changes only the status. Init
		/// additionally resets master and end_reset_off.
		/// </summary>
		public void		Reset(){
			this.status =NONE;
			this.now_vol=1.0f;
			this.old_vol=-1;
		}
		public void		Reset2(){
			this.status=NONE;
		}
		public bool		IsActive(){
			return(!(this.status==NONE));
		}
		public void		SetStatus(int s){
			this.status=s;
		}
		public int		GetStatus(){
			return this.status;
		}
		/// <summary>
		/// CotrolDataの初期化
		/// </summary>
		public void		Init()
		{
			this.status=NONE;
			this.now_vol=1.0f;
			this.master=1.0f;
			this.old_vol=-1;
			this.end_reset_off = false;
		}
	}
	private int[] BgmPort = new int[16];///<BGMで使用するポートテーブル
	private int[] SePort = new int[16];///<SEで使用するポートテーブル

	//	Type
	private const int NONE				= 0;///<	なし
	private const int FADE_IN			= 1;///<	フェードイン
	private const int FADE_OUT			= 2;		///<	フェードアウト


	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	sndCSndControl()
	{
		CtrlInit();
	}
	public void		VolFadeIn(int port,float sec,float delay=0,float target=1.0f,float start=0)
	{
	}
	public void		VolFadeOut(int port,float sec,float delay=0,float target=0.0f,float start=1.0f)
	{
	}
	public void		VolFadeReset(int port)
	{
	}
	public void		CtrlInit()
	{
		int i;
		PortNum		= 13;

		//	Port control data reset.
		for(i=0;i<PortNum;i++)
		{
			if(CtrlData[i]==null)CtrlData[i]=new CotrolData();

			CtrlData[i].Init();
		}
		//	Memory tables.
		i=0;
		// Both port tables are lists that end at the first negative entry. SetMasterVol relies on
		// that terminator when it loops over them.
		BgmPort[i++]=0;
		BgmPort[i++]=11;
		BgmPort[i++]=-1;
		i=0;
		SePort[i++]=1;
		SePort[i++]=2;
		SePort[i++]=3;
		SePort[i++]=4;
		SePort[i++]=5;
		SePort[i++]=7;
		SePort[i++]=9;
		SePort[i++]=-1;
	}
	//	Set master volume.
	public void		SetMasterVol(int port,float vol)
	{
		// A port within 0..PortNum-1 is set directly. -257 fans out to the BGM ports 0 and 11, and
		// -258 fans out to the SE ports 1, 2, 3, 4, 5, 7 and 9. Any other value is ignored.
		if(port>=0&&port<PortNum)
		{
			CotrolData pc=CtrlData[port];

			//	Store volume.
			pc.master=vol;
		}
		else {
			//	Address table.
			int[] port_tbl=GetPortTable(port);
			if(port_tbl!=null)
			{
				//	Loop!
				for(int i=0;port_tbl[i]>=0;i++)
					SetMasterVol(port_tbl[i],vol);
				
			}
		}
	}
	private void	NotResetFadeEnd(int port,int off)
	{
	}
	public	int 		SyncFade(int port, Boolean block=true)
	{
		return(1);
	}
	public void UpdateVol()
	{
	}
	public void Step(float fps60)
	{
	}

	private int[] GetPortTable(int macro_id)
	{
		if(macro_id==-257)return(BgmPort);
		if(macro_id==-258)return(SePort);
		return(null);
	}
}
/* フェード制御クラス */
public class CFadeVol : CppClass
{
	protected float FadeVol;
	protected float FadeStep;
	protected float FadeTarget;

	public CFadeVol()
	{
	}
	public float	GetFadeVol()
	{
		return(FadeVol);
	}
	public void		SetFade(float target,float sec,float frm)
	{
		FadeTarget=target;
		if(FadeTarget<0)FadeTarget=0;
		if(1.0f<FadeTarget)FadeTarget=1.0f;
		// The step is per frame. A fade from 1.0 to 0.0 with sec 2 and frm 30 gives -1/60 per
		// Step.
		FadeStep=(FadeTarget-FadeVol)/sec/frm;
	}
	public void		Step()
	{
		if(FadeStep==0)return;
		float	vol=FadeVol;
		vol+=FadeStep;
		// The volume is clamped when it passes the target, and the step is zeroed, which FadeCheck
		// reports as finished.
		if(0<FadeStep)
		{
			if(vol>FadeTarget){
				vol=FadeTarget;
				FadeStep=0;
			}
		}
		else
		{
			if(vol<FadeTarget){
				vol=FadeTarget;
				FadeStep=0;
			}
		}
		FadeVol=vol;
	}
	public Boolean	FadeCheck()
	{
		return(FadeStep==0);
	}
	public void Init()
	{
		FadeStep=0;
		FadeVol =1;
		// A target of -1 means that no fade has been set yet.
		FadeTarget=(-1.0f);
	}
}
//FadeInOutクラス
public class CFadeInOut : CppClass
{
	//Color fade.
	public UnityEngine.Color fade_col;		//カラー情報
	/// <summary>
	/// fade_col.a runs on a 0–128 scale. 0 means the overlay is clear and 128 means it is fully
	/// covered.
	/// </summary>
	public int		fade_in_out;				//フェード状態(1:in,0:none,-1:out)
	public Boolean	fade_end;					//フェード終了フラグ
	public float		fade_step;					//フェードステップ値

	public const int CROSS_ALPHA = 0;
	public const int SLIDE_JAGGY = 1;

	//Cross fade.
	public int		cfade_type;					//クロスフェードタイプ(0:アルファ,1:ジャギー)
	public Boolean	cross_fade;					//クロスフェードフラグ
	public float		cross_fade_rate;			//クロスフェードレート

	CrossFade		crossfade_object;
	MotionBlur		motionblur_object;

	public int		blur_level;
	public int		blur_xoffset;
	public int		blur_yoffset;
	public float	blur_scale;
	public float	blur_scl_x;
	public float	blur_scl_y;
	
	public CFadeInOut(){
		crossfade_object=new CrossFade();
		motionblur_object=new MotionBlur();
		Initialize();
	}
	public void		MotionBlur(int level=64,int blur_ofx=0,int blur_ofy=0)
	{
		blur_level		=level;
		blur_xoffset	=blur_ofx;
		blur_yoffset	=blur_ofy;
		
		if(blur_level!=0)
		{
			motionblur_object.Enable(true);
			ImageEffectManager.GetInstance().AddEffect(motionblur_object, eIMAGE_EFF_PRI.PRI_MOTION_BLUR);
		}
		else
		{
			motionblur_object.Enable(false);
			motionblur_object.Reset();
			ImageEffectManager.GetInstance().RemoveEffect(motionblur_object);
		}
	}
	public void		MotionBlurScale(float scale,float scl_x,float scl_y)
	{
		blur_scale	=scale;
		blur_scl_x	=scl_x;
		blur_scl_y	=scl_y;
	}
	//
	public void		ResetFade()
	{
		// フェードを消す.
		fade_in_out=0;	
		fade_col.a=0;

		//	すべてのフェードを強制終了.
		cross_fade=false;
	}
	//
	//	Fade in.
	//
	public void		FadeIn(int count,float r,float g,float b)
	{
		// The alpha restarts at full cover only when no fade is running or the count is negative.
		// Otherwise a fade-in that follows a fade-out continues from the current alpha.
		if(fade_in_out==0 || count < 0)
		{
			fade_col.a=128;	//　フェード処理を開始し直す時には初期化.
		}

		fade_in_out	=1;
		fade_end	=false;
		if(count<0)
			fade_step=0;//減らさない.
		else
			fade_step=128.0f/count;	//	128/count.

		fade_col.r=r;
		fade_col.g=g;
		fade_col.b=b;
		
		//	Set off cross fade.
		cross_fade=false;

		ScreenEffectFadeColor.LoadingIconFlag = false;
	}
	//
	public void		FadeIn(int count)
	{
		// While a fade-out is in progress, the current colour is kept so that the fade reverses
		// through the same colour. In all other cases the fade is to black.
		if(fade_in_out>=0)
		{
			FadeIn(count,0,0,0);
		}
		else
		{
			FadeIn(count,fade_col.r,fade_col.g,fade_col.b);
		}
	}
	//
	public void		FadeOut(int count,float r=0,float g=0,float b=0,Boolean icon_disp=true)
	{
		// A fade-out that follows a fade-in mid-way continues from the alpha already reached.
		if(fade_in_out==0 || count < 0)
		{
			fade_col.a=0;//フェードがかかっていなかった時には、a値リセット.
		}

		fade_in_out=-1;	//	OUT.
		fade_end=false;
		if(count<0)
			fade_step=0;//減らさない.
		else
			fade_step=128.0f/count;

		fade_col.r=r;
		fade_col.g=g;
		fade_col.b=b;
		
		//	Set off cross fade.
		cross_fade=false;

		// Unlike FadeIn, which always clears the flag, a fade-out can leave the loading icon
		// shown.
		ScreenEffectFadeColor.LoadingIconFlag =icon_disp;
	}
	public UnityEngine.Color		GetFadeColor(){
		return(fade_col);
	}
	//
	//	Cross fade.
	//
	public void		CrossFade(int count,float rate=1.0f)
	{
		CrossFadeIn(CROSS_ALPHA,count,rate);
	}
	public void		CrossFadeIn(int type,int count,float rate=1.0f)
	{
		cfade_type=type;
		FadeIn(count	,128	,128	,128);
		// Set after FadeIn because FadeIn clears cross_fade.
		cross_fade		=true;
		cross_fade_rate	=rate;
		crossfade_object.Enable(true);
		ImageEffectManager.GetInstance().AddEffect(crossfade_object, eIMAGE_EFF_PRI.PRI_CROSS_FADE);
	}
	public void		CrossFadeOut(int type,int count,float rate=1.0f)
	{
		cfade_type=type;
		FadeOut(count	,128	,128	,128);
		// The alpha is forced to 0 even when a fade was already running, so a cross fade out
		// always starts from clear.
		fade_col.a		=0;
		cross_fade		=true;
		cross_fade_rate	=rate;
		crossfade_object.Enable(true);
		ImageEffectManager.GetInstance().AddEffect(crossfade_object, eIMAGE_EFF_PRI.PRI_CROSS_FADE);
	
	}
	//
	//	Check end.
	//
	public Boolean		FadeCheck()
	{
		return(fade_end);
	}
	//
	//	Step.
	//
	public Boolean	FadeStep()
	{
		// The overlay is hidden first. ApplyUnity shows it again while a plain fade is running.
		ScreenEffectFadeColor.Visible = false;

		//	Fade disabled.
		if(fade_in_out==0)return(true);

		//	Step fade.
		if(fade_in_out>0)
		{
			//	Fade-in.
			fade_col.a-=fade_step;
			if(fade_col.a<=0)
			{
				fade_col.a=0;
				// Only a finished fade-in returns to the no-fade state. A finished fade-out stays
				// at -1 with alpha 128, so the screen remains covered.
				fade_in_out=0;
				fade_end=true;
			}
		}
		else
		{
			//	Fade-out.
			fade_col.a+=fade_step;
			if(fade_col.a>=128)
			{
				fade_col.a=128;
				fade_end=true;
			}
		}
		
		//	When use slide cross-fade, remove alpha mode.
		if(fade_end && cross_fade && (cfade_type==SLIDE_JAGGY))
		{
			fade_col.a=0;
		}
		
		// When any fade ends, the cross-fade effect is disabled and unregistered.
		if(fade_end && crossfade_object.enable==true)
		{
			//	クロスフェード用のテクスチャを回収.
			crossfade_object.Enable(false);
			ImageEffectManager.GetInstance().RemoveEffect(crossfade_object);
		}

		ApplyUnity();
		return(fade_end);
		
	}
	//
	//	Capture screen for cross fade.
	//
	public void		CaptureScreen()
	{
		crossfade_object.Capture();
		crossfade_object.Enable(true);
		// Rate 0 starts the captured image with no contribution until Draw sets the rate from the
		// fade alpha.
		crossfade_object.rate=0;
		ImageEffectManager.GetInstance().AddEffect(crossfade_object, eIMAGE_EFF_PRI.PRI_CROSS_FADE);
	}
	public void Draw()
	{
		if(crossfade_object.enable)
		{
			// The fade alpha is mapped to the cross-fade rate, so 64 gives 0.5.
			float alpha=fade_col.a/128f;
			crossfade_object.rate=alpha;
		}

		if(motionblur_object.enable)
		{
			// Once the scale is above 1, it keeps growing by 0.002 on each Draw.
			if(blur_scale>1.0f) blur_scale+=0.002f;

			motionblur_object.center_x=blur_scl_x;
			motionblur_object.center_y=blur_scl_y;
			motionblur_object.offset_x=blur_xoffset;
			motionblur_object.offset_y=blur_yoffset;
			motionblur_object.scale=blur_scale;
			// level 64 gives a blur alpha of 0.5.
			motionblur_object.alpha=blur_level/128f;
		}
	}
	//プロジェクト初期化処理[初期化]
	public void Initialize()
	{
		// The colour starts with every channel at 0. cfade_type and cross_fade_rate are not reset
		// here.
		fade_col=UnityEngine.Color.clear;
		//テクスチャのフェードOUT場面用にすべて0で初期化
		fade_in_out=0;
		fade_step=0.0f;
		fade_end=false;
		cross_fade=false;
		blur_level=0;
		blur_xoffset=0;
		blur_yoffset=0;
		blur_scale	=1.0f;
		blur_scl_x	=0.0f;
		blur_scl_y	=0.0f;
		ApplyUnity();
	}
	private void ApplyUnity()
	{
		// Skipped during a cross fade, so the image effect carries that transition. Colours are
		// taken as 0–255 and alpha as 0–128, so a grey of 128 becomes about 0.502.
		if(!cross_fade)
		{
			ScreenEffectFadeColor.Visible =(fade_in_out!=0);
			ScreenEffectFadeColor.Color.r =fade_col.r * (1/255.0f);
			ScreenEffectFadeColor.Color.g =fade_col.g * (1/255.0f);
			ScreenEffectFadeColor.Color.b =fade_col.b * (1/255.0f);
			ScreenEffectFadeColor.Color.a =fade_col.a * (1/128.0f);
		}
	}
}
public class ColorFilterInfo :CppClass
{
	//カラーフィルター用：乗算カラー(0.0f~1.0f)
	public float[] MulCol = new float[3];
	//カラーフィルター用：加算カラー(-1.0f~1.0f)
	public float[] AddCol = new float[3];
	//カラーフィルター用：最小値(0.0f~1.0f)
	public float[] LimitMin = new float[3];
	//カラーフィルター用：最大値(0.0f~1.0f)
	public float[] LimitMax = new float[3];
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ColorFilterInfo()
	{
		DefaultParam();
	}
	/// <summary>
	/// デフォルト初期化
	/// </summary>
	public void DefaultParam()
	{
		// The defaults leave colours unchanged: multiply by 1, add 0, and limit to 0..1.
		for(int cnt=0;cnt < 3;cnt++)
		{
			this.MulCol[cnt]	=1f;
			this.AddCol[cnt]	=0f;
			this.LimitMin[cnt]	=0f;
			this.LimitMax[cnt]	=1f;
		}
	}
	/// <summary>
	/// ディープコピー
	/// </summary>
	/// <param name="src"></param>
	public void CopyFrom(ColorFilterInfo src)
	{
		// Copies element values into this object's own arrays, so the two objects do not share
		// arrays.
		for(int cnt=0;cnt<3;cnt++)
		{
			this.MulCol[cnt]	=src.MulCol[cnt];
			this.AddCol[cnt]	=src.AddCol[cnt];
			this.LimitMin[cnt]	=src.LimitMin[cnt];
			this.LimitMax[cnt]	=src.LimitMax[cnt];
		}
	}
}
//キャラクターブラー情報
public class CChrBlurInfo : CppClass
{
	public Boolean				m_flag;			//有効フラグ
	public Boolean				texmap_off;		//テクスチャマップOFF
	public UnityEngine.Color	color;			//カラー
	public int					alpha_blend;	//アルファブレンド

	public CChrBlurInfo()
	{
	}
	public void		SetColor(int r,int g,int b,int a)
	{
		// 128 maps to 1.0. RGB is clamped to 0..2, so 255 gives about 1.99. Alpha is clamped to
		// 0..1, so 200 gives 1.
		color.r=Mathf.Clamp(r/128f,0f,2f);
		color.g=Mathf.Clamp(g/128f,0f,2f);
		color.b=Mathf.Clamp(b/128f,0f,2f);
		color.a=Mathf.Clamp01(a/128f);
	}
	public void		SetColor(UnityEngine.Color col)
	{
		color=col;
	}
	public void		SetAlphaBlend(int blend=1)
	{
		alpha_blend=blend;
	}
	public void		TexMapOff(Boolean f=false)
	{
		texmap_off=f;
	}
	public void		Enable()
	{
		m_flag=true;
	}
	public void		Disable()
	{
		m_flag=false;
	}
	public Boolean		IsEnable()
	{
		return(m_flag);
	}
	public void		Initialize()
	{
		m_flag=false;
		alpha_blend=1;
		texmap_off=false;
		color=new UnityEngine.Color(1.0f,1.0f,1.0f,0.95f);
	}
}
public class CSceneEventData : CppClass, System.IComparable
{
	protected CFuncPoint	pFindFc;	//	マップ内の機能点足

	//	Position.
	public UnityEngine.Vector3		pos;
	public UnityEngine.Vector3		rot;
	public UnityEngine.Vector3		scale;
	
	public CFuncEventData	param=new CFuncEventData();

	public	int				talk_chara_id;	// 会話用相手
	public	int				save_point;		// セーブポーズ地点のフラグ
	public	int				rula_type;		// ルーラーリストタイプ
	public	int				rula_mapno;		// ルーラーマップID
	public	int				battle_result;	// バトル結果

	public float			m_distance;	// 距離
	public Boolean			balloon_off;		// true : バルーンアイコン無し

	public int				talk_uniq_id;	//会話読み出し用id
	//MapEventInfo.
	public MapEventInfo		info=new MapEventInfo();

	public CSceneEventData()
	{
		Initialize();
	}
	public Boolean	EventEqual(CSceneEventData v)
	{
		// balloon_off and the function point reference are not part of the comparison.
		return(
			param.EventEqual(v.param)&&
			this.pos==v.pos&&
			this.rot==v.rot&&
			this.scale==v.scale&&
			info.EventEqual(v.info)&&
			
			talk_uniq_id==v.talk_uniq_id&&
			talk_chara_id==v.talk_chara_id&&
			save_point==v.save_point&&
			rula_type==v.rula_type&&
			rula_mapno==v.rula_mapno&&
			battle_result==v.battle_result&&
			m_distance==v.m_distance
		);
	}
	
	public void		SetFuncPoint(CFuncPoint pf){
		pFindFc=pf;
	}
	public CFuncPoint		GetFuncPoint(){
		return(pFindFc);
	}
	public string		GetFuncName(){
		if(!pFindFc)return(null);
		return(pFindFc.name);
	}
	public void		Initialize()
	{
		//Pointer.
		pFindFc=null;

		//Param.
		param.Initialize();

		//Position.
		pos.Set(0,0,0);
		rot.Set(0,0,0);
		// scale starts at zero, not at one.
		scale.Set(0,0,0);

		info.Init();

		talk_chara_id = 0;
		save_point = 0;
		rula_type = 0;
		rula_mapno = 0;
		battle_result = 0;
		m_distance = 0;
		talk_uniq_id = 0;
		balloon_off = false;
	}
	public int CompareTo(object obj)
    {
		// Used when these objects are sorted. Throws InvalidCastException if obj is not a
		// CSceneEventData.
		return(dq_ctrl.cmpEventFuncSortData(this,(CSceneEventData)obj));
    }
	public void		CopyFrom(CSceneEventData src)
	{
		// The function point reference is shared with src. param comes from ShallowCopy, and info
		// is copied field by field into the existing object.
		pFindFc=src.pFindFc;
		//Change info.
		param=(CFuncEventData)src.param.ShallowCopy();
		pos=src.pos;
		rot=src.rot;
		scale=src.scale;
		info.Copy(src.info);

		talk_chara_id = src.talk_chara_id;
		save_point = src.save_point;
		rula_type = src.rula_type;
		rula_mapno = src.rula_mapno;
		battle_result = src.battle_result;
		m_distance = src.m_distance;
		talk_uniq_id = src.talk_uniq_id;
		balloon_off = src.balloon_off;
	}

	public UnityEngine.Vector3 matPos
	{
		// Column 3 holds the translation of the event matrix. Its w component is dropped on
		// conversion to Vector3.
		get{return info.mat.GetColumn(3);}
	}
	public int		GetTouchData(out string touch_str,out int touch_id)
	{
		touch_str	=string.Empty;
		touch_id=0;
		// Returns -1 with an empty string and id 0 when no function point is set, and 0 otherwise.
		if(!pFindFc)return(-1);


		string	workstr=string.Empty;
		// Reading event_data creates a CFuncEventData on the point if its data slot is empty.
		workstr = pFindFc.event_data.funceventstr;
		
		int		worki = 0;
		worki = pFindFc.event_data.funceventstr_id;

		touch_str = workstr; 
		touch_id = worki;

		return(0);
	}

	public int		GetFc_on_flg()
	{
		if((pFindFc!=null && pFindFc.on_flg))return 1;        return 0;
	}
	
}

// A character of the scene as the game uses it: on top of CCharacter it loads its character file,
// places itself, steps its motion, keeps its light, alpha, texture animations and its sounds
// (foot steps and the distance the sounds are heard at).
using System.Collections.Generic;
using UnityEngine;

public class CCharacter2 : CCharacter
{
	public int		ShieldId = -1;			// 持っている盾

	protected LoadChrSndInfo	m_loadInfo;
	protected bool			m_preLoad;
	protected SCN_TYPE		m_scnType;
	protected float			m_changeStep;
	protected SND_ID		m_exSoundID;
	protected SND_ID		m_footSeID;
	protected int			m_footSeNo;
	protected int			m_npcTalk = 1;
	protected bool			m_shadow = true;
	protected float			m_sndNear;
	protected float			m_sndFar;
	protected float			m_sndVolMin;
	protected float			m_sndVolMax;
	protected bool			m_volumeControl;
	protected float			m_height;
	protected List<string>	m_texAnime = new List<string>();
	protected DirLight[]	m_light;
	protected Color			m_ambient;

	public void Initialize(bool flag)
	{
		InitChara(flag);
	}

	public void InitChara(bool flag)
	{
		InitObject();
		CharaAlpha = 1f;
		m_loadInfo = null;
		m_texAnime.Clear();
		m_changeStep = 0f;
		ShieldId = -1;
	}

	// a read character file: its Unity model is built under the character (the body from the file's package) and
	// updated by the Unity side's loop
	public void LoadChrFile(LoadChrSndInfo info)
	{
		m_loadInfo = info;
		Enable();
		if (info.pack) {
			UnityCharacter.BuildData data = UnityCharacter.Build(info, null, this);
			unityCharacter = data.controller;
			unityCharacter.LoadBody(info);
			App.unityMain.AddList(data);
		}
	}

	// a copy of a built character (the villager NPC list's model to each NPC of it): its state, and a Unity model of
	// its own from the same character file
	public void Copy(CCharacter2 obj, mgCStack stack = null)
	{
		base.Copy(obj, stack);
		if (m_loadInfo != null) {
			obj.LoadChrFile(m_loadInfo);
		}
	}

	public void SetPreLoadChrFile(bool flag)	{ m_preLoad = flag; }

	// the character file is loaded and the model is there
	public bool EnableData()
	{
		return m_loadInfo != null && unityCharacter != null;
	}

	public void DeleteChara()
	{
		if (unityCharacter != null) {
			Object.Destroy(unityCharacter.gameObject);
			unityCharacter = null;
		}
		m_loadInfo = null;
		Disable();
	}

	public void DeleteImage(int no)
	{
		m_texAnime.Clear();
	}

	// ---- place
	public void SetPosition(Vector3 pos)	{ Pos.Pos = pos; }
	public void SetPosition(float x, float y, float z)	{ Pos.Pos = new Vector3(x, y, z); }
	public void SetRotation(Vector3 rot)	{ Pos.Rot = rot; }
	public void SetRotation(float x, float y, float z)	{ Pos.Rot = new Vector3(x, y, z); }
	public void SetScale(Vector3 scl)		{ Pos.Scale = scl; }
	public void SetScale(float x, float y, float z)	{ Pos.Scale = new Vector3(x, y, z); }

	public void SetRefFrame(mgCFrame frame, mgCStack stack)
	{
		RefFrame = frame;
	}

	public mgCFrame GetFrame()
	{
		return RefFrame;
	}

	// the frame of that name in the model
	public mgCFrame GetFrame(string name)
	{
		return RefFrame != null ? RefFrame.SearchFrame(name) : null;
	}

	public float GetHeight()
	{
		return m_height;
	}

	public void SetScnType(SCN_TYPE type)
	{
		m_scnType = type;
		if (unityCharacter != null) unityCharacter.SetScnType(type);
	}

	// ---- motion
	public void SetChangeStep(float step)	{ m_changeStep = step; }

	public float GetNowMotionRate()
	{
		return CheckMotionEnd() ? 1f : 0f;
	}

	public float GetNowFrameWait()
	{
		return 1f;
	}

	public string GetNowMotionName()
	{
		return string.Empty;
	}

	// one frame of the character: its motion moves on
	public void Step(float step)
	{
		if (!IsEnable()) return;
		StepMotion(step);
	}

	// ---- look
	public void SetCharaAlpha(float alpha)	{ CharaAlpha = alpha; }
	public void SetShadowModelEnable(bool flag)	{ m_shadow = flag; }

	public void SetIntcLightCol(int id, DirLight[] light, Color amb, bool intc)
	{
		m_light = light;
		m_ambient = amb;
	}

	public void TexAnimeOn(string name)
	{
		if (!m_texAnime.Contains(name)) m_texAnime.Add(name);
	}

	public void TexAnimeAllOff()
	{
		m_texAnime.Clear();
	}

	// ---- talk and sound
	public void SetNpcTalkEnable(int flag)	{ m_npcTalk = flag; }
	public void SetExSoundID(SND_ID id)		{ m_exSoundID = id; }
	public void SetFootSeID(SND_ID id)		{ m_footSeID = id; }
	public void SetFootSeNo(int no)			{ m_footSeNo = no; }
	public void SetSoundNearDist(float d)	{ m_sndNear = d; }
	public void SetSoundFarDist(float d)	{ m_sndFar = d; }
	public void VolumeControl(bool flag)	{ m_volumeControl = flag; }

	public void SetSoundDistVolMinMax(float min, float max)
	{
		m_sndVolMin = min;
		m_sndVolMax = max;
	}
}

/*
 * Holds the system-wide save settings: a user ID string, an empty flag, the sound option and the
 * present code. Save and Load pass this instance to SaveDataAccessor.ForSystem. Initialize resets
 * every part in place. CopyTo writes into the other instance's existing sound-option and
 * present-code objects and does not replace them.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[Serializable()]
[XmlRootAttribute("CSystemSaveData")]
public class CSystemSaveData: CppClass
{
	public CSystemSaveData()
	{
		// Field initializers run before this body, so the sound option and present code already
		// exist when Initialize calls into them.
		Initialize();
	}
	
	public string UserID
	{
		get { return m_strUserID; }
		set { m_strUserID = value; }
	}
	
	public CPresentCode PresentCode
	{
		get { return m_presentCode; }
	}
	
	public bool Empty
	{
		get { return m_empty; }
		set { m_empty = value;	}
	}
	

	//----------------------------------------------
	public void Initialize()
	{
		UserID = string.Empty;
		Empty = false;
		SoundOption.Initialize();
		PresentCode.Initialize();
	}
	
	public SvSoundOption SoundOption
	{
		get { return m_soundOption; }
	}	
	
	public void CopyTo( CSystemSaveData other )
	{
		other.UserID = this.UserID;
		other.Empty = this.Empty;
		this.SoundOption.CopyTo( other.SoundOption );
		this.PresentCode.CopyTo( other.PresentCode );
	}
	
	//-------------------------------------------------
	public bool Save()
	{
		return SaveDataAccessor.ForSystem.save( this );
	}
	
	public bool Load()
	{
		return SaveDataAccessor.ForSystem.load( this );
	}

	//-------------------------------------------------
	private ulong m_userID = 0;
	private string m_strUserID = string.Empty;
	private SvSoundOption m_soundOption = new SvSoundOption();
	private CPresentCode m_presentCode = new CPresentCode();
	
	private bool m_empty = false;
}

/*
 * Fixed table of up to 500 present codes with their IDs, kept in two parallel arrays that share
 * indexes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlRoot("CPresentCode")]
public class CPresentCode : CppClass
{
    private string[]    m_code = new string[500];		// プレゼントコード
    private string[]    m_id = new string[500];			// プレゼントＩＤ

    public	        CPresentCode()
    {
    }

    public string[] Code
    {
        get
        {
            return m_code;
        }
    }

    public string[] Id
    {
        get
        {
            return m_id;
        }
    }

    /// <summary>
    /// Returns the index of code if it appears before the first empty slot; otherwise it stores
    /// code and id in that slot. Returns -1 when all 500 slots hold other codes. A repeated code
    /// keeps its first id.
    /// </summary>
    public int Set(string code, string id)
    {
        for (int i = 0; i < m_code.Length; ++i)
        {
            if (m_code[i] == code)
            {
                return i;
            }
            if (m_code[i] == null)
            {
                m_code[i] = code;
                m_id[i] = id;
                return i;
            }
        }
        return -1;
    }

	/// <summary>
	/// Copies both arrays element by element into the other object's existing arrays, starting at
	/// index 0.
	/// </summary>
	public void CopyTo(CPresentCode other)
    {
		Code.CopyTo(other.Code, 0);
		Id.CopyTo(other.Id, 0);
	}

	public void Initialize()
    {
		for (int i = 0; i < Code.Length; i++)
		{
			Code[i] = null;
			Id[i] = null;
		}
	}
};

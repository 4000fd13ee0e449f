// The menu's key controls by name (a control is the cursor grid of one menu list): which one is
// active and takes the input, and each one's cursor state. A control is made the first time it is named.
using System.Collections.Generic;

public class CMenuPartsCtrlIF : CppClass
{
	protected List<MKEY_CTRL>	m_keys = new List<MKEY_CTRL>();
	protected MKEY_CTRL			m_active;
	protected bool				m_activeReady;

	public MKEY_CTRL SerachKey(string name)
	{
		foreach (MKEY_CTRL key in m_keys) {
			if (key.def != null && key.def.name == name) return key;
		}
		MKEY_CTRL add = new MKEY_CTRL();
		add.def = new MKEY_CTRL_DEF(name, new Short4(), null);
		m_keys.Add(add);
		return add;
	}

	// the cursor state of the control name
	public MKEY_CTRL_ENV GetEnvOrder(string name)
	{
		return SerachKey(name).env;
	}

	// the control back to its first cursor state
	public void KeyReset(MKEY_CTRL key)
	{
		if (key == null) return;
		key.env = new MKEY_CTRL_ENV();
	}

	// makes name the control that takes the input; ready: it takes it from this frame
	public void SetActiveKey(string name, bool ready)
	{
		m_active = SerachKey(name);
		m_activeReady = ready;
	}

	public MKEY_CTRL_DEF GetDef()
	{
		return m_active != null ? m_active.def : null;
	}

	public string GetActiveKeyName()
	{
		return m_active != null ? m_active.def.name : null;
	}

	public bool IsActiveKeyReadyToUse(string name)
	{
		return m_active != null && m_active.def.name == name && m_activeReady;
	}
}

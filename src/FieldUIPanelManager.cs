/*
 * Sets up the field screen's UI panels and gives other code one shared instance of this panel
 * manager. Awake stores the first instance in a static field, later instances only log an error,
 * and OnDestroy clears the field only if it points to the destroyed object. Start then shows the
 * first layer and hides a fixed set of panels through the base class EnablePanel.
 */
using UnityEngine;

public class FieldUIPanelManager : NGUIUIPanelManager
{
	public enum FieldPanelIndex
	{
		Panel_None                     =  0,
		PanelLayer_1                   =  1,
		Panel_FieldController          =  2,
		Panel_CharTabStatus            =  3,
		Panel_CharTab                  =  4,
		Panel_TopMenu                  =  5,
		Panel_Tool                     =  6,
		Panel_StrategyTop              =  7,
		Panel_StrategyChange           =  8,
		Panel_StrategyRearrangement    =  9,
		Panel_StrategyEquip            = 10,
		Panel_StrategySkillDivideUp    = 11,
		Panel_Magic                    = 12,
		Panel_Strength                 = 13,
		Panel_BackClose                = 14,
		Panel_MagicLura                = 15,
		Panel_ToolPass                 = 16,
		Panel_CommonTitleBar           = 17,
		Panel_CommonOther              = 18,
		Panel_PartySelecter            = 19,
		Panel_BackGround               = 20,
		Panel_StrategyTeamOrganization = 21,
		Panel_AccompaniedNPC           = 22,
		Panel_FieldTalkBalloon         = 23,
		Panel_SubMenu                  = 24,
		Panel_TalkPartyMember          = 25,
	}

	private static FieldUIPanelManager instance = null;
	/// <summary>
	/// Returns null before any instance has run Awake and after that instance is destroyed.
	/// </summary>
	public static FieldUIPanelManager Get() { return instance; }

	void OnDestroy() { if (instance == this) instance = null; }
	void Awake()
	{
		// A second manager does not replace the first one; it only logs an error.
		if (instance == null)
		{
			instance = this;
		} else {
			Debug.LogError("FieldUIPanelManager is Exist.");
		}
	}

	void Start()
	{
		InitPanelSetting();
	}

	private void InitPanelSetting()
	{
		// Panels left out of this list, such as Panel_FieldController, Panel_Tool, Panel_ToolPass,
		// Panel_SubMenu and Panel_TalkPartyMember, are left as they were.
		EnableFieldPanel(FieldPanelIndex.PanelLayer_1, true);
		EnableFieldPanel(FieldPanelIndex.Panel_CharTabStatus, false);
		EnableFieldPanel(FieldPanelIndex.Panel_CharTab, false);
		EnableFieldPanel(FieldPanelIndex.Panel_TopMenu, false);
		EnableFieldPanel(FieldPanelIndex.Panel_StrategyTop, false);
		EnableFieldPanel(FieldPanelIndex.Panel_StrategyChange, false);
		EnableFieldPanel(FieldPanelIndex.Panel_StrategyRearrangement, false);
		EnableFieldPanel(FieldPanelIndex.Panel_StrategyEquip, false);
		EnableFieldPanel(FieldPanelIndex.Panel_StrategySkillDivideUp, false);
		EnableFieldPanel(FieldPanelIndex.Panel_Magic, false);
		EnableFieldPanel(FieldPanelIndex.Panel_Strength, false);
		EnableFieldPanel(FieldPanelIndex.Panel_BackClose, false);
		EnableFieldPanel(FieldPanelIndex.Panel_MagicLura, false);
		EnableFieldPanel(FieldPanelIndex.Panel_CommonTitleBar, false);
		EnableFieldPanel(FieldPanelIndex.Panel_CommonOther, false);
		EnableFieldPanel(FieldPanelIndex.Panel_PartySelecter, false);
		EnableFieldPanel(FieldPanelIndex.Panel_BackGround, false);
		EnableFieldPanel(FieldPanelIndex.Panel_StrategyTeamOrganization, false);
	}

	public void EnableFieldPanel(FieldPanelIndex index, bool sw)
	{
		// The enum's numeric values are the indices passed to the base class, so renumbering them
		// changes which panel is toggled.
		EnablePanel((int)index, sw);
	}
}

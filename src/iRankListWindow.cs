// The arena's rank list window at the reception: a button a rank, G to S. A rank is open once the rank below it is won
// (G always); a closed rank's button is greyed and takes no tap. The press is kept until the list opens again.
public class iRankListWindow : ShopDelayWindow
{
	private mos_team_arange.BL_RANK pressRank = mos_team_arange.BL_RANK.UNKNOWN;	//!< 押したランク

	protected override void PostCreate()
	{
		base.PostCreate();
		for (int i = 0; i < windowPrefabTag.setInvokeList.Length; i++) {
			UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[i], this, "PressRank" + (mos_team_arange.BL_RANK)i, 0.0f);
		}
	}

	public override bool Open(int move_no = 0)
	{
		pressRank = mos_team_arange.BL_RANK.UNKNOWN;
		for (int i = 0; i < windowPrefabTag.setInvokeList.Length; i++) {
			GUIUtility.EnableObject(windowPrefabTag.setInvokeList[i].gameObject, i == 0 || iBattleLoadReceptionUI.IsVictory((mos_team_arange.BL_RANK)(i - 1)));
		}
		return base.Open(move_no);
	}

	public mos_team_arange.BL_RANK PressRank {
		get { return pressRank; }
	}

	public void PressRankG() { pressRank = mos_team_arange.BL_RANK.G; }
	public void PressRankF() { pressRank = mos_team_arange.BL_RANK.F; }
	public void PressRankE() { pressRank = mos_team_arange.BL_RANK.E; }
	public void PressRankD() { pressRank = mos_team_arange.BL_RANK.D; }
	public void PressRankC() { pressRank = mos_team_arange.BL_RANK.C; }
	public void PressRankB() { pressRank = mos_team_arange.BL_RANK.B; }
	public void PressRankA() { pressRank = mos_team_arange.BL_RANK.A; }
	public void PressRankS() { pressRank = mos_team_arange.BL_RANK.S; }
}

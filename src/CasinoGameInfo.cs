// What a casino game was started with: the kind of slot machine or bingo card the script chose.
public class CasinoGameInfo
{
	public int	m_slot_type;		// スロットの台の種類（0〜）
	public int	m_bingo_type;		// ビンゴの種類
}

// パレットアニメの進行（種類と残りカウント）
// The progress of a pallet animation: its kind and its counter.
public struct CPROG_ANIME
{
	public eMPARTS_PALANIME	m_type;
	public short			m_param_c;
}

// Bet counter of the slot machine: slot_bet_coin is the coins now on the bet, and the shown count runs to it over the frames given.
using UnityEngine;

public class CoinCounter : MonoBehaviour
{
	public UILabel	_label;

	public int		slot_bet_coin;		// 掛け金（表示の行き先）

	private int		disp_coin;			// 表示している枚数
	private int		step;				// 1フレームで動かす枚数

	// add 枚足して、frame フレームで表示を追いつかせる（0：すぐ）
	public void AddCasinoBetCoin(int add, int frame, int type)
	{
		slot_bet_coin += add;
		int diff = Mathf.Abs(slot_bet_coin - disp_coin);
		if (frame <= 0)
		{
			disp_coin = slot_bet_coin;
			step = 0;
		}
		else
		{
			step = (diff + frame - 1) / frame;
		}
		SetLabel();
	}

	public bool IsAllStop()
	{
		return disp_coin == slot_bet_coin;
	}

	void Update()
	{
		if (disp_coin == slot_bet_coin)
		{
			return;
		}
		if (disp_coin < slot_bet_coin)
		{
			disp_coin = Mathf.Min(disp_coin + step, slot_bet_coin);
		}
		else
		{
			disp_coin = Mathf.Max(disp_coin - step, slot_bet_coin);
		}
		SetLabel();
	}

	private void SetLabel()
	{
		if (_label != null)
		{
			_label.text = disp_coin.ToString();
		}
	}
}

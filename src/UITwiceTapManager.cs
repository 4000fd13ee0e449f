/*
 * Confirms a selection when the same item is tapped twice in a row. Items store their index, value
 * and a tap flag here, and UpdateTapItemDecide handles one pending tap per call.
 */
using UnityEngine;

public class UITwiceTapManager : MonoBehaviour
{
	public delegate int GetPlayerInTwiceTap();

	protected int currentTapItem;
	protected int currentTargetValue;
	protected int oldSlectedTapItem;
	protected bool isTapped;
	public GetPlayerInTwiceTap getPlayerInTwiceTapFunc;
	protected float decideTimer;
	protected bool isDecideTapItem;
	protected UITwiceTap[] individualTarget = new UITwiceTap[0];

	/***/
	public void SetCurrentTapItem(int index)
	{
		currentTapItem = index;
	}

	/***/
	public void SetCurrentTapValue(int value)
	{
		currentTargetValue = value;
	}

	/***/
	public int GetCurrentTapValue()
	{
		return currentTargetValue;
	}

	/***/
	public void TppItemTapped()
	{
		isTapped = true;
	}

	/***/
	public virtual void Start()
	{
		isDecideTapItem = false;
		isTapped = false;
	}

	/***/
	public virtual void ReStart()
	{
		isDecideTapItem = false;
		isTapped = false;
	}

	/***/
	protected virtual void UpdateTapItemDecide()
	{
		if (!isDecideTapItem && isTapped)
		{
			// A tap on a different item only moves the selection, so tapping A, then B, then B
			// decides B. Once decided, later taps are ignored until Start or ReStart clears the
			// flags.
			if (oldSlectedTapItem == currentTapItem)
			{
				// 同じ項目を2回タップしたら決定
				SePlayer.Play(SePlayer.SeId.SYS_J_001);
				isDecideTapItem = true;
				decideTimer = Time.realtimeSinceStartup;
			}
			else
			{
				SePlayer.Play(SePlayer.SeId.SY_000_000);
				oldSlectedTapItem = currentTapItem;
			}
			isTapped = false;
		}
	}
}

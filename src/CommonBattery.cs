/*
 * Battery indicator window that polls BatteryAPI at most once a second while shown and redraws
 * only on change. A redraw happens when the charge state changes, or when the five-step level
 * changes while discharging. Charging shows the charge mark with no bars in yellow; any other
 * state shows level bars and turns red at one bar. Hiding through Enable forgets the last drawn
 * info, so showing again always redraws.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CommonBattery : GUIDelayWindow {
    /// <summary>
    /// The five bar tweens must stay consecutive, because SetBatteryBar indexes BatteryBar1Tween
    /// plus an offset.
    /// </summary>
    private enum ListIndex {
        BatteryFrameColorTween, // MessageGroup1

        BatteryBar1Tween,
        BatteryBar2Tween,
        BatteryBar3Tween,
        BatteryBar4Tween,
        BatteryBar5Tween,

        MoveTween, // MoveTween参照用
        BatteryChargeTween, // AlwaysChargeMarkTween参照用
        BatteryBar1ColorTween,
    }
    private const float UpdateInterval = 1.0f;
	private const int MaxBarNum = 5;
	
	private bool dispInScreen = false;
	private BatteryInfo currentInfo = new BatteryInfo();
	private BatteryInfo oldInfo = new BatteryInfo();
	private float lastTime = 0.0f;
	/// <summary>
	/// False means nothing has been drawn yet, so the next poll redraws whatever it reads.
	/// </summary>
	private bool holdOldInfo = false;

	protected override void PostCreate()
	{
		// Set to true first so EnableImmediate(false) sees a change and really hides the window.
		dispInScreen = true;
		lastTime = 0.0f;
		holdOldInfo = false;
		UpdateBatteryInfo(0.0f);
		EnableImmediate(false);
	}

	public override void MoveWindow(bool sw){
        Debug.LogError("Do not use this method.");
	}
	public override void MoveWindowAndDisablePanel(bool sw)
	{
		Enable(sw);
	}

	public void Enable(bool sw)
	{
		if(dispInScreen != sw) {
			int index = (int)ListIndex.MoveTween;
			// The move tween's finish callback is cleared before it plays, with the opposite sense
			// of sw.
			SetPrefabTagTweenWhinished(index, null, string.Empty);
			windowPrefabTag.tweenList[index].Play(!sw);
			if(sw) {
				UpdateBatteryInfo(Time.realtimeSinceStartup);
			}
			else{
				// Only this path forgets the last info; EnableImmediate keeps it.
				holdOldInfo = false;
			}
			dispInScreen = sw;
		}
	}

	public void EnableImmediate(bool sw)
	{
		if(dispInScreen != sw) {
			int index = (int)ListIndex.MoveTween;
			SetPrefabTagTweenWhinished(index, null, string.Empty);
			windowPrefabTag.tweenList[index].PlayImmediate(!sw);
			if(sw) {
				UpdateBatteryInfo(Time.realtimeSinceStartup);
			}
			dispInScreen = sw;
		}
	}

	protected override void UpdateInner()
	{
		if(dispInScreen && windowInstance != null) {
			float nowTime = Time.realtimeSinceStartup;

			// With lastTime 10.2, a poll happens at 11.2 or later.
			if(nowTime - lastTime >= UpdateInterval) {
				UpdateBatteryInfo(nowTime);
			}
		}
	}

	private void UpdateBatteryInfo(float ftime)
	{
		if(windowInstance != null) {
			currentInfo = BatteryAPI.GetBatteryInfo();
			bool needUpdate = false;
			if(holdOldInfo) {
				if(currentInfo.state != oldInfo.state) {
					needUpdate = true;
				}
				else if(currentInfo.state == BatteryInfo.State.Discharging && GetBatteryLevel(oldInfo.level) != GetBatteryLevel(currentInfo.level)) {
					needUpdate = true;
				}
			}
			else {
				needUpdate = true;
			}
			if(needUpdate) {
				switch(currentInfo.state) {
					case BatteryInfo.State.Charging:
						SetCharging(true);
						break;
					case BatteryInfo.State.Discharging:
					// Every state other than Charging is drawn as discharging.
					default:
					{
						SetCharging(false);
						int barNum = GetBatteryLevel(currentInfo.level);
						SetBatteryBar(barNum);
						// Red is set here at one bar, yellow at any other level.
						if(barNum <= 1) {
							SetBatteryColor(true);
						}
						else {
							SetBatteryColor(false);
						}
					}
						break;
				}
				oldInfo = currentInfo;
				holdOldInfo = true;
			}
		}
		// lastTime advances even when no window exists, so the next poll still waits a full
		// interval.
		lastTime = ftime;
	}

	private void SetCharging(bool sw)
	{
		if(sw) {
			SetBatteryColor(false);
			SetBatteryBar(0);
			SetChargeMark(true);
		}
		else {
			SetChargeMark(false);
		}
	}

	private void SetBatteryColor(bool sw)
	{
		if(sw) {
			//赤色
			windowPrefabTag.tweenList[(int)ListIndex.BatteryFrameColorTween].PlayImmediate(true);
			windowPrefabTag.tweenList[(int)ListIndex.BatteryBar1ColorTween].PlayImmediate(true);
		}
		else {
			//黄色
			windowPrefabTag.tweenList[(int)ListIndex.BatteryFrameColorTween].PlayImmediate(false);
			windowPrefabTag.tweenList[(int)ListIndex.BatteryBar1ColorTween].PlayImmediate(false);
		}
	}
	private void SetChargeMark(bool sw)
	{
		if(sw) {
			windowPrefabTag.tweenList[(int)ListIndex.BatteryChargeTween].PlayImmediate(true);
		}
		else {
			windowPrefabTag.tweenList[(int)ListIndex.BatteryChargeTween].PlayImmediate(false);
		}
	}

	private void SetBatteryBar(int barNum)
	{
		// barNum is clamped to 0 to 5. For 3, tweens for bars 1 to 3 play with false and bars 4
		// and 5 with true.
		if(barNum < 0) {
			barNum = 0;
		}
		int num = (barNum > MaxBarNum ? MaxBarNum : barNum);
		for(int i = 0; i < num; ++i) {
			windowPrefabTag.tweenList[(int)ListIndex.BatteryBar1Tween + i].PlayImmediate(false);
		}
		for(int i = num; i < MaxBarNum; ++i) {
			windowPrefabTag.tweenList[(int)ListIndex.BatteryBar1Tween + i].PlayImmediate(true);
		}
	}

	//Levelを5段階にして返す。
	private int GetBatteryLevel(float batLevel)
	{
		// 0.55 gives 3 and exactly 0.8 gives 5. Anything below 0.2, including a negative level,
		// gives 1, so the result is never 0.
		int barNum = 0;
		if(batLevel >= 0.8f) {
			barNum = 5;
		}
		else if(batLevel >= 0.6f) {
			barNum = 4;
		}
		else if(batLevel >= 0.4f) {
			barNum = 3;
		}
		else if(batLevel >= 0.2f) {
			barNum = 2;
		}
		else {
			barNum = 1;
		}
		return barNum;
	}
}

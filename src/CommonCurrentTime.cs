/*
 * Clock window showing the device time as HH:mm. PostCreate draws the time and hides the window at
 * once. Enable slides it in or out, and EnableImmediate snaps it, only when the shown state
 * changes, redrawing when shown. UpdateInner redraws every frame while the clock is shown.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class CommonCurrentTime : GUIDelayWindow {
    private enum ListIndex {
        TimeLabel = 0,  // MessageGroup1

        MoveTween = 0, // MoveTween参照用
    }

    private bool dispInScreen = false;
	/// <summary>
	/// -1 never matches a real hour or minute, so the first update always writes the label.
	/// </summary>
	private int sHour = -1;
	private int sMin = -1;

	protected override void PostCreate()
	{
		// Set to true first so EnableImmediate(false) sees a change and really hides the window.
		dispInScreen = true;
		sHour = -1;
		sMin = -1;
		UpdateCurrentTime();
		EnableImmediate(false);
	}

	/// <summary>
	/// Blocked; Enable is the way to show or hide the clock.
	/// </summary>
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
			// The base method takes the opposite sense, so showing passes false.
			base.MoveWindow(!sw);
			if(sw) {
				UpdateCurrentTime();
			}
			dispInScreen = sw;
		}
	}

	public void EnableImmediate(bool sw)
	{
		if(dispInScreen != sw) {
			MoveWindowImmediate(!sw);
			if(sw) {
				UpdateCurrentTime();
			}
			dispInScreen = sw;
		}
	}

	private void UpdateCurrentTime()
	{
		DateTime now = DateTime.Now;
		int hour = now.Hour;
		int minute = now.Minute;

		// The label changes only when the hour or minute changes; 9:05 is written as 09:05.
		if(sHour != hour || sMin != minute) {
			sHour = hour;
			sMin = minute;
			if(windowPrefabTag != null && windowPrefabTag.textList[(int)ListIndex.TimeLabel] != null) {
				windowPrefabTag.textList[(int)ListIndex.TimeLabel].text = sHour.ToString("D2") + ":" + sMin.ToString("D2");
			}
		}
	}

	protected override void UpdateInner()
	{
		if(dispInScreen) {
			UpdateCurrentTime();
		}
	}

}

// The staff roll's window: the fade pages (title, job, staff labels faded in and out) and the
// scroll pages, which move up the screen one page height per update count and are filled in
// from the staff roll data as they enter.
using UnityEngine;

public class StaffRollWindow : ShopDelayWindow
{
	/// <summary>
	/// Each name indexes its own list (textList, otherGameObjectList or prefabChildList), so values
	/// of 0 on different lists do not clash.
	/// </summary>
	private enum eListIndex
	{
		Text_Title = 0,
		Text_Job = 1,
		Text_Staff = 2,
		Other_ScrollRoot = 0,
		Child_ScrollPage = 0,
	}

	private const float	BASE_UPDATE_COUNT = 2.0f;	// 1ページ送る秒数（等倍）
	private const int	SCREEN_PAGE_NUM = 3;		// 画面に入るページ数
	private const float	PAGE_HEIGHT = 240.0f;		// 1ページの高さ

	private StaffRollData	mData;
	/// <summary>
	/// Seconds taken to move one page; SetTweenDuration scales it.
	/// </summary>
	private float			mUpdateCount = BASE_UPDATE_COUNT;
	private bool			mScrolling;
	private float			mScrollTime;			// 今のページを送った時間
	private double			mWaitTime;				// ページ前の待ち時間の残り
	private int				mScrollPageIndex;
	private Vector3			mScrollRootPos;

	public int ScrollPageIndex {
		get { return mScrollPageIndex; }
	}

	public void SetStaffRollData(StaffRollData data)
	{
		mData = data;
	}

	// 表示前の状態にする
	public void BeginSetting()
	{
		// Keeps the scroll root's start position, because StopScroll and every scroll step measure
		// from it. This must run before any scroll.
		mScrollRootPos = windowPrefabTag.otherGameObjectList[(int)eListIndex.Other_ScrollRoot].transform.localPosition;
		EndFade();
		StopScroll();
	}

	public void ApplyTitle(string title)
	{
		windowPrefabTag.textList[(int)eListIndex.Text_Title].text = title;
	}

	public void ApplyJob(string job)
	{
		windowPrefabTag.textList[(int)eListIndex.Text_Job].text = job;
	}

	public void ApplyStaff(string staff)
	{
		windowPrefabTag.textList[(int)eListIndex.Text_Staff].text = staff;
	}

	// フェードするラベルを表示して返す
	public UIWidget[] StartFade()
	{
		UIWidget[] widgets = new UIWidget[] {
			windowPrefabTag.textList[(int)eListIndex.Text_Title],
			windowPrefabTag.textList[(int)eListIndex.Text_Job],
			windowPrefabTag.textList[(int)eListIndex.Text_Staff],
		};
		foreach (UIWidget w in widgets) {
			// Alpha is set to 0 before the label turns on, so it does not show at full brightness
			// for a frame. The caller fades the returned widgets toward GetFadeColorBright.
			w.color = GetFadeColorDark();
			w.gameObject.SetActive(true);
		}
		return widgets;
	}

	public void EndFade()
	{
		windowPrefabTag.textList[(int)eListIndex.Text_Title].gameObject.SetActive(false);
		windowPrefabTag.textList[(int)eListIndex.Text_Job].gameObject.SetActive(false);
		windowPrefabTag.textList[(int)eListIndex.Text_Staff].gameObject.SetActive(false);
	}

	public Color GetFadeColorDark()
	{
		return new Color(1f, 1f, 1f, 0f);
	}

	public Color GetFadeColorBright()
	{
		return Color.white;
	}

	// 再生速度の倍率
	public void SetTweenDuration(float rate)
	{
		// For example, rate 0.5 gives 1 second a page and rate 2 gives 4 seconds.
		mUpdateCount = BASE_UPDATE_COUNT * rate;
	}

	// 1ページ送る秒数
	public float GetScrollUpdateCount()
	{
		return mUpdateCount;
	}

	// 1ページが画面を通り抜ける秒数
	public float GetScreenDuration()
	{
		return mUpdateCount * SCREEN_PAGE_NUM;
	}

	// 最後のページが画面から出るまでのページ番号
	public int CalcAddToScreenScrollPosition(StaffRollData data)
	{
		// A page takes SCREEN_PAGE_NUM steps to leave the screen, so 10 scroll pages end at index
		// 13.
		return data.ScrollDataNum + SCREEN_PAGE_NUM;
	}

	public void StartScroll(bool from_middle)
	{
		// With from_middle set, the page index, time and remaining wait are kept, so scrolling
		// resumes where it was. Otherwise page 0 is filled and its wait starts.
		if (!from_middle) {
			mScrollPageIndex = 0;
			mScrollTime = 0f;
			mWaitTime = mData.ScrollDataNum > 0 ? mData.GetScrollData(0).waitTime : 0;
			ApplyScrollPage(0);
		}
		mScrolling = true;
	}

	public void StopScroll()
	{
		mScrolling = false;
		mScrollPageIndex = 0;
		mScrollTime = 0f;
		windowPrefabTag.otherGameObjectList[(int)eListIndex.Other_ScrollRoot].transform.localPosition = mScrollRootPos;
	}

	// スクロールは毎フレーム自分の時間で進む（SetTweenDuration の速さ）
	protected override void UpdateInner()
	{
		AdjustTweenFactor(Time.deltaTime);
	}

	// time 秒ぶんスクロールを進める（StaffRollUI からは動画の時間とのずれを合わせる）
	public void AdjustTweenFactor(float time)
	{
		if (!mScrolling) {
			return;
		}
		// While a page's wait runs, the time goes only to the wait; any part that overshoots the
		// wait is not carried into scrolling.
		if (mWaitTime > 0) {
			mWaitTime -= time;
			return;
		}
		mScrollTime += time;
		// This is a loop so that one large step can pass several pages. Each page entered takes
		// its own wait, and indices past the data only move the root. For example, with
		// mUpdateCount 2, mScrollTime 1.5 and time 1, the total is 2.5: one page passes, 0.5
		// remains, and the root sits (index + 0.25) × 240 above its start.
		while (mScrollTime >= mUpdateCount) {
			mScrollTime -= mUpdateCount;
			mScrollPageIndex++;
			if (mScrollPageIndex < mData.ScrollDataNum) {
				ApplyScrollPage(mScrollPageIndex);
				mWaitTime = mData.GetScrollData(mScrollPageIndex).waitTime;
			}
		}
		Vector3 pos = mScrollRootPos;
		pos.y += (mScrollPageIndex + mScrollTime / mUpdateCount) * PAGE_HEIGHT;
		windowPrefabTag.otherGameObjectList[(int)eListIndex.Other_ScrollRoot].transform.localPosition = pos;
	}

	// ページの内容を入れる（ページは画面のページ数ぶんを使い回す）
	private void ApplyScrollPage(int index)
	{
		// Only three page objects are used, in turn. Page index 4 reuses child 1 and is placed at
		// y −960, below page 3, while the root moves up.
		PrefabChildTag page = windowPrefabTag.prefabChildList[(int)eListIndex.Child_ScrollPage + index % SCREEN_PAGE_NUM];
		StaffRollData.ScrollData data = mData.GetScrollData(index);
		page.textList[0].text = data.job;
		page.textList[1].text = data.staff;
		Vector3 pos = page.transform.localPosition;
		pos.y = -index * PAGE_HEIGHT;
		page.transform.localPosition = pos;
	}
}

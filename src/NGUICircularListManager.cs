/*
 * Pages of a list shown on a few physical panels used in turn: the logical page count is set by
 * the window, and each page turn picks the next physical panel and calls the window's delegate to
 * fill it (past either end it calls the "no move" delegate if one is set, else wraps around).
 * The page counter label shows "page/total".
 */
using UnityEngine;

/// <summary>
/// Keeps two positions in step: currentLogicalPageIndex over logicalPageNum pages and
/// currentPanelIndex over physicalPageNum panels. Each move shifts both by the same step, so with 3
/// panels and 10 pages, four forward moves from page 0 on panel 0 leave page 4 on panel 1.
/// </summary>
public class NGUICircularListManager : MonoBehaviour
{
	/// <summary>
	/// Lets the window hide the page changer; SetPageNum asks it only when the changer would
	/// otherwise be shown.
	/// </summary>
	public delegate bool IsEnableDispPageChangerDelegate();
	/// <summary>
	/// When given, its out values replace the visibility that SetPageNum works out from the page
	/// count.
	/// </summary>
	public delegate void PageCounterActiveDelegate(PageCounter.PageNumberDisp pnd, int total, out bool isText, out bool isMark, out bool isOther);

	public NGUICircularPage[]	circularPages = new NGUICircularPage[0];	// physical panels
	public UILabel			pageNumberLabel;
	public GameObject		pageMarkObject;
	public GameObject		pageChangerObject;

	public int currentPanelIndex { get; private set; }
	public int totalPanelCount { get { return physicalPageNum; } }

	/// <summary>
	/// The number of panels actually turned through. Awake sets it to all panels, and
	/// SetPhysicalPageNum can lower it but never raise it above circularPages.Length.
	/// </summary>
	private int physicalPageNum;
	private int logicalPageNum;
	private int currentLogicalPageIndex;

	/// <summary>
	/// Called after a page turn with (panel before the move, page count, new panel, new page).
	/// </summary>
	private WhenChangePage whenMoveBack;
	private WhenChangePage whenMoveForward;
	/// <summary>
	/// Called instead of turning when the page would fall past an end. Setting one of these turns
	/// off wraparound on that side.
	/// </summary>
	private WhenChangePage whenNoMoveBack;
	private WhenChangePage whenNoMoveForward;

	private PageCounter.PageNumberDisp pageNumberDisp;
	private IsEnableDispPageChangerDelegate isEnableDispPageChanger;
	private PageCounterActiveDelegate pageCounterActive;

	void Awake()
	{
		physicalPageNum = circularPages.Length;
	}

	public NGUICircularPage GetCircularPage(int index)
	{
		return circularPages[index];
	}

	public IUICommonSpecification09 GetUICommonSpecification09()
	{
		return GetComponent<IUICommonSpecification09>();
	}

	public void SetPhysicalPageNum(int num)
	{
		// For example, asking for 5 with 3 panels gives 3.
		physicalPageNum = Mathf.Min(num, circularPages.Length);
	}

	public void SetLogicalPageNum(int num)
	{
		logicalPageNum = num;
	}

	public void SetDelegateWhenMoveBack(WhenChangePage method)		{ whenMoveBack = method; }
	public void SetDelegateWhenMoveForward(WhenChangePage method)	{ whenMoveForward = method; }
	public void SetDelegateWhenNoMoveBack(WhenChangePage method)	{ whenNoMoveBack = method; }
	public void SetDelegateWhenNoMoveForward(WhenChangePage method)	{ whenNoMoveForward = method; }

	// logical : back to the first page, physical : back to the first panel
	public void ResetPageManager(bool logical, bool physical = false)
	{
		// Only the indices change here; call RestartInitialPanel and SetPageNum afterwards to
		// update the panels and the label.
		if (logical) {
			currentLogicalPageIndex = 0;
		}
		if (physical) {
			currentPanelIndex = 0;
		}
	}

	public void InitPageNum()
	{
		// With no counter and no callbacks, the label and changer visibility come only from the
		// page count.
		InitPageNum(null, PageCounter.PageNumberDisp.Auto, null, null);
	}

	public void InitPageNum(PageCounter counter, PageCounter.PageNumberDisp disp,
							IsEnableDispPageChangerDelegate isEnable, PageCounterActiveDelegate active)
	{
		pageNumberDisp = disp;
		isEnableDispPageChanger = isEnable;
		pageCounterActive = active;
		SetPageNum();
	}

	// shows the page number of the current page
	public void SetPageNum()
	{
		// By default the label is shown for one page or more, the changer only for two or more,
		// and the mark is hidden.
		bool isText = logicalPageNum > 0;
		bool isMark = false;
		bool isOther = logicalPageNum > 1;
		if (pageCounterActive != null) {
			pageCounterActive(pageNumberDisp, logicalPageNum, out isText, out isMark, out isOther);
		}
		if (pageNumberLabel != null) {
			// For example, index 2 of 5 pages reads "3/5".
			pageNumberLabel.text = (currentLogicalPageIndex + 1) + "/" + logicalPageNum;
			pageNumberLabel.gameObject.SetActive(isText);
		}
		if (pageMarkObject != null) {
			pageMarkObject.SetActive(isMark);
		}
		if (pageChangerObject != null) {
			// The changer needs isOther and, when set, the window's check as well.
			bool enable = isOther && (isEnableDispPageChanger == null || isEnableDispPageChanger());
			pageChangerObject.SetActive(enable);
		}
	}

	// only the current panel is shown
	public void RestartInitialPanel()
	{
		for (int i = 0; i < circularPages.Length; i++) {
			// Every panel except the current one is hidden, including panels beyond
			// physicalPageNum.
			circularPages[i].gameObject.SetActive(i == currentPanelIndex);
		}
	}

	public void RestartInitialPanel(NGUICircularPage page, int logical_page)
	{
		// A page that is not in the array leaves the current panel as it is, but the logical page
		// is still taken.
		int index = System.Array.IndexOf(circularPages, page);
		if (index >= 0) {
			currentPanelIndex = index;
		}
		currentLogicalPageIndex = logical_page;
		RestartInitialPanel();
		SetPageNum();
	}

	public void MoveBack(bool anim)
	{
		Move(-1, whenMoveBack, whenNoMoveBack);
	}

	public void MoveForward(bool anim)
	{
		Move(1, whenMoveForward, whenNoMoveForward);
	}

	private void Move(int dir, WhenChangePage when_move, WhenChangePage when_no_move)
	{
		int current = currentPanelIndex;
		int logical = currentLogicalPageIndex + dir;
		// With 5 pages, a forward move from page 4 gives 5, which is out of range. If a no-move
		// delegate is set, it gets the unchanged indices and nothing moves; otherwise the page
		// wraps to (5+5)%5=0. Moving back from page 0 gives (-1+5)%5=4.
		if (logical < 0 || logical >= logicalPageNum) {
			if (when_no_move != null) {
				when_no_move(current, logicalPageNum, currentPanelIndex, currentLogicalPageIndex);
				return;
			}
			// With zero or one page there is nothing to wrap to, so the move ends without any
			// change. This also keeps the modulo below from dividing by zero.
			if (logicalPageNum <= 1) {
				return;
			}
			logical = (logical + logicalPageNum) % logicalPageNum;
		}
		currentLogicalPageIndex = logical;
		// The guard avoids a modulo by zero. Adding physicalPageNum keeps a backward step
		// non-negative: going back from panel 0 with 3 panels gives 2.
		if (physicalPageNum > 0) {
			currentPanelIndex = (currentPanelIndex + dir + physicalPageNum) % physicalPageNum;
		}
		// Panels and label are updated before when_move runs, so the delegate sees the new panel
		// already shown and the indices already current.
		RestartInitialPanel();
		SetPageNum();
		if (when_move != null) {
			when_move(current, logicalPageNum, currentPanelIndex, currentLogicalPageIndex);
		}
	}
}

// リストをパネルに適用する
// Fills the page panels with a character's list and gives back the page count.
public delegate ListApplyResult ApplyListSetDelegate(int page, int charIndex, UIAreaItemPanelRadioButton[] pagePanels, int option);

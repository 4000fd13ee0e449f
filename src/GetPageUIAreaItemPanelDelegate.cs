// ページのパネルをもらう
// Gives the list panel of a page.
public delegate UIAreaItemPanelRadioButton GetPageUIAreaItemPanelDelegate(int pageIndex);

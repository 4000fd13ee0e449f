// Called by the circular list when its page turns: current and total logical page, the physical panel to fill and the logical page shown there.
public delegate void WhenChangePage(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex);

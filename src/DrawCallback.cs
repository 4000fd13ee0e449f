// Redraw callback registered in DrawTriggerManager; it gets the manager's option value.
public delegate void DrawCallback(int optValue);

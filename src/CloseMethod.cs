// Called when a menu state is closed.
public delegate void CloseMethod();

// Called when a menu state is backed out of (the back button).
public delegate void BackMethod();

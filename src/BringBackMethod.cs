// Called on the state a menu returns to, once the back motion is over.
public delegate void BringBackMethod(int type);

// Called while a party member button of the pass target area is held.
public delegate void OnHoldDelegate(int charIndex);

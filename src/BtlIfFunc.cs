// Handler of an @if keyword of a battle message: answers whether the condition holds.
public delegate bool BtlIfFunc(string arg);

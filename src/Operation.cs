// Operation of an NGUI debug script step: returns non-zero when the condition holds.
public delegate int Operation(int optValue);

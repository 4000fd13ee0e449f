// DecideButton欄からButtonInvokeをもらう
// Gives the button invoke of the decide panel's left button for a layout.
public delegate UIButtonInvoke GetLeftButtonInvokeDelegate(DecideButtonStyle style);

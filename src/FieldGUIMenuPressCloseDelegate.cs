// Called when the field menu's close button is pressed.
public delegate void FieldGUIMenuPressCloseDelegate();

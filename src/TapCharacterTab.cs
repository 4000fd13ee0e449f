// Called when a character tab (or the bag tab) is tapped on.
public delegate void TapCharacterTab(UIRadioButton obj);

// Called when a party member (or the bag) is selected in the pass target area.
public delegate void SelectCharacterSelector(int charIndex);

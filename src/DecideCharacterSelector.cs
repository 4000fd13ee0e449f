// Called when a party member (or the bag) is decided (double tap) in the pass target area.
public delegate void DecideCharacterSelector(int charIndex);

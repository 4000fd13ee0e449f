// Called when a party member is decided in the party select window.
public delegate void DecideTargetPartyCharacter();

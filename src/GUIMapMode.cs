// Which map the map screen shows.
public enum GUIMapMode
{
	World,
	TownAndDungeon,
}

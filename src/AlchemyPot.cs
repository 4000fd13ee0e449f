// The alchemy pot's window: its prefab follows the pot's level.
public class AlchemyPot : GUIWindow
{
}

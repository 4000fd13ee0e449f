// Indices into a list item's tag: its name label and its icon sprite.
public enum PrefabChildTagIndex
{
	Text_Name = 0,
	Sprite_Icon = 0,
}

// Texture bank number used by a battle effect script.
public struct TEXB
{
}

// フリックの向き（OnFlickで渡される）
// The direction of a flick, as OnFlick hands it to a button's FlickMethod.
public enum UIFlickDir
{
}

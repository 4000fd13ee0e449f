// リストの要素を消す時のキー（同じキーの要素をまとめて消す）
// The key list entries are tagged with, so that entries of one key are removed together.
public enum DELETE_KEY : uint
{
}

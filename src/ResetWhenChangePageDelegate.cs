// ページ移動時のリセット
// Resets the list's cursor and description when the page changes.
public delegate void ResetWhenChangePageDelegate(int current, int num);

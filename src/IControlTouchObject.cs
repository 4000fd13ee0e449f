// 物理ボタンで操作されるもの（StateMenuが現在のフローをこれとして返す）
// Marks what the physical buttons control: StateMenu hands the current flow out as one.
public interface IControlTouchObject {
}

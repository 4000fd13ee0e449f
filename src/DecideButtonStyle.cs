// 決定ボタン欄のボタン配置（場面ごとに持ち主が決める）
// The layout of the decide-button panel; the owner's delegates choose and apply it per scene.
public enum DecideButtonStyle
{
}

// 場面ごとのボタン配置をセットする
// Arranges the decide-button panel for a layout.
public delegate void DecideButtonStyleDelegate(DecideButtonStyle bstyle);

// 場面にあわせてボタンの配置をもらう
// Gives the decide-button layout for the player and the selected list row.
public delegate DecideButtonStyle GetButtonStyleDelegate(int playerindex, UIAreaItemPanelUtility panelutility);

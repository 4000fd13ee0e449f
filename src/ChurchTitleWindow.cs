// Title panel of the church: shows the church's name or the subtitle of the chosen service.
public class ChurchTitleWindow : ChurchDelayWindow
{
	// 見出しのメッセージ番号を表示して開く
	public new bool Open(int msgNo)
	{
		SetLabelText(windowPrefabTag.textList[0], msgNo);
		return base.Open(0);
	}
}

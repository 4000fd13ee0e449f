// ラジオボタンの遷移演出
// A transition played when a radio button is chosen.
public interface IRadioButtonTransition
{
	// 遷移開始
	void PlayTransition();
}

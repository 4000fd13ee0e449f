// The three choice buttons under the message window.
internal class MessageWindow3SelectButton : MessageWindow2SelectButton
{
	public override int ButtonNum {
		get { return 3; }
	}
}

// The three choice buttons under the message window.
public class MessageWindow3SelectButton : MessageWindow2SelectButton
{
	public override int ButtonNum {
		get { return 3; }
	}
}

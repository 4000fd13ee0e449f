// A window with the common title bar.
public interface IUICommonSpecification01
{
	void EnableCommonTitleBar( bool sw );
	void SetCommonTitleBarText( int msgId );
	void SetCommonTitleBarText( string str );
}

// Common UI rule 02: a group of buttons that is enabled or disabled all at once.
public interface IUICommonSpecification02
{
	void EnalbeAll(bool sw);
}

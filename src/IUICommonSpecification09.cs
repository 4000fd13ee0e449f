// Common UI rule 09: a page changer (back/next and the page count) that can be switched on and off.
public interface IUICommonSpecification09
{
	void EnablePageChanger(bool sw);
}

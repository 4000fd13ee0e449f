// Common UI rule 03: list text coloured by the HP rate of the member it belongs to.
public interface IUICommonSpecification03
{
	void InitFontColorByRate();
	void SetFontColorByRate(float rate);
	void ResetFontColorByRate();
}

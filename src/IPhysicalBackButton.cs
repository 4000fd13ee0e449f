// A window asked whether the back key may open the quit dialog.
public interface IPhysicalBackButton
{
	bool CanOpenQuitDialog();
}

/*
 * Opens and closes the field character tab without its buttons; charTabFlg makes Open and Close
 * act and return true only from the opposite state, so repeated calls do nothing.
 */
namespace nameShop
{
	public class ShopCharTab
	{
		private bool charTabFlg;

		public ShopCharTab()
		{
			charTabFlg = false;
		}

		public bool Open()
		{
			if (!charTabFlg)
			{
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().BeginNoBtn();
				charTabFlg = true;
				return true;
			}
			return false;
		}

		public bool Close()
		{
			if (charTabFlg)
			{
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().End();
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().CallQuit();
				charTabFlg = false;
				return true;
			}
			return false;
		}
	}
}

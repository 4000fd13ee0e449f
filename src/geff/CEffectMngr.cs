// Manager of the effects a main loop starts; mloop deletes them when a loop ends. No file of this port starts one, so it holds none.
namespace geff
{
	public class CEffectMngr : CppClass
	{
		// 全エフェクトの削除
		public void Delete()
		{
		}
	}
}

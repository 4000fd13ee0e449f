// 松明の炎（チーム画面の飾り）
// The torch fire drawn as a decoration of the team screen.
public class CFireTorch : CppClass
{
}

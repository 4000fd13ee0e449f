/// <summary>
/// 文字・オブジェクト配置の座標計算
/// </summary>
public static class Typography
{
    public enum Alignment
    {
        Left,
        Center,
        Right,
    }

    /// <summary>
    /// 揃え方に合わせて左端・中央・右端の座標を求める
    /// </summary>
    /// <param name="pos">[0]:左端 [1]:中央 [2]:右端</param>
    /// <param name="length"></param>
    /// <param name="type"></param>
    /// <param name="origin"></param>
    public static void CalcTypographicAlignment(ref float[] pos, float length, Alignment type, float origin = 0f)
    {
        // pos needs at least three elements, and origin becomes the left, centre or right point
        // depending on type. Example: length 100, Center, origin 50 gives [0, 50, 100], and Right
        // with origin 200 gives [100, 150, 200]. Any other type value leaves pos unchanged.
        switch (type)
        {
            case Alignment.Left:
                pos[0] = origin;
                pos[1] = pos[0] + length / 2f;
                pos[2] = pos[0] + length;
                break;

            case Alignment.Center:
                pos[1] = origin;
                pos[2] = pos[1] + length / 2f;
                pos[0] = pos[1] - length / 2f;
                break;

            case Alignment.Right:
                pos[2] = origin;
                pos[1] = pos[2] - length / 2f;
                pos[0] = pos[2] - length;
                break;
        }
    }

    /// <summary>
    /// 等間隔に並べた時の各オブジェクトの座標を求め、全体の幅を返す
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="posNum"></param>
    /// <param name="objectW"></param>
    /// <param name="betweenW"></param>
    /// <param name="origin"></param>
    /// <returns>全体の幅(配置数が0以下なら-1)</returns>
    public static float CalcPlacementCoordinate(ref float[] pos, int posNum, float objectW, float betweenW, float origin = 0f)
    {
        float totalWidth = -1f;
        Debug.AssertMsg(pos.Length >= posNum, "pos is not enough");

        // With zero or a negative count, pos is left untouched and -1 is returned.
        if (posNum <= 0)
        {
            return totalWidth;
        }

        pos[0] = origin;
        for (int i = 1; i < posNum; ++i)
        {
            // Each value is a left edge stepping by objectW + betweenW; with objectW 40, betweenW
            // 10, origin 0 and three objects, pos becomes 0, 50, 100.
            pos[i] = origin + objectW * i + betweenW * i;
        }

        // There is one fewer gap than objects; the example above gives 40*3 + 10*2 = 140, which is
        // the last left edge plus one object width.
        totalWidth = objectW * posNum + betweenW * (posNum - 1);
        return totalWidth;
    }
}

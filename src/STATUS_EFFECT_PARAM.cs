using UnityEngine;

public class STATUS_EFFECT_PARAM : CppClass {
    /// <summary>
    /// 座標
    /// </summary>
    public Vector3 m_pos = new Vector3();
    /// <summary>
    /// 振幅（サイン用）
    /// </summary>
    public float m_amplitude;
    /// <summary>
    /// 透明度
    /// </summary>
    public int m_alpha;
    /// <summary>
    /// 透明度（サブ・修正用）
    /// </summary>
    public int m_sub_alpha;
    /// <summary>
    /// 角度
    /// </summary>
    public float m_angle;
    /// <summary>
    /// スケール
    /// </summary>
    public float m_scale;
    /// <summary>
    /// 回転数
    /// </summary>
    public float m_rotate;
    /// <summary>
    /// ライフカウンタ
    /// </summary>
    public short m_life_count;

}

/// <summary>
/// Camera motion record pairing five integer flags with fov, roll, quaternion, position and
/// reference values; ResetFlag clears only the flags.
/// </summary>
public class mgMOTION_CAMERA_DATA : CppClass
{
    public int pose_flag;
    public int ref_flag;
    public int pos_flag;
    public int fov_flag;
    public int roll_flag;
    public float fov;
    public float roll;
    public sceVu0FVECTOR pose_quat;
    public sceVu0FVECTOR pos;
    public sceVu0FVECTOR _ref;

    public void ResetFlag()
    {
        pose_flag = pos_flag = fov_flag = roll_flag = ref_flag = 0;
    }
}

// Hit attribute of a collision polygon as the camera reads it (same value as COLATR_CHARA_ATARI).
public enum COLATR_CAMERA_ATARI
{
}

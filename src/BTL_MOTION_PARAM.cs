// Action and motion info of a battle chara (a record of the action data file: motion names, frames, hits).
public class BTL_MOTION_PARAM : DQ_ACTION_MOT_ATKINFO
{
}

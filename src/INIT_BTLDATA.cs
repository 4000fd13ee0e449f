// Task that builds the battle's data when the battle starts.
public class INIT_BTLDATA
{
}

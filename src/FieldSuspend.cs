// Field menu flow of the suspend command (see MenuKeyWaitFlow).
public class FieldSuspend : MenuKeyWaitFlow<FieldSuspend, FieldSuspendStatus>
{
}

// Strategy flow of returning to the title (see MenuKeyWaitFlow).
public class FieldReturnTitle : MenuKeyWaitFlow<FieldReturnTitle, FieldReturnTitleStatus>
{
}

// Control of the events booted from the map, held by the script data.
public class CEventBootCtrl
{
}

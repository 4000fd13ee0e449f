/// <summary>
/// Empty static class that declares no members.
/// </summary>
public static class variant_data
{
}

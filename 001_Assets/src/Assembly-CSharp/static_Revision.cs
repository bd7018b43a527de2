/// <summary>
/// A single compile-time revision number constant, set to 1.
/// </summary>
public static class Revision
{
    public const int number_g = 1;
}

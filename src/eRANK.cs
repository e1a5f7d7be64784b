/// <summary>
/// Ranks S to D take the values 1 to 5, leaving 0 for Error, which is also the default value.
/// </summary>
public enum eRANK
{
    Error   = 0,
    S       = 1,
    A       = 2,
    B       = 3,
    C       = 4,
    D       = 5,
}

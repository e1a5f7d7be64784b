/// <summary>
/// Text ids for stage-select messages; the values start at 1.
/// </summary>
public enum TXTIDSTAGESELECT
{
    CONTINUE_EXIST          = 1,
    CONTINUE_MSG            = 2,
    REMOVE_CONTINUE_MSG     = 3,
}

/// <summary>
/// Lists three difficulty levels: Normal, Hard and Hell.
/// </summary>
public enum eDIFFICULTY
{
    Normal,
    Hard,
    Hell,
}

/// <summary>
/// Kinds of credits entry: titles, one or two text columns, images and gaps.
/// </summary>
public enum CreditType
{
    Title,
    SingleColumn,
    TwoColumns,
    Image,
    EmptySpace
}

namespace PenStyling
{
    /// <summary>
    /// Where a stroke lies against the outline it draws.
    /// 中文：描边相对于轮廓的位置。
    /// </summary>
    internal enum StrokeMode
    {
        Center,
        Inside,
        Outside
    }
}

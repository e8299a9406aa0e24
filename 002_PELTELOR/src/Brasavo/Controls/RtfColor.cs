namespace Brasavo.Controls
{
    /// <summary>
    /// Colors available for use in rich text
    /// </summary>
    public enum RtfColor
    {
        Black,
        Maroon,
        Green,
        Olive,
        Navy,
        Purple,
        Teal,
        Gray,
        Silver,
        Red,
        Lime,
        Yellow,
        Blue,
        Fuchsia,
        Aqua,
        White
    }
}

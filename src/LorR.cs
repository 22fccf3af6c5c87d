public enum LorR
{
    Left,
    Right,
}

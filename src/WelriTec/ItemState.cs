namespace WelriTec
{
    /// <summary>
    /// Whether an item is selected on the board.
    /// </summary>
    public enum ItemState
    {
        Normal = 0,
        Selected = 1
    }
}

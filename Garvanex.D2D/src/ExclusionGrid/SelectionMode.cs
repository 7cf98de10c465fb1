namespace Garvanex.D2D.ExclusionGrid
{
    /// <summary>
    /// Режимы выделения сетки.
    /// </summary>
    public enum SelectionMode
    {
        /// <summary>
        /// Выделение не происходит.
        /// </summary>
        None = 0,

        /// <summary>
        /// Implicit values follow None: Exclude is 1, Include is 2.
        /// </summary>
        Exclude,
        Include,
    }
}

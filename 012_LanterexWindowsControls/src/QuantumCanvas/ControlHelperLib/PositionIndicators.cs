namespace Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib
{
    /// <summary>
    /// The edge or corner a resize indicator sits on.
    /// </summary>
    public enum PositionIndicators
    {
        None,
        North,
        South,
        East,
        West,
        NorthWest,
        NorthEast,
        SouthWest,
        SouthEast
    }
}

namespace ARotor
{
    /// <summary>
    /// Unit of the flow rates handed between the views.
    /// </summary>
    public enum FlowrateDimension
    {
        /// <summary>
        /// m³/h
        /// </summary>
        M3h
    }
}

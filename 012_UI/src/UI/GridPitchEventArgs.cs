namespace UI
{
    /// <summary>
    /// Handler for grid pitch changes.
    /// </summary>
    public delegate void GridPitchEventHndler(object sender, GridPitchEventArgs e);
}

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: the constant the hub's import and filter setup names
    /// (Observable.NullString, "the empty-string column").
    /// </summary>
    internal static class Observable
    {
        internal const string NullString = "";
    }
}

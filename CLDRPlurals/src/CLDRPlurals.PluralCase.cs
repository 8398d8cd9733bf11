namespace CLDRPlurals
{
    /// <summary>
    /// The plural forms a rule in NumberPlurals can pick. A locale uses only some of them; Other
    /// is the form every rule falls back to.
    /// </summary>
    public enum PluralCase
    {
        Zero,
        One,
        Two,
        Few,
        Many,
        Other,
    }
}

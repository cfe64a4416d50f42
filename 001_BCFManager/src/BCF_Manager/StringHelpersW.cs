namespace BCF_Manager
{
    /// <summary>
    /// Label comparison of the value lists: case-insensitive, with an underscore ordered before
    /// every other character, so "_A" lists before "A" and "A_B" before "AB".
    /// </summary>
    internal static class StringHelpersW
    {
        public static int CompareUnderscoreAwareCI(string a, string b)
        {
            int n = System.Math.Min(a.Length, b.Length);
            for (int i = 0; i < n; i++)
            {
                char ca = char.ToUpperInvariant(a[i]);
                char cb = char.ToUpperInvariant(b[i]);
                if (ca == cb)
                    continue;
                if (ca == '_')
                    return -1;
                if (cb == '_')
                    return 1;
                return string.Compare(ca.ToString(), cb.ToString(), System.StringComparison.InvariantCultureIgnoreCase) < 0 ? -1 : 1;
            }
            return a.Length.CompareTo(b.Length);
        }
    }
}

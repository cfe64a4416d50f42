// Stand-in for the obfuscator's hidden string table (ResourceAccess.ResourceLoader): the table is
// not decoded, so every lookup gives an empty string.
namespace ResourceAccess
{
    public static class ResourceLoader
    {
        public static string GetString(int id)
        {
            return string.Empty;
        }
    }
}

// Stand-in for another of the obfuscator's hidden string tables (ResourceStrings.ProductCaptions):
// the table is not decoded, so every lookup gives an empty string.
namespace ResourceStrings
{
    public static class ProductCaptions
    {
        public static string d2ylsKKR7s(int id)
        {
            return string.Empty;
        }
    }
}

/// <summary>
/// Internal class whose private static Initialize method has an empty body.
/// </summary>
internal class Module
{
    private static void Initialize()
    {
    }
}

/*
 * Static analytics entry points whose bodies are empty, so each call returns without effect.
 */
namespace BCF_Manager;

public class SharedAnalytics
{
    public static void TrackEvent(string category, string eventName)
    {
    }

    public static void SetupAnalytics(string managerName, string edition, bool optOut = false)
    {
    }

    public static void TeardownAnalytics()
    {
    }
}

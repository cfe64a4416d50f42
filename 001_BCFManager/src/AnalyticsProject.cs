/// <summary>
/// Names three analytics projects as enum values numbered zero to two.
/// </summary>
public enum AnalyticsProject
{
    BC_DEV_TEST,
    JaltaTra_ZOOM,
    JaltaTra_BCFM,
}

/*
 * Lists connection modes: unknown, three automatic variants, and fixed 1.0 or 2.1 API choices.
 */
namespace ConnectModes
{
    internal enum ConnectMode
    {
        connectModeUnknown,
        connectModeBcfApiAuto,
        connectModeBcfApiAutoBasic,
        connectModeBcfApiAutoExtended,
        connectModeBcfApi10Basic,
        connectModeBcfApi21Basic,
        connectModeBcfApi21Extended
    }
}

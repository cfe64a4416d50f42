// Stand-in for PRIVIVEX.Controllers.Mapping.LocalizationMap of the maker's shared library: the
// texts by key that the IDS palette fills (collection initializer) and reads.
using System.Collections.Generic;

namespace PRIVIVEX.Controllers.Mapping
{
    public class LocalizationMap : Dictionary<string, string>
    {
    }
}

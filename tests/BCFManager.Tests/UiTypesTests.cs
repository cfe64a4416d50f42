using System;
using BCF_Manager;
using Xunit;

namespace BCFManager.Tests
{
    // Elements without a stored IfcGUID parameter get their GUID from IfcGuid.ToIfcGuid
    // (App_Interface.GetElement_IFCguid).
    public class UiTypesTests
    {
        [Fact]
        public void GuidIsWrittenAs22CharactersOfTheIfcAlphabet()
        {
            // 01 | 02 03 04 | 05 06 07 | ... : "01", then 0x020304 = 0,32,12,4 -> "0WC4", 0x050607 -> "1GO7", ...
            string ifcGuid = IfcGuid.ToIfcGuid(new Guid("01020304-0506-0708-090a-0b0c0d0e0f10"));
            Assert.Equal("010WC41GO720aA2mmD3WyG", ifcGuid);

            // The first character holds only the top 2 bits, so all bits set give '3' and then '$'.
            Assert.Equal("3" + new string('$', 21), IfcGuid.ToIfcGuid(new Guid("ffffffff-ffff-ffff-ffff-ffffffffffff")));
        }
    }
}

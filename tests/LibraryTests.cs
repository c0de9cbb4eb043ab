using eCDFObjects;
using eCDFObjects.SqlData;
using Xunit;

namespace eCDFCompta.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void ClientListInBothModes()
        {
            using (Sample MySample = new Sample())
            {
                InfosConnectIGE MyComm, MyData;
                MySample.Connexions(DataBaseIGE.DBAccess, "SOC1", out MyComm, out MyData);
                Assert.Equal(new[] { "SOC1", "SOC2" }, new CAccessDossier(DataBaseIGE.DBAccess, MyComm).DossierList);
            }
        }
    }
}

/*
 * Checks Localization.GetString against the Mui resources, both for a key that exists and for a
 * missing one.
 */
using Tallenex.LANTAVIA.Mui;
using Xunit;

namespace LANTAVIA.Tests.Mui
{
    public class LocalizationTests
    {
        [Fact]
        public void GetString_ReadsTheMuiResource()
        {
            Assert.Equal("This name is already used. Enter a unique name.", Localization.GetString("messageEnterUniqueName"));
        }

        [Fact]
        public void GetString_MissingKey_GivesTheDefaultOrTheMarker()
        {
            // A missing key gives the supplied default, or the key wrapped as $(key) when no
            // default is supplied.
            Assert.Equal("Fallback", Localization.GetString("noSuchKeyInMui", "Fallback"));
            Assert.Equal("$(noSuchKeyInMui)", Localization.GetString("noSuchKeyInMui"));
        }
    }
}

using System.Collections.Generic;
using TrackIt.Application.Web.Framework.Common;
using Xunit;

namespace Tests
{
    public class UserPreferencesManagerTests
    {
        [Fact]
        public void SetThenGetReadsThePreferencesBack()
        {
            UserPreferencesManager.Set(7001, new Dictionary<string, object> { { "theme", "dark" } });

            Assert.Equal("dark", UserPreferencesManager.Get<Dictionary<string, object>>(7001)["theme"]);
        }

        [Fact]
        public void GetGivesDefaultForAUserWithoutPreferences()
        {
            Assert.Null(UserPreferencesManager.Get<Dictionary<string, object>>(7002));
        }
    }
}

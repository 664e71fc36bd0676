/*
 * Stores preferences for one user id and reads them back, and checks that a user with nothing
 * stored gets null.
 */
using System;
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
            // A fresh GUID means a value left stored by an earlier run cannot make the test pass.
            string theme = Guid.NewGuid().ToString();
            UserPreferencesManager.Set(7001, new Dictionary<string, object> { { "theme", theme } });

            Assert.Equal(theme, UserPreferencesManager.Get<Dictionary<string, object>>(7001)["theme"]);
        }

        [Fact]
        public void GetGivesDefaultForAUserWithoutPreferences()
        {
            // Id 7002 is never set in these tests, so Get returns the type's default, null.
            Assert.Null(UserPreferencesManager.Get<Dictionary<string, object>>(7002));
        }
    }
}

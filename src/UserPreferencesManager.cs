/*
 * Stores and loads per-user preferences as one JSON string in the "json" parameter of a
 * configuration section. Both methods take a fresh Configuration from ConfigurationFactory and
 * dispose of it when they finish. Set serializes any object and writes a new section under the
 * locator's Key. Get reads the section named from the locator's AppConfigKey and UserId and
 * deserializes it into T.
 */
using System;
using TrackIt.Application.Web.Framework.Common;
using TrackIt.Core.Configuration;

namespace TrackIt.Application.Web.Framework.Common
{
    public static class UserPreferencesManager
    {
        private const string JsonParameterName = "json";

        public static T Get<T>(int userId)
        {
            using (TrackIt.Core.Configuration.Configuration config =
                TrackIt.Core.Configuration.ConfigurationFactory.GetInstance())
            {
                T preference = default(T);
                // Any exception thrown while locating, reading or deserializing is swallowed, so
                // the caller gets default(T), such as null for a class, instead of an error.
                try
                {
                    UserPreferencesLocator locator = GetLocator(userId);
                    // The name has the form "/{AppConfigKey}.{UserId}", built from the locator's
                    // values.
                    string sectionName = "/" + locator.AppConfigKey + "." + locator.UserId;
                    var section = config.GetSection(locator, sectionName);
                    string json = section.GetStringParameterValue(JsonParameterName);
                    var jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                    preference = jss.Deserialize<T>(json);
                }
                catch (Exception)
                {
                }

                return preference;
            }
        }

        public static void Set(int userId, object preferences)
        {
            UserPreferencesLocator locator = GetLocator(userId);
            using (TrackIt.Core.Configuration.Configuration config =
                TrackIt.Core.Configuration.ConfigurationFactory.GetInstance())
            {
                // A new section is created each time, so the stored JSON replaces whatever is
                // saved for the locator.
                var section = new ConfigurationSection(locator.Key, "/", null);
                var jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                string json = jss.Serialize(preferences);
                section.SetParameterValue(JsonParameterName, json);
                config.SetSection(locator, section);
            }
        }

        private static UserPreferencesLocator GetLocator(int userId)
        {
            // The cast throws InvalidCastException if the factory returns another locator type.
            return (UserPreferencesLocator)ConfigurationLocatorFactory.
                    GetWebUserPreferencesConfigurationLocator(userId.ToString());
        }
    }
}

using System;
using System.IO;
using TrackIt.Application.Web.Framework.Common;
using Xunit;

namespace Tests
{
    public class UrlHelperExtensionsTests
    {
        [Theory]
        [InlineData("<add key=\"ContentVersion\" value=\"3\" />", "Content.3")]
        [InlineData("<add key=\"ContentVersion\" value=\"\" />", "Content")]
        [InlineData("", "Content")]
        public void ContentFolderFollowsTheContentVersionSetting(string setting, string folder)
        {
            // Once System.Web's runtime has run, Mono's test host stops reading its own config,
            // so the setting is read in a new application domain with a config file of its own.
            string configFile = Path.GetTempFileName();
            File.WriteAllText(configFile, "<configuration><appSettings>" + setting + "</appSettings></configuration>");
            AppDomain domain = AppDomain.CreateDomain("content", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = configFile
            });
            try
            {
                domain.DoCallBack(() => AppDomain.CurrentDomain.SetData("folder",
                    UrlHelperExtensions.GetContentFolderVirtualPath()));
                Assert.Equal(@"~\" + folder + @"\", domain.GetData("folder"));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(configFile);
            }
        }
    }
}

/*
 * Builds URLs under a content folder whose name carries the ContentVersion app setting. For
 * example, ContentVersion "7" gives the folder "Content.7", and VersionedContent turns "site.css"
 * into url.Content("~\Content.7\site.css").
 */
using System.Web.Mvc;
using TrackIt.Core.Localization;

namespace TrackIt.Application.Web.Framework.Common
{
    public static class UrlHelperExtensions
    {
        public static string GetContentFolderVirtualPath()
        {
            return string.Format(@"~\{0}\", GetContentFolderName());
        }

        public static string GetContentFolderName()
        {
            string version = System.Web.Configuration.WebConfigurationManager.AppSettings["ContentVersion"];
            // An empty or missing setting falls back to the plain "Content" folder.
            if (!Utility.Common.ValueUtility.IsEmptyOrNullString(version))
            {
                return string.Format("Content.{0}", version);
            }
            return "Content";
        }

        public static string VersionedContent(this UrlHelper url, string contentPath)
        {
            var root = GetContentFolderVirtualPath();
            return url.Content(root + contentPath);
        }
    }
}

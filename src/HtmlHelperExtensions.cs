/*
 * Helpers that render page fragments for MVC views. The script and stylesheet helpers each build a
 * UrlHelper from the current request and resolve the file under the versioned content root from
 * UrlHelperExtensions. Json serializes any object with JavaScriptSerializer, and LocalizedText
 * returns an HTML-encoded label from the default localizer.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using TrackIt.Core.Localization;

namespace TrackIt.Application.Web.Framework.Common
{
    public static class HtmlHelperExtensions
    {
        /// <summary>
        /// The trailing newline and indent let successive tags line up in the page source.
        /// </summary>
        private const string jsTagFormat = "<script type=\"text/javascript\" src=\"{0}\"></script>\n    ";

        public static string Json(this HtmlHelper html, object obj)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            return jss.Serialize(obj);
        }

        public static string ScriptsFromList(this HtmlHelper html, string scriptListFile,
            string minifiedScriptFile)
        {
            StringBuilder script = new StringBuilder();
            var url = new UrlHelper(html.ViewContext.RequestContext);
            // Only minifiedScriptFile is resolved, under the scripts folder of the versioned root.
            var minifiedRelativePath = url.VersionedContent(@"scripts\" + minifiedScriptFile);
            script.AppendFormat(jsTagFormat, minifiedRelativePath);
            // TrimEnd removes the newline and spaces that come from jsTagFormat.
            return script.ToString().TrimEnd();
        }

        public static string Script(this HtmlHelper html, string debugScript, string releaseScript)
        {
            var url = new UrlHelper(html.ViewContext.RequestContext);
            var minifiedRelativePath = url.VersionedContent(@"scripts\" + releaseScript);
            // The result is not trimmed, so it keeps the format's trailing newline and indent.
            return string.Format(jsTagFormat, minifiedRelativePath);
        }

        public static string Css(this HtmlHelper html, string debugFile, string releaseFile)
        {
            UrlHelper url = new UrlHelper(html.ViewContext.RequestContext);
            // The stylesheet path is taken relative to the content root itself, with no scripts
            // prefix.
            string file = url.VersionedContent(releaseFile);
            return string.Format("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}\" />", file);
        }

        public static string LocalizedText(this HtmlHelper html, int metadataId)
        {
            string text = Localization.GetDefaultLocalizer().GetLabelLocalized(metadataId);
            return HttpUtility.HtmlEncode(text);
        }
    }
}

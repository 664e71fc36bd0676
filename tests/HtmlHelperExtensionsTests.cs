/*
 * Runs the HTML helpers against a request for the virtual application /app. The tests check JSON
 * output and the script and stylesheet tags, each built under /app/Content from the second file
 * argument. They also check that a localized label comes back HTML-encoded.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using TrackIt.Application.Web.Framework.Common;
using Xunit;

namespace Tests
{
    public class HtmlHelperExtensionsTests
    {
        // The test host has no ContentVersion setting, so the content folder is plain "Content" here.
        private readonly HtmlHelper html;

        public HtmlHelperExtensionsTests()
        {
            // A new context per test instance, so no test sees request state left by another.
            var httpContext = new HttpContextWrapper(new HttpContext(new SimpleWorkerRequest(
                "/app", AppDomain.CurrentDomain.BaseDirectory, "default.aspx", "", new StringWriter())));
            var requestContext = new RequestContext(httpContext, new RouteData());
            html = new HtmlHelper(new ViewContext { RequestContext = requestContext, HttpContext = httpContext }, new ViewPage());
        }

        [Fact]
        public void JsonSerializesTheObject()
        {
            Assert.Equal("{\"Id\":7,\"Tags\":[\"a\"]}", html.Json(new { Id = 7, Tags = new[] { "a" } }));
        }

        [Fact]
        public void ScriptEmitsTheReleaseScriptUnderTheContentFolder()
        {
            // Script's output ends with a newline and four spaces, so the expected string keeps
            // them.
            Assert.Equal("<script type=\"text/javascript\" src=\"/app/Content/scripts/app.min.js\"></script>\n    ",
                html.Script("app.js", "app.min.js"));
        }

        [Fact]
        public void ScriptsFromListEmitsOneTrimmedTagForTheMinifiedFile()
        {
            // Even when the list file is absent, one tag for the minified file comes back, with no
            // trailing whitespace.
            Assert.Equal("<script type=\"text/javascript\" src=\"/app/Content/scripts/all.min.js\"></script>",
                html.ScriptsFromList("missing-list.txt", "all.min.js"));
        }

        [Fact]
        public void CssLinksTheReleaseStylesheet()
        {
            Assert.Equal("<link rel=\"stylesheet\" type=\"text/css\" href=\"/app/Content/site.min.css\" />",
                html.Css("site.css", "site.min.css"));
        }

        [Fact]
        public void LocalizedTextEncodesTheDefaultCulturesLabel()
        {
            // The default culture's label "Name & title" is returned with & encoded as &amp;.
            Assert.Equal("Name &amp; title", html.LocalizedText(101));
        }
    }
}

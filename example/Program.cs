/*
 * Builds a minimal ASP.NET request for a virtual application at /app, wraps it in MVC's HtmlHelper
 * and UrlHelper, and prints what each library helper returns. It then writes the fr-FR metadata
 * script into the base directory and echoes the file. Next it shows the error-message lookup for a
 * defined and an undefined code and throws and catches a JSON action exception. Last, it stores
 * and reads back the preferences of one user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using TrackIt.Application.Web.Framework.Common;
using TrackIt.Framework.ErrorHandling;

namespace Example
{
    /// <summary>
    /// Plays the host's part and calls each helper of the library once.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // The worker request roots virtual path "/app" at the base directory, so URLs the
            // helpers build start with "/app/".
            var httpContext = new HttpContextWrapper(new HttpContext(
                new SimpleWorkerRequest("/app", baseDirectory, "default.aspx", "", new StringWriter())));
            var requestContext = new RequestContext(httpContext, new RouteData());
            var html = new HtmlHelper(new ViewContext { RequestContext = requestContext, HttpContext = httpContext }, new ViewPage());
            var url = new UrlHelper(requestContext);

            Console.WriteLine("Content folder: " + UrlHelperExtensions.GetContentFolderName()
                + ", virtual path: " + UrlHelperExtensions.GetContentFolderVirtualPath());
            Console.WriteLine("Json: " + html.Json(new { Id = 7, Name = "Desk" }));
            Console.WriteLine("Script: " + html.Script("app.js", "app.min.js").TrimEnd());
            Console.WriteLine("ScriptsFromList: " + html.ScriptsFromList("scripts.txt", "all.min.js"));
            Console.WriteLine("Css: " + html.Css("site.css", "site.min.css"));
            Console.WriteLine("VersionedContent: " + url.VersionedContent("images/logo.png"));
            Console.WriteLine("LocalizedText: " + html.LocalizedText(101));

            // The script is written to the directory passed here, named prefix + "." + culture +
            // ".js", which is why the next statement reads UIMetadata.fr-FR.js from the same
            // place.
            int version = MetadataManager.GenerateJavaScript("fr-FR", baseDirectory, "UIMetadata", "UIMetadataIds.txt");
            Console.WriteLine("GenerateJavaScript: version " + version + Environment.NewLine
                + File.ReadAllText(Path.Combine(baseDirectory, "UIMetadata.fr-FR.js")));

            Console.WriteLine("Error message: " + MetadataManager.GetErrorCodeNotFoundMessage(ErrorCode.JsonActionFailed, new object[] { "save" }));
            // 99 names no ErrorCode member, so this takes the fallback that lists the code and its
            // arguments.
            Console.WriteLine("Fallback message: " + MetadataManager.GetErrorCodeNotFoundMessage((ErrorCode)99, new object[] { "save" }));
            Console.WriteLine("T2: " + MetadataManager.T2("Save"));
            try
            {
                throw new JsonActionException(new IOException("disk full"), ErrorCode.JsonActionFailed, "save");
            }
            catch (JsonActionException e)
            {
                Console.WriteLine("JsonActionException: " + e.Code + " (" + string.Join(", ", e.Parameters) + "), inner: " + e.InnerException.Message);
            }

            UserPreferencesManager.Set(42, new Dictionary<string, object> { { "theme", "dark" }, { "pageSize", 25 } });
            var preferences = UserPreferencesManager.Get<Dictionary<string, object>>(42);
            Console.WriteLine("Preferences of user 42: theme " + preferences["theme"] + ", pageSize " + preferences["pageSize"]);
            // User 43 has stored nothing, so Get returns null and "none" is printed.
            Console.WriteLine("Preferences of user 43: " + (UserPreferencesManager.Get<Dictionary<string, object>>(43) == null ? "none" : "some"));
        }
    }
}

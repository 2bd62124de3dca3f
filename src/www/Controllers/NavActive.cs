using System.Linq.Expressions;
using System.Web.Mvc;

namespace www.Controllers
{
    public static class NavActive
    {
        /// <summary>
        /// Returns the CSS class "active" only when both the controller and action names match the
        /// current route exactly. The comparison is case-sensitive.
        /// </summary>
        public static string NavActives(this HtmlHelper htmlHelper, string actionName, string controllerName)
        {
            var currentController = htmlHelper.ViewContext.RouteData.GetRequiredString("controller");
            var currentAction = htmlHelper.ViewContext.RouteData.GetRequiredString("action");
            if (controllerName == currentController && currentAction == actionName)
                return "active";
            else
                return string.Empty;
        }

        /// <summary>
        /// Stored pictures ("Images/…", "~/Images/…", "/Content/…") resolve from the site root,
        /// whatever the page's URL; absolute URLs (YouTube thumbnails) stay as they are.
        /// </summary>
        public static string Picture(this UrlHelper urlHelper, string path)
        {
            if (string.IsNullOrEmpty(path) || path.StartsWith("//") || path.Contains("://"))
                return path;
            return urlHelper.Content("~/" + path.TrimStart('~', '/'));
        }
    }
}

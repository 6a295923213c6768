using Microsoft.AspNetCore.Mvc.Rendering;

namespace WebServices.Utils
{
    public static class HtmlHelpers
    {
        /// <summary>
        /// "active" for the menu item of the current route's controller and action, else "".
        /// </summary>
        public static string MenuActive(this IHtmlHelper html, string controller, string action)
        {
            var values = html.ViewContext.RouteData.Values;
            return string.Equals(values["controller"] as string, controller, StringComparison.OrdinalIgnoreCase)
                && string.Equals(values["action"] as string, action, StringComparison.OrdinalIgnoreCase) ? "active" : "";
        }
    }
}

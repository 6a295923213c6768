/*
 * Writes the shared HTML layout that wraps each view: a head with styles and scripts, a navbar,
 * the view's own body, a small area-switching script and an optional "scripts" section. All output
 * comes from the state machine's MoveNext, which writes the page top to bottom in one pass and
 * then completes the task builder, or hands it any exception. The navbar's right side varies by
 * request. A signed-in user gets a logout form carrying an antiforgery token, a link to the
 * account manager page showing their user name, and an area dropdown when ViewBag.Account allows
 * it. Picking an area posts its id and reloads the page.
 */
#pragma warning disable 1591
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Views_Shared__Layout), @"mvc.1.0.view", @"/Views/Shared/_Layout.cshtml")]
namespace AspNetCore
{
    using System.Linq;
    using Microsoft.AspNetCore.Mvc.Rendering;

    public partial class Views_Shared__Layout : Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        private partial struct ExecuteAsyncStateMachine : global::System.Runtime.CompilerServices.IAsyncStateMachine
        {
            /// <summary>
            /// No await appears in the body, so one call writes the whole page and then finishes
            /// the builder, either with a result or with the exception.
            /// </summary>
            void global::System.Runtime.CompilerServices.IAsyncStateMachine.MoveNext()
            {
                try
                {
                // The document head, with the libraries that the views' scripts use, and the navbar.
                __page.WriteLiteral("<!DOCTYPE html>\r\n<html>\r\n<head>\r\n    <meta charset=\"utf-8\" />\r\n    <meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\" />\r\n    <title>");
                // ViewBag.Title is dynamic, and Write HTML-encodes it.
                __page.Write(__page.ViewBag.Title);
                __page.WriteLiteral("</title>\r\n    <link rel=\"stylesheet\" href=\"/lib/bootstrap/dist/css/bootstrap.min.css\" />\r\n    <style>\r\n        [v-cloak] { display: none; }\r\n    </style>\r\n    <script src=\"/lib/jquery/dist/jquery.min.js\"></script>\r\n    <script src=\"/lib/bootstrap/dist/js/bootstrap.min.js\"></script>\r\n    <script src=\"/lib/vue/dist/vue.min.js\"></script>\r\n</head>\r\n<body>\r\n    <div class=\"navbar navbar-default\">\r\n        <div class=\"container\">\r\n            <div class=\"navbar-header\">\r\n                <a class=\"navbar-brand\" href=\"/\">WebServices</a>\r\n            </div>\r\n            <ul class=\"nav navbar-nav\">\r\n                <li");
                __page.BeginWriteAttribute("class", " class=\"", 0, "\"", 0, 1);
                // Whatever MenuActive returns for the Account controller's Users action becomes
                // the entire class value of this item.
                __page.WriteAttributeValue("", 0, WebServices.Utils.HtmlHelpers.MenuActive(__page.Html, "Account", "Users"), 0, 0, false);
                __page.EndWriteAttribute();
                __page.WriteLiteral("><a href=\"/Account/Users\">Пользователи</a></li>\r\n            </ul>\r\n");
                // The logout form, and the part inside it, are only there for a signed-in user.
                if (__page.User.Identity.IsAuthenticated)
                {
                __page.WriteLiteral("                    <form action=\"/Account/LogOff\" method=\"post\" id=\"logoutForm\" class=\"navbar-right\">");
                __page.BeginContext(17715, 96, true);
                __page.WriteLiteral("\r\n                        <ul class=\"nav navbar-nav navbar-right\">\r\n                            ");
                __page.EndContext();
                __page.BeginContext(17812, 23, false);
                // The token goes inside the logout form, so it is posted along with the form.
                __page.Write(__page.Html.AntiForgeryToken());
                __page.EndContext();
                __page.BeginContext(17835, 2, true);
                __page.WriteLiteral("\r\n");
                __page.EndContext();
                // The conditions are checked left to right and stop at the first failure. A null
                // Account is caught before any of its members are read. Any HasAccess result not
                // equal to false passes. A set hideArea flag suppresses the dropdown.
                if (__page.ViewBag.Account != null && __page.ViewBag.Account.HasAccess("FullAccess") != false && __page.ViewBag.Account.iAreaID != null && !__page.ViewBag.Account.hideArea)
                {
                    // iAreaID has already been checked for null here. Converting it to a typed int
                    // lets the lambdas below capture it.
                    int areaId = __page.ViewBag.Account.iAreaID;
                    __page.BeginContext(18112, 152, true);
                    __page.WriteLiteral("                                <li class=\"dropdown\">\r\n                                    <a href=\"#\" class=\"dropdown-toggle\" data-toggle=\"dropdown\">\r\n");
                    __page.EndContext();
                    // The cast makes Any and First ordinary static LINQ calls, because a lambda
                    // cannot be passed to a dynamic call. Any runs first, so First never throws.
                    // For example, with areaId 3 and list IDs 1 and 2, the toggle shows "---"
                    // instead.
                    if (((System.Collections.Generic.List<WebServices.Models.Areas>)__page.ViewBag.Account.listArea).Any(a => a.ID == areaId))
                    {
                        __page.BeginContext(18463, 69, false);
                        // Only the first area with a matching ID is named, even if the list holds
                        // duplicates.
                        __page.Write(((System.Collections.Generic.List<WebServices.Models.Areas>)__page.ViewBag.Account.listArea).First(a => a.ID == areaId).Name);
                        __page.EndContext();
                    }
                    else
                    {
                        __page.BeginContext(18667, 56, true);
                        __page.WriteLiteral("                                            <b>---</b>\r\n");
                        __page.EndContext();
                    }
                    __page.BeginContext(18766, 169, true);
                    __page.WriteLiteral("                                        <b class=\"caret\"></b>\r\n                                    </a>\r\n                                    <ul class=\"dropdown-menu\">\r\n");
                    __page.EndContext();
                    // Each area in listArea becomes one menu item, in list order, including the
                    // current area.
                    foreach (var area in __page.ViewBag.Account.listArea)
                    {
                        __page.BeginContext(19068, 59, true);
                        __page.WriteLiteral("                                            <li><a href=\"#\"");
                        __page.EndContext();
                        // The onclick value is built from three pieces. For an area with ID 5 it
                        // reads OnChangeArea(5);, which calls the page script defined after the
                        // body.
                        __page.BeginWriteAttribute("onclick", " onclick=\"", 19127, "\"", 19161, 3);
                        __page.WriteAttributeValue("", 19137, "OnChangeArea(", 19137, 13, true);
                        // The ID is written encoded, unlike the two literal pieces around it.
                        __page.WriteAttributeValue("", 19150, area.ID, 19150, 9, false);
                        __page.WriteAttributeValue("", 19159, ");", 19159, 2, true);
                        __page.EndWriteAttribute();
                        __page.BeginContext(19162, 1, true);
                        __page.WriteLiteral(">");
                        __page.EndContext();
                        __page.BeginContext(19164, 10, false);
                        __page.Write(area.Name);
                        __page.EndContext();
                        __page.BeginContext(19174, 11, true);
                        __page.WriteLiteral("</a></li>\r\n");
                        __page.EndContext();
                    }
                    __page.BeginContext(19228, 82, true);
                    __page.WriteLiteral("                                    </ul>\r\n                                </li>\r\n");
                    __page.EndContext();
                }
                __page.BeginContext(19341, 31, true);
                __page.WriteLiteral("                            <li");
                __page.EndContext();
                // Marks the manager item using the same MenuActive helper as the Users item, here
                // for the Manager action.
                __page.BeginWriteAttribute("class", " class=\"", 19372, "\"", 19418, 1);
                __page.WriteAttributeValue("", 19380, WebServices.Utils.HtmlHelpers.MenuActive(__page.Html, "Account", "Manager"), 19380, 38, false);
                __page.EndWriteAttribute();
                __page.BeginContext(19419, 1, true);
                __page.WriteLiteral(">");
                __page.EndContext();
                __page.BeginContext(19421, 148, false);
                // The link text is the user name from userManager. The empty Area route value
                // keeps the link from inheriting the current request's area. The title attribute
                // sets the hover text.
                __page.Write(__page.Html.ActionLink(__page.userManager.GetUserName(__page.User), "Manager", "Account", new { Area = "" }, new { title = "Информация о пользователе" }));
                __page.EndContext();
                __page.BeginContext(19569, 174, true);
                // The logout entry is a link that submits logoutForm by script, so signing out is
                // a POST carrying the antiforgery token.
                __page.WriteLiteral("</li>\r\n                            <li><a href=\"javascript:document.getElementById(\'logoutForm\').submit()\">Выйти</a></li>\r\n                        </ul>\r\n                    ");
                __page.EndContext();
                __page.WriteLiteral("</form>\r\n");
                }
                __page.WriteLiteral("        </div>\r\n    </div>\r\n");
                // The view's own output is inserted here, after the navbar and before the area
                // script, so views can call OnChangeArea.
                __page.Write(__page.RenderBody());
                // Stores the chosen area for the signed-in user, then shows the page again in it.
                __page.WriteLiteral("\r\n    <script type=\"text/javascript\">\r\n        function OnChangeArea(id) {\r\n            $.post(\"/Account/ChangeArea\", { id: id }).done(function () { location.reload(); });\r\n        }\r\n    </script>\r\n");
                // Because required is false, a view without a "scripts" section renders nothing
                // here instead of failing. Any section it does define comes after jQuery,
                // Bootstrap and Vue have loaded.
                __page.Write(__page.RenderSection("scripts", required: false));
                __page.WriteLiteral("</body>\r\n</html>\r\n");
                }
                catch (global::System.Exception __ex)
                {
                    // Setting the state to -2 marks the machine as finished. The exception then
                    // goes to the builder, so whoever awaits the render sees it.
                    __state = -2;
                    __builder.SetException(__ex);
                    return;
                }
                // The machine is marked finished the same way on normal completion before the
                // result is set.
                __state = -2;
                __builder.SetResult();
            }
        }
    }
}
#pragma warning restore 1591

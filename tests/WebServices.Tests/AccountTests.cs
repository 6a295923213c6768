/*
 * Integration tests that drive the site over HTTP with clients from the shared SiteFactory
 * fixture. They cover sign-in and its error message, the navbar's area menu and ChangeArea, the
 * Manager page and its menu mark, and log-off with and without the anti-forgery token. The checks
 * read rendered HTML, so they pin the views' exact markup and texts.
 */
using System.Net;
using System.Text.RegularExpressions;
using static WebServices.Tests.SiteFactory;

namespace WebServices.Tests
{
    public class AccountTests : IClassFixture<SiteFactory>
    {
        private readonly SiteFactory site;

        public AccountTests(SiteFactory site)
        {
            this.site = site;
        }

        [Fact]
        public async Task SignInShowsMessageForWrongPasswordAndOpensUsersForRightOne()
        {
            var client = site.CreateClient();
            var wrong = await client.PostAsync("/Account/Login", Form(("login", "admin"), ("password", "wrong")));
            Assert.Contains("Неверный логин или пароль", WebUtility.HtmlDecode(await wrong.Content.ReadAsStringAsync()));
            // The client follows redirects. Ending on the login page shows that the failed sign-in
            // left no cookie.
            Assert.Contains("/Account/Login", (await client.GetAsync("/")).RequestMessage.RequestUri.AbsolutePath);

            // %2F decodes to "/", which binds to returnUrl and is where LocalRedirect sends the
            // client.
            var right = await client.PostAsync("/Account/Login?ReturnUrl=%2F", Form(("login", "admin"), ("password", "admin")));
            Assert.Equal("/", right.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("Настройки / Пользователи", WebUtility.HtmlDecode(await right.Content.ReadAsStringAsync()));
        }

        [Fact]
        public async Task NavbarShowsTheAreaAndChangeAreaSwitchesIt()
        {
            var client = await site.SignInAsync();
            var page = await PageAsync(client, "/Account/Users");
            Assert.Contains("<a href=\"/Account/Manager\" title=\"Информация о пользователе\">admin</a>", page);
            // The dropdown shows the current area, which for admin starts as the seeded first
            // area.
            Assert.Matches(@"data-toggle=""dropdown"">\s*Центральный участок", page);
            Assert.Contains("<li><a href=\"#\" onclick=\"OnChangeArea(2);\">Северный участок</a></li>", page);

            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/Account/ChangeArea", Form(("id", "2")))).StatusCode);
            Assert.Matches(@"data-toggle=""dropdown"">\s*Северный участок", await PageAsync(client, "/Account/Users"));

            // An area that is not in the list shows as ---.
            await client.PostAsync("/Account/ChangeArea", Form(("id", "99")));
            Assert.Matches(@"data-toggle=""dropdown"">\s*<b>---</b>", await PageAsync(client, "/Account/Users"));
        }

        [Fact]
        public async Task ManagerShowsTheSignedInUsersOwnDataAndMarksItsMenuItem()
        {
            var client = await site.SignInAsync();
            var page = await PageAsync(client, "/Account/Manager");
            // Carriage returns are dropped so the two-line expectation matches whatever line
            // endings the view has.
            Assert.Contains("<dt>Логин</dt>\n        <dd>admin</dd>", page.Replace("\r", ""));
            Assert.Contains("<dd>Администратор</dd>", page);
            Assert.Contains("<li class=\"active\"><a href=\"/Account/Manager\"", page);
            Assert.Contains("<li class=\"\"><a href=\"/Account/Users\">", page);
        }

        [Fact]
        public async Task LogOffSignsOutWithTheFormsTokenAndIsRefusedWithoutIt()
        {
            var client = await site.SignInAsync();
            var page = await client.GetStringAsync("/Account/Users");
            // Takes the token from the hidden input inside the log-off form, which is the value a
            // browser would post.
            var token = Regex.Match(page, @"<form action=""/Account/LogOff"" method=""post"" id=""logoutForm""[^>]*>\s*<ul[^>]*>\s*<input name=""__RequestVerificationToken"" type=""hidden"" value=""([^""]+)""").Groups[1].Value;
            Assert.NotEmpty(token);

            // A form without the token gets 400, and the page still showing logoutForm afterwards
            // proves the session survived.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsync("/Account/LogOff", Form())).StatusCode);
            Assert.Contains("logoutForm", await client.GetStringAsync("/Account/Users"));

            var response = await client.PostAsync("/Account/LogOff", Form(("__RequestVerificationToken", token)));
            // LogOff redirects to Login, and the client follows the redirect.
            Assert.Equal("/Account/Login", response.RequestMessage.RequestUri.AbsolutePath);
            var after = await client.GetAsync("/Account/Users");
            Assert.Equal("/Account/Login", after.RequestMessage.RequestUri.AbsolutePath);
            Assert.DoesNotContain("logoutForm", await after.Content.ReadAsStringAsync());
        }
    }
}

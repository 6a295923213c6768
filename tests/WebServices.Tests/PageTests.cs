/*
 * Browser tests of the users page's script, using a headless browser driven by PuppeteerSharp
 * against the site the fixture serves. Before each test a new browser opens and signs in as admin
 * through the login form. The test then works the grid and its dialogs and waits inside the page
 * for the expected rows. Users that a test edits or removes are first created over HTTP by
 * AddOperatorAsync, followed by a page reload. Each test uses a login no other test creates.
 */
using PuppeteerSharp;

namespace WebServices.Tests
{
    /// <summary>
    /// The users page's own script, in Debian's Chromium against the site on Kestrel.
    /// </summary>
    public class PageTests : IClassFixture<SiteFactory>, IAsyncLifetime
    {
        // The grid's rows, each as the texts of its cells: ID, Фамилия, Имя, Телефон, Логин, Почта, Роль.
        private const string Rows = "[...document.querySelectorAll('#vue-app .table tbody tr')].map(tr => [...tr.children].map(td => td.textContent))";
        /// <summary>
        /// The dialog's primary button. Its disabled state reflects the page's validation.
        /// </summary>
        private const string Save = "#edit-item-dialog .btn-primary";
        private readonly SiteFactory site;
        private IBrowser browser;
        private IPage page;

        public PageTests(SiteFactory site)
        {
            this.site = site;
        }

        public async Task InitializeAsync()
        {
            browser = await Puppeteer.LaunchAsync(new LaunchOptions
            {
                ExecutablePath = "/usr/bin/chromium",
                Args = new[] { "--no-sandbox", "--disable-gpu", "--no-first-run", "--disable-background-networking", "--disable-component-update", "--disable-sync" },
            });
            page = await browser.NewPageAsync();
            // "/" redirects to the login form, since the new browser has no cookie yet.
            await page.GoToAsync(new Uri(site.CreateClient().BaseAddress, "/").ToString());
            await page.TypeAsync("#login", "admin");
            await page.TypeAsync("#password", "admin");
            // The wait for navigation starts together with the click so the navigation the submit
            // causes is not missed. Afterwards the browser is on the users grid.
            await Task.WhenAll(page.WaitForNavigationAsync(), page.ClickAsync("button[type=submit]"));
        }

        public async Task DisposeAsync()
        {
            await browser.CloseAsync();
        }

        private Task<bool> SaveDisabledAsync()
        {
            // Save is pasted into a single-quoted JS string, so it must contain no single quote.
            return page.EvaluateExpressionAsync<bool>($"document.querySelector('{Save}').disabled");
        }

        private Task WaitForRowsAsync(string condition)
        {
            // WaitForFunctionAsync polls until the condition holds, so a grid that updates after
            // an async save is waited for, not read once.
            return page.WaitForFunctionAsync($"() => {{ const rows = {Rows}; return {condition}; }}");
        }

        // An operator stored through the site, then the page loaded again.
        private async Task AddOperatorAsync(string login)
        {
            // A POST without an ID creates the user, with the operator role and a 5-character
            // password that meets the minimum. It goes through an HTTP client, so the browser sees
            // the user only after the reload.
            await (await site.SignInAsync()).PostAsync("/Account/Users", SiteFactory.Form(("Login", login), ("RoleID", "2"), ("Password", "12345")));
            await page.ReloadAsync();
        }

        // Bootstrap focuses a dialog once it has faded in; keys typed before that are lost.
        private Task WaitForDialogAsync(string dialog)
        {
            return page.WaitForFunctionAsync($"() => document.activeElement === document.querySelector('{dialog}')");
        }

        private async Task ClickRowAsync(string login, string action, string dialog)
        {
            // Cell 4 holds the login, and the button has the class edit or remove. If no row
            // matches, the call throws in the page and the test fails.
            await page.EvaluateFunctionAsync("(login, action) => [...document.querySelectorAll('#vue-app .table tbody tr')].find(tr => tr.children[4].textContent === login).querySelector('button.' + action).click()", login, action);
            await WaitForDialogAsync(dialog);
        }

        [Fact]
        public async Task AddKeepsSaveDisabledUntilTheUserIsValidThenAddsTheRow()
        {
            await page.ClickAsync(".btn-group .btn-default");
            await WaitForDialogAsync("#edit-item-dialog");
            // A new, empty user is invalid, so Save starts disabled.
            Assert.True(await SaveDisabledAsync());
            await page.TypeAsync("#Login", "kuznetsov");
            // The select with tabindex 6 takes the role, and value 2 is the seeded operator role.
            await page.SelectAsync("#edit-item-dialog select[tabindex='6']", "2");
            await page.TypeAsync("#Password", "1234");
            // Four characters are below the minimum of 5, and the fifth character enables Save.
            Assert.True(await SaveDisabledAsync());
            await page.TypeAsync("#Password", "5");
            Assert.False(await SaveDisabledAsync());

            // Представитель субъекта requires a subject.
            await page.SelectAsync("#edit-item-dialog select[tabindex='6']", "3");
            // Role 3 is the seeded role with RequiresSubject, so Save stays disabled until the
            // subject select (tabindex 8) has a value.
            Assert.True(await SaveDisabledAsync());
            await page.SelectAsync("#edit-item-dialog select[tabindex='8']", "1");
            Assert.False(await SaveDisabledAsync());

            await page.ClickAsync(Save);
            // Cell 6 is the role name, so the new row must carry the name that the server's answer
            // filled in from Rows.
            await WaitForRowsAsync("rows.some(r => r[4] === 'kuznetsov' && r[6] === 'Представитель субъекта')");
        }

        [Fact]
        public async Task SaveErrorShowsTheServersTextInTheErrorDialog()
        {
            await page.ClickAsync(".btn-group .btn-default");
            await WaitForDialogAsync("#edit-item-dialog");
            // admin already exists, so Identity's duplicate-name error comes back as the 400 body.
            await page.TypeAsync("#Login", "admin");
            await page.SelectAsync("#edit-item-dialog select[tabindex='6']", "2");
            await page.TypeAsync("#Password", "12345");
            await page.ClickAsync(Save);
            await page.WaitForSelectorAsync("#error-dialog", new WaitForSelectorOptions { Visible = true });
            Assert.Equal("Username 'admin' is already taken.", await page.EvaluateExpressionAsync<string>("document.querySelector('#error-dialog .modal-body').textContent"));
        }

        [Fact]
        public async Task EditChangesTheRow()
        {
            await AddOperatorAsync("smirnov");
            await ClickRowAsync("smirnov", "edit", "#edit-item-dialog");
            // The edit dialog has no password field for an existing user, and on update the server
            // keeps the old password.
            Assert.Null(await page.QuerySelectorAsync("#Password"));
            // TypeAsync appends keystrokes to the field's current value. smirnov was created
            // without a family name, so the result is exactly the typed text.
            await page.TypeAsync("#Family", "Смирнов");
            await page.ClickAsync(Save);
            await WaitForRowsAsync("rows.filter(r => r[4] === 'smirnov').map(r => r[1]).join() === 'Смирнов'");
        }

        [Fact]
        public async Task RoleFilterKeepsOnlyThatRolesRows()
        {
            await AddOperatorAsync("popov");
            await page.SelectAsync(".filters select", "1");
            // The condition needs admin to be the only row left, so popov, an operator, must be
            // filtered out.
            await WaitForRowsAsync("rows.map(r => r[4]).join() === 'admin'");
        }

        [Fact]
        public async Task RemoveWithConfirmDropsTheRow()
        {
            await AddOperatorAsync("vasiliev");
            await ClickRowAsync("vasiliev", "remove", "#remove-dialog");
            await page.ClickAsync("#remove-dialog .btn-danger");
            await WaitForRowsAsync("!rows.some(r => r[4] === 'vasiliev')");
            // After the reload the grid is read from the server again. rows.length makes the wait
            // hold out until rows appear, so a grid still loading cannot pass.
            await page.ReloadAsync();
            await WaitForRowsAsync("rows.length && !rows.some(r => r[4] === 'vasiliev')");
        }
    }
}

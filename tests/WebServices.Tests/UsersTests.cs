/*
 * HTTP tests of the users page and its save action. They check the page's embedded JSON of users,
 * roles and subjects, and that a POST creates or updates a user. SaveAsync posts form fields to
 * Account/Users, requires a 200 and returns the JSON row the controller builds through Rows.
 * Signing in as the saved user shows that its password was stored, and that an update kept it.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using static WebServices.Tests.SiteFactory;

namespace WebServices.Tests
{
    public class UsersTests : IClassFixture<SiteFactory>
    {
        private readonly SiteFactory site;

        public UsersTests(SiteFactory site)
        {
            this.site = site;
        }

        private static async Task<JsonElement> SaveAsync(HttpClient client, params (string, string)[] fields)
        {
            var response = await client.PostAsync("/Account/Users", Form(fields));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return await response.Content.ReadFromJsonAsync<JsonElement>();
        }

        [Fact]
        public async Task PageHoldsUsersRolesAndSubjectsFromTheDatabase()
        {
            var page = await PageAsync(await site.SignInAsync(), "/");
            // The names appear as declared (Login, RoleID) because Program sets the JSON naming
            // policy to null.
            Assert.Contains("\"Login\":\"admin\",\"Email\":null,\"RoleID\":1,\"Role\":\"Администратор\"", page);
            Assert.Contains("{\"ID\":3,\"Name\":\"Представитель субъекта\"}]", page);
            Assert.Contains("{\"ID\":1,\"Name\":\"Москва\"}", page);
            // Of the seeded roles, only role 3 has RequiresSubject.
            Assert.Contains("rolesWithRequiredSubject: [3]", page);
            Assert.Contains("url: \"/\"", page);
        }

        [Fact]
        public async Task SavedNewUserIsAnsweredWithRoleNameAndCanSignIn()
        {
            var client = await site.SignInAsync();
            var saved = await SaveAsync(client, ("Login", "ivanov"), ("Family", "Иванов"), ("RoleID", "3"), ("SubjectId", "2"), ("Password", "abcde"));
            // The administrator added at startup already holds the first ID, so a new user's ID is
            // above 1.
            Assert.True(saved.GetProperty("ID").GetInt32() > 1);
            Assert.Equal("Представитель субъекта", saved.GetProperty("Role").GetString());
            Assert.Equal(2, saved.GetProperty("SubjectId").GetInt32());
            // JsonIgnore keeps the posted password out of the answer.
            Assert.False(saved.TryGetProperty("Password", out _));

            var page = await PageAsync(await site.SignInAsync("ivanov", "abcde"), "/Account/Manager");
            Assert.Contains("<dd>Иванов</dd>", page);
        }

        [Fact]
        public async Task SavingWithAnIdUpdatesTheUserAndKeepsThePassword()
        {
            var client = await site.SignInAsync();
            var id = (await SaveAsync(client, ("Login", "petrov"), ("RoleID", "2"), ("Password", "12345"))).GetProperty("ID").GetInt32().ToString();
            // No Password is posted, so the update path leaves the stored one alone. The empty
            // SubjectId binds to null for the int? field.
            var saved = await SaveAsync(client, ("ID", id), ("Login", "petrov2"), ("Phone", "+7 900"), ("RoleID", "1"), ("SubjectId", ""));
            Assert.Equal(id, saved.GetProperty("ID").GetInt32().ToString());
            Assert.Equal("+7 900", saved.GetProperty("Phone").GetString());
            Assert.Equal("Администратор", saved.GetProperty("Role").GetString());

            // Signing in with the new login and the first password proves both that the rename
            // took effect and that the password was kept.
            Assert.Contains("<dd>petrov2</dd>", await PageAsync(await site.SignInAsync("petrov2", "12345"), "/Account/Manager"));
        }
    }
}

/*
 * Runs the site on Kestrel against a SQLite file in the temp folder that is unique to each
 * factory, for tests to drive over HTTP. SignInAsync posts the login form and hands back the
 * client, whose cookies carry the session into later requests. PageAsync and Form help tests read
 * and post pages. Dispose stops the site before removing the file.
 */
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;

namespace WebServices.Tests
{
    /// <summary>
    /// The site on Kestrel, on a port of its own, with a temporary SQLite file.
    /// </summary>
    public class SiteFactory : WebApplicationFactory<Program>
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so parallel factories never share a
        /// database.
        /// </summary>
        private readonly string database = Path.Combine(Path.GetTempPath(), $"webservices-{Guid.NewGuid():N}.db");

        public SiteFactory()
        {
            // Port 0 lets the operating system pick a free port.
            UseKestrel(0);
        }

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // Overrides the site's own connection string, so the site reads and writes the
            // temporary file.
            builder.UseSetting("ConnectionStrings:DefaultConnection", $"Data Source={database}");
        }

        public async Task<HttpClient> SignInAsync(string login = "admin", string password = "admin")
        {
            var client = CreateClient();
            var response = await client.PostAsync("/Account/Login", Form(("login", login), ("password", password)));
            // Fails the test at sign-in rather than later.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return client;
        }

        public static FormUrlEncodedContent Form(params (string Key, string Value)[] fields)
        {
            return new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Key, f.Value)));
        }

        // The page as a reader sees it: Razor writes non-ASCII text as character references, JSON as \u escapes.
        public static async Task<string> PageAsync(HttpClient client, string url)
        {
            var page = WebUtility.HtmlDecode(await client.GetStringAsync(url));
            return Regex.Replace(page, @"\\u([0-9A-F]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Pooled connections keep the file open, and deleting it could fail while they do.
            SqliteConnection.ClearAllPools();
            File.Delete(database);
        }
    }
}

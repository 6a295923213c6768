/*
 * Configures and starts the site: SQLite through Entity Framework, Identity with cookie sign-in,
 * and MVC views with JSON that keeps property names as declared. At start it creates the database
 * if needed. When no user exists yet, it adds an administrator whose login and password come from
 * configuration, with role 1 and the lowest area ID. Requests then pass through static files from
 * node_modules served under /lib, authentication, authorization and the default route.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.FileProviders;
using WebServices.Models;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddDbContext<ApplicationDbContext>(options =>
    options.UseSqlite(builder.Configuration.GetConnectionString("DefaultConnection")));
// The users page asks for a password of 5 characters at least, and nothing more.
builder.Services.AddIdentityCore<ApplicationUser>(options =>
    {
        options.Password.RequiredLength = 5;
        options.Password.RequireDigit = false;
        options.Password.RequireLowercase = false;
        options.Password.RequireUppercase = false;
        options.Password.RequireNonAlphanumeric = false;
    })
    .AddSignInManager()
    .AddEntityFrameworkStores<ApplicationDbContext>();
// AddIdentityCore registers no cookie schemes, so the cookies are added here with Identity's
// application cookie as the default scheme.
builder.Services.AddAuthentication(IdentityConstants.ApplicationScheme).AddIdentityCookies();
// The views read the JSON names as written: item.Login, item.RoleID, ID.
builder.Services.AddControllersWithViews()
    .AddJsonOptions(options => options.JsonSerializerOptions.PropertyNamingPolicy = null);

var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    var db = scope.ServiceProvider.GetRequiredService<ApplicationDbContext>();
    // EnsureCreated writes the seed rows from OnModelCreating, which the First() call on Areas
    // below needs.
    db.Database.EnsureCreated();
    if (!db.Users.Any())
    {
        var administrator = app.Configuration.GetSection("Administrator");
        var user = new ApplicationUser { UserName = administrator["Login"], Family = "Администратор", RoleID = 1, AreaID = db.Areas.OrderBy(a => a.ID).First().ID };
        await scope.ServiceProvider.GetRequiredService<UserManager<ApplicationUser>>().CreateAsync(user, administrator["Password"]);
    }
}

app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.Combine(app.Environment.ContentRootPath, "node_modules")),
    RequestPath = "/lib",
});
// Authentication must run before authorization so that [Authorize] sees the user from the cookie.
app.UseAuthentication();
app.UseAuthorization();
// An empty path maps to Account/Users.
app.MapControllerRoute("default", "{controller=Account}/{action=Users}/{id?}");

app.Run();

public partial class Program
{
}

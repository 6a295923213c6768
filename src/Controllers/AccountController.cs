/*
 * Handles sign-in, sign-out and the users page over ASP.NET Core Identity. Only the two Login
 * actions accept anonymous requests. Before each action, OnActionExecutionAsync puts the signed-in
 * user's role, area and the full area list into ViewBag.Account. The Users actions share Rows, a
 * query that turns Identity users into MRoadUser rows carrying the role name. The GET page lists
 * these rows, and the POST answers with one of them as JSON. Manager and ChangeArea act on the
 * user whose id Identity reads from the sign-in cookie.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.EntityFrameworkCore;
using WebServices.Models;

namespace WebServices.Controllers
{
    /// <summary>
    /// [Authorize] covers every action, and Login opts out with AllowAnonymous. Identity's cookie
    /// sends other unauthenticated requests to /Account/Login.
    /// </summary>
    [Authorize]
    public class AccountController : Controller
    {
        private readonly ApplicationDbContext db;
        private readonly UserManager<ApplicationUser> userManager;
        private readonly SignInManager<ApplicationUser> signInManager;

        public AccountController(ApplicationDbContext db, UserManager<ApplicationUser> userManager, SignInManager<ApplicationUser> signInManager)
        {
            this.db = db;
            this.userManager = userManager;
            this.signInManager = signInManager;
        }

        // Sets ViewBag.Account, which the layout reads, for the signed-in user.
        public override async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            // On an anonymous request GetUserAsync gives null, so ViewBag.Account stays unset.
            var user = await userManager.GetUserAsync(User);
            if (user != null)
            {
                ViewBag.Account = new Account
                {
                    Role = await db.Roles.FindAsync(user.RoleID),
                    iAreaID = user.AreaID,
                    listArea = await db.Areas.ToListAsync(),
                };
            }
            // The action runs only after ViewBag is filled, so its view can read the data.
            await next();
        }

        [HttpGet, AllowAnonymous]
        public IActionResult Login()
        {
            return View();
        }

        [HttpPost, AllowAnonymous]
        public async Task<IActionResult> Login(string login, string password, string returnUrl)
        {
            // Null fields become empty strings, so a missing field fails like a wrong password.
            // The two false arguments make the cookie non-persistent and leave lockout counting
            // off.
            var result = await signInManager.PasswordSignInAsync(login ?? "", password ?? "", false, false);
            if (result.Succeeded)
            {
                // LocalRedirect refuses non-local URLs. Without returnUrl it goes to "/", which
                // the default route maps to Account/Users.
                return LocalRedirect(returnUrl ?? "/");
            }
            ViewBag.Error = "Неверный логин или пароль";
            return View();
        }

        /// <summary>
        /// A POST without the form's anti-forgery token is answered 400 and the user stays signed
        /// in.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public async Task<IActionResult> LogOff()
        {
            await signInManager.SignOutAsync();
            return RedirectToAction(nameof(Login));
        }

        [HttpGet]
        public async Task<IActionResult> Manager()
        {
            var id = int.Parse(userManager.GetUserId(User));
            return View(await Rows().SingleAsync(u => u.ID == id));
        }

        [HttpPost]
        public async Task<IActionResult> ChangeArea(int id)
        {
            var user = await userManager.GetUserAsync(User);
            user.AreaID = id;
            await userManager.UpdateAsync(user);
            return Ok();
        }

        [HttpGet]
        public async Task<IActionResult> Users()
        {
            ViewBag.ListMRoadUser = await Rows().ToListAsync();
            var roles = await db.Roles.ToListAsync();
            ViewBag.RoleList = roles.Select(r => new { r.ID, r.Name }).ToList();
            ViewBag.SubjectList = await db.Subjects.ToListAsync();
            ViewBag.RolesWithRequiredSubject = roles.Where(r => r.RequiresSubject).Select(r => r.ID).ToList();
            return View();
        }

        // Saves one user: a new one is created with its password, an existing one keeps it.
        [HttpPost]
        public async Task<IActionResult> Users(MRoadUser item)
        {
            // An ID of 0, the default when no ID is posted, means a new user. Otherwise the stored
            // user is loaded, so fields not copied below, such as the password hash, stay as they
            // are.
            var user = item.ID == 0 ? new ApplicationUser() : await userManager.FindByIdAsync(item.ID.ToString());
            user.Family = item.Family;
            user.Name = item.Name;
            user.PhoneNumber = item.Phone;
            user.UserName = item.Login;
            user.Email = item.Email;
            user.RoleID = item.RoleID;
            user.SubjectId = item.SubjectId;
            // CreateAsync hashes item.Password and checks it against the password options set in
            // Program. UpdateAsync leaves the password alone. A taken login fails either call.
            var result = item.ID == 0 ? await userManager.CreateAsync(user, item.Password) : await userManager.UpdateAsync(user);
            if (!result.Succeeded)
            {
                // Identity's error texts, one per line, become the 400 body that the page shows in
                // its error dialog.
                return BadRequest(string.Join("\n", result.Errors.Select(e => e.Description)));
            }
            return Json(await Rows().SingleAsync(u => u.ID == user.Id));
        }

        [HttpDelete]
        public async Task<IActionResult> Users(int id)
        {
            await userManager.DeleteAsync(await userManager.FindByIdAsync(id.ToString()));
            return Ok();
        }

        private IQueryable<MRoadUser> Rows()
        {
            // The role name comes from a subquery with FirstOrDefault, so a RoleID with no
            // matching Role gives a null name instead of dropping the user.
            return db.Users.Select(u => new MRoadUser
            {
                ID = u.Id,
                Family = u.Family,
                Name = u.Name,
                Phone = u.PhoneNumber,
                Login = u.UserName,
                Email = u.Email,
                RoleID = u.RoleID,
                Role = db.Roles.Where(r => r.ID == u.RoleID).Select(r => r.Name).FirstOrDefault(),
                SubjectId = u.SubjectId,
            });
        }
    }
}

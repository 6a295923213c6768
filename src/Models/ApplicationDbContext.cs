/*
 * An Entity Framework context that holds Identity's user table, keyed by int, together with the
 * Role, Subject and Areas tables, and seeds three rows into each of the three. Role 1 grants
 * FullAccess and role 3 requires a subject. The startup administrator and the users page rely on
 * these IDs.
 */
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace WebServices.Models
{
    public class ApplicationDbContext : IdentityUserContext<ApplicationUser, int>
    {
        public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options) : base(options)
        {
        }

        public DbSet<Role> Roles { get; set; }
        public DbSet<Subject> Subjects { get; set; }
        public DbSet<Areas> Areas { get; set; }

        protected override void OnModelCreating(ModelBuilder builder)
        {
            // The base call maps Identity's user entity. Without it db.Users would have no table
            // behind it.
            base.OnModelCreating(builder);
            builder.Entity<Role>().HasData(
                new Role { ID = 1, Name = "Администратор", Accesses = "FullAccess" },
                new Role { ID = 2, Name = "Оператор" },
                new Role { ID = 3, Name = "Представитель субъекта", RequiresSubject = true });
            builder.Entity<Subject>().HasData(
                new Subject { ID = 1, Name = "Москва" },
                new Subject { ID = 2, Name = "Московская область" },
                new Subject { ID = 3, Name = "Тверская область" });
            builder.Entity<Areas>().HasData(
                new Areas { ID = 1, Name = "Центральный участок" },
                new Areas { ID = 2, Name = "Северный участок" },
                new Areas { ID = 3, Name = "Южный участок" });
        }
    }
}

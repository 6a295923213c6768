using Microsoft.AspNetCore.Identity;

namespace WebServices.Models
{
    /// <summary>
    /// A user of the site. The login is Identity's UserName, the phone its PhoneNumber.
    /// </summary>
    public class ApplicationUser : IdentityUser<int>
    {
        public string Family { get; set; }
        public string Name { get; set; }
        public int RoleID { get; set; }
        public int? SubjectId { get; set; }
        // The area that a user whose role grants FullAccess is working in.
        public int? AreaID { get; set; }
    }
}

using System.Text.Json.Serialization;

namespace WebServices.Models
{
    /// <summary>
    /// A row of the users page, and what its Save posts.
    /// </summary>
    public class MRoadUser
    {
        public int ID { get; set; }
        public string Family { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Login { get; set; }
        public string Email { get; set; }
        public int RoleID { get; set; }
        // The role's name, shown in the grid.
        public string Role { get; set; }
        public int? SubjectId { get; set; }
        // Only read from a posted form; never written out.
        [JsonIgnore]
        public string Password { get; set; }
    }
}

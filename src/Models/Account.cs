namespace WebServices.Models
{
    /// <summary>
    /// What the layout reads as ViewBag.Account for the signed-in user.
    /// </summary>
    public class Account
    {
        public Role Role { get; set; }
        public int? iAreaID { get; set; }
        public bool hideArea { get; set; }
        public List<Areas> listArea { get; set; }

        public bool HasAccess(string access)
        {
            return Role?.Accesses != null && Role.Accesses.Split(',').Contains(access);
        }
    }
}

namespace WebServices.Models
{
    public class Role
    {
        public int ID { get; set; }
        public string Name { get; set; }
        // The accesses that the role grants, separated by commas, for example "FullAccess".
        public string Accesses { get; set; }
        public bool RequiresSubject { get; set; }
    }

    public class Subject
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class Areas
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}

/*
 * Plain data holder for one notification, with an int Id, a long Date and string title,
 * description and link fields.
 */
namespace TabStripApp.Classes
{
    public class SoftwareNotification
    {
        public int Id { get; set; }
        public long Date { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string PostLink { get; set; }
        public string ArchiveLink { get; set; }
        public string ImageUrl { get; set; }
    }
}

/*
 * Plain data holder for a service: id, title, description and an int array of package ids, all
 * settable after construction.
 */
using SollaBex.HttpApi.Infrastructure;
namespace SollaBex.HttpApi.Paid
{
    public class ServiceDto
    {
        public ServiceDto(int id, string title, string description, int[] packageIds)
        {
            Id                   = id;
            Title                = title;
            Description          = description;
            // Keeps the caller's array reference, so outside changes show here.
            AvailableInPackages = packageIds; 
        }

        public int Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }
        

        public int[] AvailableInPackages { get; set; }
    }
}

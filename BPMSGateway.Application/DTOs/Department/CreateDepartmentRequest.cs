/*
 * Carries department data to and from the remote billing system: the body that creates a
 * department, the record that creation returns with its new id, and the id and name of each
 * department that IDepartmentService.GetDepartments lists.
 */
namespace BPMSGateway.Application.DTOs.Department
{
    /// <summary>
    /// Mapped by name from CreateDepartmentCommand.
    /// </summary>
    public class CreateDepartmentRequest
    {
        public string name { get; set; }
        public string description { get; set; }
        public int ministry_id { get; set; }
    }

    public class CreateDepartmentResponse
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int ministry_id { get; set; }
    }

    public class GetDepartmentResponse
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}

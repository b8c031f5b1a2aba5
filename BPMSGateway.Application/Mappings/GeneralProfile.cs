/*
 * AutoMapper profile declaring the command-to-request maps that the handlers use before calling
 * the bill and department services.
 */
using AutoMapper;
using BPMSGateway.Application.DTOs.Bill;
using BPMSGateway.Application.DTOs.Department;
using BPMSGateway.Application.DTOs.Service;
using BPMSGateway.Application.Features.Bill.Commands.CreateBill;
using BPMSGateway.Application.Features.Departments.Commands.CreateDepartment;
using BPMSGateway.Application.Features.Services.Commands.CreateService;
using BPMSGateway.Application.Features.Services.Commands.UpdateService;

namespace BPMSGateway.Application.Mappings
{
    public class GeneralProfile : Profile
    {
        public GeneralProfile()
        {
            // Maps pair properties by name, so renaming a property on only one side leaves it
            // unmapped.
            CreateMap<UpdateServiceCommand, UpdateServiceRequest>();
            CreateMap<CreateBillCommand, CreateBillRequest>();
            CreateMap<CreateServiceCommand, CreateServiceRequest>();
            CreateMap<CreateDepartmentCommand, CreateDepartmentRequest>();
            // Lets the batch create handler map each list item to the same CreateServiceRequest
            // the single create command produces.
            CreateMap<CreateServiceRequestList, CreateServiceRequest>();
        }
    }
}

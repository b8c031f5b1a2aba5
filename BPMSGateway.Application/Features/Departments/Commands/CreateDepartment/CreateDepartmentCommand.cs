/*
 * MediatR command and handler that create a department. The handler maps the command to a
 * CreateDepartmentRequest through the AutoMapper map declared in GeneralProfile, passes it to the
 * department service, and returns that response. Because the mapping sits inside the try, a
 * mapping error is also caught and becomes a failed response with null data, status false and
 * status_code -1.
 */
using AutoMapper;
using BPMSGateway.Application.DTOs.Department;
using BPMSGateway.Application.Interfaces;
using BPMSGateway.Application.Wrappers;
using MediatR;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;

namespace BPMSGateway.Application.Features.Departments.Commands.CreateDepartment
{
    public class CreateDepartmentCommand : IRequest<BaseResponse<CreateDepartmentResponse>>
    {
        /// <summary>
        /// The handler does not check this attribute itself.
        /// </summary>
        [Required]
        public string name { get; set; }
        public string description { get; set; }
        /// <summary>
        /// An int, so a request that omits it carries 0.
        /// </summary>
        public int ministry_id { get; set; }
    }

    public class CreateDepartmentCommandHandler : IRequestHandler<CreateDepartmentCommand, BaseResponse<CreateDepartmentResponse>>
    {
        private readonly IDepartmentService _departmentService;
        private readonly IMapper _mapper;

        public CreateDepartmentCommandHandler(IDepartmentService departmentService, IMapper mapper)
        {
            _departmentService = departmentService;
            _mapper = mapper;
        }

        public async Task<BaseResponse<CreateDepartmentResponse>> Handle(CreateDepartmentCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var data = _mapper.Map<CreateDepartmentRequest>(request);
                return await _departmentService.CreateDepartment(data);
            }
            catch (Exception exception)
            {
                return new BaseResponse<CreateDepartmentResponse>
                {
                    data = null,
                    message = (exception.InnerException == null) ? "Error occured while processing your request" : exception.InnerException.Message,
                    status = false,
                    status_code = -1
                };
            }
        }
    }
}

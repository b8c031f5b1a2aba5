/*
 * MediatR query with no parameters and its handler, which fetch all departments from the
 * department service and return them sorted by id ascending. Exceptions become a failed response
 * with null data, status false and status_code -1.
 */
using BPMSGateway.Application.DTOs.Department;
using BPMSGateway.Application.Interfaces;
using BPMSGateway.Application.Wrappers;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BPMSGateway.Application.Features.Departments.Queries.GetAll
{
    public class GetAllDepartmentsQuery : IRequest<BaseResponse<List<GetDepartmentResponse>>>
    {
    }

    public class GetAllDepartmentQueryHandler : IRequestHandler<GetAllDepartmentsQuery, BaseResponse<List<GetDepartmentResponse>>>
    {
        private readonly IDepartmentService _departmentService;

        public GetAllDepartmentQueryHandler(IDepartmentService departmentService)
        {
            _departmentService = departmentService;
        }

        public async Task<BaseResponse<List<GetDepartmentResponse>>> Handle(GetAllDepartmentsQuery request, CancellationToken cancellationToken)
        {
            try
            {
                var response = await _departmentService.GetDepartments();
                // The sorted list replaces data on the service's own response object, which is
                // then returned; ids 3, 1, 2 come back as 1, 2, 3. A null data list makes OrderBy
                // throw, and the catch turns that into the generic failure message.
                response.data = response.data.OrderBy(x => x.id).ToList();
                return response;
            }
            catch (Exception exception)
            {
                return new BaseResponse<List<GetDepartmentResponse>> 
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

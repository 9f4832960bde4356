/*
 * Builds the system information rows: it initializes the library on every call, then maps each
 * item's Name to Id and its Value to Data, leaving AutomationId unset.
 */
using System.Collections.Generic;
using System.Linq;
using Intel.Overclocking.SDK.ServiceInfo;

namespace XtuCLI.Model
{
    public class ServiceInfo
    {
        public List<ServiceInfoData> GetServiceInfoList()
        {
            IServiceInfoLibrary serviceInfoLibrary = ServiceInfoLibrary.Instance;
            serviceInfoLibrary.Initialize();
            return serviceInfoLibrary.ServiceInfo.GetAvailableSystemInfo().Select(item => new ServiceInfoData { Id = item.Name, Data = item.Value }).ToList();
        }
    }
}

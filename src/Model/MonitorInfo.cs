/*
 * Gives the program monitor listing, single readings by id, start and stop, and Modern Standby
 * updates by passing each call to the monitoring library's Instance, which the field takes when a
 * MonitorInfo is created.
 */
using System.Collections.Generic;
using Intel.Overclocking.SDK.Monitoring;

namespace XtuCLI.Model
{
    public class MonitorInfo
    {
        private readonly MonitoringLibrary monitoringLibrary = MonitoringLibrary.Instance;

        public List<ClientMonitor> GetAvailableMonitors()
        {
            return monitoringLibrary.GetAvailableMonitors();
        }

        public decimal GetMonitorValue(uint id)
        {
            return monitoringLibrary.GetMonitorValue(id);
        }

        public void Start()
        {
            monitoringLibrary.Start();
        }

        public void Stop()
        {
            monitoringLibrary.Stop();
        }

        public void UpdateModernStandbyState(bool enteringStandby)
        {
            monitoringLibrary.UpdateModernStandbyState(enteringStandby);
        }
    }
}

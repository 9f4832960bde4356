// Stand-in for the tuning SDK's service information, whose service cannot be had here. The items
// are read from this machine.
using System;
using System.Collections.Generic;

namespace Intel.Overclocking.SDK.ServiceInfo
{
    public class ClientSystemInfoItem
    {
        public ClientSystemInfoItem(string id, string name, string value)
        {
            Id = id;
            Name = name;
            Value = value;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public string Value { get; private set; }
    }

    public class ClientServiceInfo
    {
        public List<ClientSystemInfoItem> GetAvailableSystemInfo()
        {
            return new List<ClientSystemInfoItem>
            {
                new ClientSystemInfoItem("OperatingSystem", "Operating System", Environment.OSVersion.ToString()),
                new ClientSystemInfoItem("Is64BitOperatingSystem", "64-bit Operating System", Environment.Is64BitOperatingSystem.ToString()),
                new ClientSystemInfoItem("ProcessorCount", "Processor Count", Environment.ProcessorCount.ToString()),
                new ClientSystemInfoItem("MachineName", "Machine Name", Environment.MachineName),
                new ClientSystemInfoItem("RuntimeVersion", "Runtime Version", Environment.Version.ToString())
            };
        }
    }

    public interface IServiceInfoLibrary
    {
        ClientServiceInfo ServiceInfo { get; }

        void Initialize();
    }

    public class ServiceInfoLibrary : IServiceInfoLibrary
    {
        public static readonly ServiceInfoLibrary Instance = new ServiceInfoLibrary();

        /// <summary>
        /// Null until Initialize has run.
        /// </summary>
        public ClientServiceInfo ServiceInfo { get; private set; }

        public void Initialize()
        {
            if (ServiceInfo == null)
            {
                ServiceInfo = new ClientServiceInfo();
            }
        }
    }
}

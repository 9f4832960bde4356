// Stand-in for the tuning SDK's monitoring and the sensors of the processor, which cannot be had
// here. The core frequency and temperature follow the stand-in's tuned ratio and reference clock.
using System;
using System.Collections.Generic;
using System.Linq;
using Intel.Overclocking.SDK.Tuning;

namespace Intel.Overclocking.SDK.Monitoring
{
    public class ClientMonitor
    {
        private readonly Func<decimal> read;

        public ClientMonitor(uint id, string name, string units, decimal minimum, decimal maximum, Func<decimal> read)
        {
            Id = id;
            Name = name;
            Units = units;
            Minimum = minimum;
            Maximum = maximum;
            this.read = read;
        }

        public uint Id { get; private set; }
        public string Name { get; private set; }
        public string Units { get; private set; }
        public decimal Minimum { get; private set; }
        public decimal Maximum { get; private set; }
        public decimal Value { get { return read(); } }

        public override string ToString()
        {
            return Name;
        }
    }

    public class MonitoringLibrary
    {
        internal const uint CoreFrequencyId = 3;
        internal const uint TemperatureId = 1;

        public static readonly MonitoringLibrary Instance = new MonitoringLibrary();

        private readonly List<ClientMonitor> monitors;
        private bool started;
        private bool inModernStandby;

        private MonitoringLibrary()
        {
            TuningLibrary tuning = TuningLibrary.Instance;
            Func<decimal> ratio = () => tuning.GetClientTuningControl(TuningLibrary.CoreRatioId).ActiveValue;
            monitors = new List<ClientMonitor>
            {
                new ClientMonitor(TemperatureId, "Package Temperature", "C", 0, 100, () => 20 + ratio()),
                new ClientMonitor(CoreFrequencyId, "Processor Core Frequency", "MHz", 0, 5100,
                    () => ratio() * tuning.GetClientTuningControl(TuningLibrary.ReferenceClockId).ActiveValue),
                new ClientMonitor(6, "Processor Graphics Frequency", "MHz", 0, 1450, () => 1200)
            };
        }

        public List<ClientMonitor> GetAvailableMonitors()
        {
            return monitors;
        }

        public decimal GetMonitorValue(uint id)
        {
            return monitors.First(m => m.Id == id).Value;
        }

        public void Start()
        {
            started = true;
        }

        public void Stop()
        {
            started = false;
        }

        public void UpdateModernStandbyState(bool enteringStandby)
        {
            inModernStandby = enteringStandby;
        }
    }
}

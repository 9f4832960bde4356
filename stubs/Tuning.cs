// Stand-in for the tuning SDK, its service and the processor that it tunes, which cannot be had
// here. The controls live in memory for the life of the process.
using System.Collections.Generic;
using System.Linq;
using IntelOverclockingSDK.Common;

namespace Intel.Overclocking.SDK.Tuning
{
    public class ClientTuningControl
    {
        public ClientTuningControl(uint id, string name, string units, decimal activeValue, List<decimal> supportedValues)
        {
            Id = id;
            Name = name;
            Units = units;
            ActiveValue = activeValue;
            SupportedValues = supportedValues;
        }

        public uint Id { get; private set; }
        public string Name { get; private set; }
        public string Units { get; private set; }
        public decimal ActiveValue { get; internal set; }
        public List<decimal> SupportedValues { get; private set; }

        public string GetMinPossibleValue()
        {
            return SupportedValues.Min().ToString();
        }

        public string GetMaxPossibleValue()
        {
            return SupportedValues.Max().ToString();
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class TuningLibrary
    {
        internal const uint CoreRatioId = 29;
        internal const uint ReferenceClockId = 47;

        public static readonly TuningLibrary Instance = new TuningLibrary();

        private readonly List<ClientTuningControl> controls = new List<ClientTuningControl>
        {
            new ClientTuningControl(CoreRatioId, "1 Active Core", "x", 40, Range(8, 50, 1)),
            new ClientTuningControl(48, "Processor Core IccMax", "A", 100, Range(10, 255.75m, 0.25m)),
            new ClientTuningControl(ReferenceClockId, "Reference Clock", "MHz", 100, new List<decimal> { 100 })
        };
        private readonly List<KeyValuePair<uint, decimal>> proposal = new List<KeyValuePair<uint, decimal>>();
        private Dictionary<uint, decimal> savedBeforeOptimizer;

        private static List<decimal> Range(decimal first, decimal last, decimal step)
        {
            List<decimal> values = new List<decimal>();
            for (decimal value = first; value <= last; value += step)
            {
                values.Add(value);
            }
            return values;
        }

        public List<ClientTuningControl> GetAvailableControls()
        {
            return controls;
        }

        public ClientTuningControl GetClientTuningControl(uint id)
        {
            ClientTuningControl control = controls.FirstOrDefault(c => c.Id == id);
            if (control == null)
            {
                throw new KeyNotFoundException("No tuning control has id " + id);
            }
            return control;
        }

        /// <summary>
        /// The control takes only one of its supported values; anything else, or an unknown id,
        /// leaves every control as it was and returns false.
        /// </summary>
        public bool Tune(uint id, decimal value, bool persist)
        {
            ClientTuningControl control = controls.FirstOrDefault(c => c.Id == id);
            if (control == null || !control.SupportedValues.Contains(value))
            {
                return false;
            }
            control.ActiveValue = value;
            return true;
        }

        internal void Propose(uint id, decimal value)
        {
            proposal.Add(new KeyValuePair<uint, decimal>(id, value));
        }

        public bool ApplyProposedChanges()
        {
            bool allApplied = true;
            foreach (KeyValuePair<uint, decimal> change in proposal)
            {
                allApplied &= Tune(change.Key, change.Value, false);
            }
            proposal.Clear();
            return allApplied;
        }

        public bool IsIntelSpeedOptimizerSupported()
        {
            return true;
        }

        public Constants.SPEED_OPTIMIZER_RESULT GetSpeedOptimizerState()
        {
            return savedBeforeOptimizer == null ? Constants.SPEED_OPTIMIZER_RESULT.NOT_OPTIMIZED : Constants.SPEED_OPTIMIZER_RESULT.OPTIMIZED;
        }

        /// <summary>
        /// On saves every active value and sets each control to its highest supported value; off
        /// puts the saved values back.
        /// </summary>
        public Constants.SPEED_OPTIMIZER_RESULT SetSpeedOptimizerState(bool enable)
        {
            if (enable)
            {
                if (savedBeforeOptimizer != null)
                {
                    return Constants.SPEED_OPTIMIZER_RESULT.OPTIMIZED;
                }
                savedBeforeOptimizer = controls.ToDictionary(c => c.Id, c => c.ActiveValue);
                controls.ForEach(c => c.ActiveValue = c.SupportedValues.Max());
                return Constants.SPEED_OPTIMIZER_RESULT.OK;
            }
            if (savedBeforeOptimizer == null)
            {
                return Constants.SPEED_OPTIMIZER_RESULT.ALREADY_DISABLED;
            }
            controls.ForEach(c => c.ActiveValue = savedBeforeOptimizer[c.Id]);
            savedBeforeOptimizer = null;
            return Constants.SPEED_OPTIMIZER_RESULT.OK;
        }
    }
}

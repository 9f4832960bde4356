/*
 * Gives the program the tuning controls, lookup by id, tuning one control, the Speed Optimizer
 * state and the applying of staged changes by passing each call unchanged to the tuning library's
 * Instance.
 */
using System.Collections.Generic;
using Intel.Overclocking.SDK.Tuning;
using IntelOverclockingSDK.Common;

namespace XtuCLI.Model
{
    public class TuningInfo
    {
        private readonly TuningLibrary tuningLibrary = TuningLibrary.Instance;

        public List<ClientTuningControl> GetAvailableControls()
        {
            return tuningLibrary.GetAvailableControls();
        }

        /// <summary>
        /// Throws for an id that no control has.
        /// </summary>
        public ClientTuningControl GetClientTuningControl(uint id)
        {
            return tuningLibrary.GetClientTuningControl(id);
        }

        public bool Tune(uint id, decimal value, bool persist)
        {
            return tuningLibrary.Tune(id, value, persist);
        }

        public bool IsIntelSpeedOptimizerSupported()
        {
            return tuningLibrary.IsIntelSpeedOptimizerSupported();
        }

        public Constants.SPEED_OPTIMIZER_RESULT GetSpeedOptimizerState()
        {
            return tuningLibrary.GetSpeedOptimizerState();
        }

        public Constants.SPEED_OPTIMIZER_RESULT SetSpeedOptimizerState(bool enable)
        {
            return tuningLibrary.SetSpeedOptimizerState(enable);
        }

        /// <summary>
        /// Applies the values that ProfileInfo.ProposeProfile staged; the bool reports whether they
        /// went through.
        /// </summary>
        public bool ApplyProposedChanges()
        {
            return tuningLibrary.ApplyProposedChanges();
        }
    }
}

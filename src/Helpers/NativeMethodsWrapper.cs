using System;

namespace XtuCLI.Helpers
{
    /// <summary>
    /// Passes each call to NativeMethods. Off Windows the DLLs are missing and the calls throw.
    /// </summary>
    public class NativeMethodsWrapper : INativeMethodsWrapper
    {
        public bool GetPwrCapabilities(ref NativeMethods.SYSTEM_POWER_CAPABILITIES systemPowerCapabilites)
        {
            return NativeMethods.GetPwrCapabilities(ref systemPowerCapabilites);
        }

        public IntPtr RegisterPowerSettingNotification(IntPtr hRecipient, ref Guid powerSettingGuid, int flags)
        {
            return NativeMethods.RegisterPowerSettingNotification(hRecipient, ref powerSettingGuid, flags);
        }

        public bool UnregisterPowerSettingNotification(IntPtr handle)
        {
            return NativeMethods.UnregisterPowerSettingNotification(handle);
        }
    }
}

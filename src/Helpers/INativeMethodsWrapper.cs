using System;

namespace XtuCLI.Helpers
{
    /// <summary>
    /// The power calls that MainWindow makes, behind an interface.
    /// </summary>
    public interface INativeMethodsWrapper
    {
        bool GetPwrCapabilities(ref NativeMethods.SYSTEM_POWER_CAPABILITIES systemPowerCapabilites);

        IntPtr RegisterPowerSettingNotification(IntPtr hRecipient, ref Guid powerSettingGuid, int flags);

        bool UnregisterPowerSettingNotification(IntPtr handle);
    }
}

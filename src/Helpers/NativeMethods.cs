/*
 * Declares the Windows power calls and the structs they exchange. GetPwrCapabilities fills
 * SYSTEM_POWER_CAPABILITIES. RegisterPowerSettingNotification subscribes a window to one power
 * setting's changes and returns a handle, and UnregisterPowerSettingNotification takes that handle
 * to end the subscription. The changes arrive as WM_POWERBROADCAST messages whose payload has the
 * POWERBROADCAST_SETTING layout.
 */
using System;
using System.Runtime.InteropServices;

namespace XtuCLI.Helpers
{
    /// <summary>
    /// Windows power APIs for the display-state (Modern Standby) notifications.
    /// </summary>
    public static class NativeMethods
    {
        /// <summary>
        /// Tells RegisterPowerSettingNotification that hRecipient is a window handle; 1 would mean
        /// a service status handle instead.
        /// </summary>
        public const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;

        [StructLayout(LayoutKind.Sequential)]
        public struct BATTERY_REPORTING_SCALE
        {
            public uint Granularity;
            public uint Capacity;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEM_POWER_CAPABILITIES
        {
            /// <summary>
            /// Native BOOLEAN fields are one byte, so each bool is marshalled as I1; the default
            /// four-byte BOOL would shift every field after it.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)] public bool PowerButtonPresent;
            [MarshalAs(UnmanagedType.I1)] public bool SleepButtonPresent;
            [MarshalAs(UnmanagedType.I1)] public bool LidPresent;
            [MarshalAs(UnmanagedType.I1)] public bool SystemS1;
            [MarshalAs(UnmanagedType.I1)] public bool SystemS2;
            [MarshalAs(UnmanagedType.I1)] public bool SystemS3;
            [MarshalAs(UnmanagedType.I1)] public bool SystemS4;
            [MarshalAs(UnmanagedType.I1)] public bool SystemS5;
            [MarshalAs(UnmanagedType.I1)] public bool HiberFilePresent;
            [MarshalAs(UnmanagedType.I1)] public bool FullWake;
            [MarshalAs(UnmanagedType.I1)] public bool VideoDimPresent;
            [MarshalAs(UnmanagedType.I1)] public bool ApmPresent;
            [MarshalAs(UnmanagedType.I1)] public bool UpsPresent;
            [MarshalAs(UnmanagedType.I1)] public bool ThermalControl;
            [MarshalAs(UnmanagedType.I1)] public bool ProcessorThrottle;
            public byte ProcessorMinThrottle;
            public byte ProcessorMaxThrottle;
            [MarshalAs(UnmanagedType.I1)] public bool FastSystemS4;
            [MarshalAs(UnmanagedType.I1)] public bool Hiberboot;
            [MarshalAs(UnmanagedType.I1)] public bool WakeAlarmPresent;
            /// <summary>
            /// AoAc is set on systems that support Modern Standby (always on, always connected).
            /// </summary>
            [MarshalAs(UnmanagedType.I1)] public bool AoAc;
            [MarshalAs(UnmanagedType.I1)] public bool DiskSpinDown;
            public byte HiberFileType;
            [MarshalAs(UnmanagedType.I1)] public bool AoAcConnectivitySupported;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public byte[] spare3;
            [MarshalAs(UnmanagedType.I1)] public bool SystemBatteriesPresent;
            [MarshalAs(UnmanagedType.I1)] public bool BatteriesAreShortTerm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] public BATTERY_REPORTING_SCALE[] BatteryScale;
            /// <summary>
            /// These wake fields are native SYSTEM_POWER_STATE enums, four bytes each.
            /// </summary>
            public int AcOnLineWake;
            public int SoftLidWake;
            public int RtcWake;
            public int MinDeviceWakeState;
            public int DefaultLowLatencyWake;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct POWERBROADCAST_SETTING
        {
            public Guid PowerSetting;
            public uint DataLength;
            /// <summary>
            /// Only the first of the DataLength payload bytes is declared here.
            /// </summary>
            public byte Data;
        }

        /// <summary>
        /// The native result is a one-byte BOOLEAN, hence I1 on the return; SetLastError lets
        /// Marshal.GetLastWin32Error report why a call failed.
        /// </summary>
        [DllImport("powrprof.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool GetPwrCapabilities(ref SYSTEM_POWER_CAPABILITIES systemPowerCapabilites);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr RegisterPowerSettingNotification(IntPtr hRecipient, ref Guid powerSettingGuid, int flags);

        /// <summary>
        /// This call returns a four-byte BOOL, so its return is marshalled as Bool, not I1.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UnregisterPowerSettingNotification(IntPtr handle);
    }
}

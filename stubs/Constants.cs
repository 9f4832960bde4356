// Stand-in for the tuning SDK's constants: the SDK cannot be had here.
namespace IntelOverclockingSDK.Common
{
    public static class Constants
    {
        public enum SPEED_OPTIMIZER_RESULT
        {
            OK,
            OPTIMIZED,
            NOT_OPTIMIZED,
            ALREADY_DISABLED,
            ERROR
        }
    }
}

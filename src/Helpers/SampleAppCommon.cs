namespace XtuCLI.Helpers
{
    public static class SampleAppCommon
    {
        /// <summary>
        /// Set while monitoring runs; shared by MainWindow and ViewModelMain.
        /// </summary>
        public static bool IsMonitorStarted { get; set; }
    }
}

using System.Windows;

namespace XtuCLI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "AttachConsole")]
        public static extern bool AttachConsole(int processId);
        /// <summary>
        /// Without arguments the window opens, and the application ends with its last window. With
        /// arguments all work runs inside the CommandLineHelper constructor, and the code it sets
        /// through the ref parameter becomes the process exit code.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            if (e.Args.Length == 0)
            {
                new MainWindow().Show();
                return;
            }
            int resultcode = 0;
            // Attaching to the parent console lets this WPF process print to the command window it
            // was started from. The return value is ignored, so when there is no parent console
            // the Console writes simply go nowhere.
            AttachConsole(-1);
            new CommandLineHelper(e.Args, ref resultcode);
            // Shutdown passes resultcode on as the exit code: 0 on success, int.MaxValue on
            // failure, or a scaled control value for -lsw.
            Shutdown(resultcode);

        }

    }
}

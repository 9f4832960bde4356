/*
 * Runs the command line in a fresh temporary working directory with the console captured, and
 * keeps the output and the result code for the tests to check; File reads what the run wrote. Run
 * changes process-wide state (the current directory, Console.Out and the culture), so the assembly
 * attribute turns off parallel test runs.
 */
using System;
using System.Globalization;
using System.IO;
using XtuCLI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace XtuCLI.Tests
{
    /// <summary>
    /// Runs the command line as App.OnStartup does, in a fresh working directory, with the console
    /// captured. The output folder C:\XTU_xmlFiles\ becomes a file-name prefix there.
    /// </summary>
    public class CommandLine
    {
        public string Output { get; private set; }
        public int ResultCode { get; private set; }
        public string Folder { get; private set; }

        public static CommandLine Run(params string[] args)
        {
            CommandLine run = new CommandLine { Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) };
            Directory.CreateDirectory(run.Folder);
            string oldDirectory = Environment.CurrentDirectory;
            TextWriter oldOut = Console.Out;
            // Invariant culture makes decimals print with a point, as patterns such as 255\.75
            // expect; it is not put back afterwards.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            StringWriter output = new StringWriter();
            try
            {
                Environment.CurrentDirectory = run.Folder;
                Console.SetOut(output);
                int resultcode = 0;
                // The constructor does the whole run; the result code is read back from the ref
                // argument.
                new CommandLineHelper(args, ref resultcode);
                run.ResultCode = resultcode;
            }
            finally
            {
                Console.SetOut(oldOut);
                Environment.CurrentDirectory = oldDirectory;
            }
            run.Output = output.ToString();
            return run;
        }

        public string File(string name)
        {
            return System.IO.File.ReadAllText(Path.Combine(Folder, @"C:\XTU_xmlFiles\" + name));
        }
    }
}

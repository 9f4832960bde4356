/*
 * Drives the command-line tool through CommandLine.Run and checks its console output, the text
 * file each run writes, and its exit code, for the tune, monitor, lsw and speed-optimizer options.
 * Values set in one run are read back by later runs, so these tests depend on state carrying over
 * between calls.
 */
using Xunit;

namespace XtuCLI.Tests
{
    public class TuneTests
    {
        [Fact]
        public void ShowsOneControlOrInvalidId()
        {
            CommandLine run = CommandLine.Run("-t", "-id", "47");
            // \s+ between columns lets the padding vary; the same row must appear on screen and in
            // Control47.txt.
            Assert.Matches(@"47\s+Reference Clock\s+100MHz\s+100\s+100", run.Output);
            Assert.Matches(@"47\s+Reference Clock\s+100MHz\s+100\s+100", run.File("Control47.txt"));
            CommandLine unknown = CommandLine.Run("-t", "-id", "999");
            Assert.Contains("Invalid Id", unknown.Output);
            Assert.Contains("Invalid Id", unknown.File("Control999.txt"));
        }

        [Fact]
        public void TunesOnlyToASupportedValue()
        {
            CommandLine tuned = CommandLine.Run("-t", "-id", "29", "-v", "33");
            Assert.Contains("Tune Successful", tuned.Output);
            Assert.Matches(@"29\s+1 Active Core\s+33x", tuned.File("Control29.txt"));
            // A fractional 33.5 is refused, and the printed row still shows the 33x set by the run
            // before.
            CommandLine rejected = CommandLine.Run("-t", "-id", "29", "-v", "33.5");
            Assert.Contains("Tune Unsuccessful", rejected.Output);
            Assert.Matches(@"29\s+1 Active Core\s+33x", rejected.Output);
            // Without the -v flag the bare 33 is rejected, and the message is also written to
            // Info.txt.
            CommandLine malformed = CommandLine.Run("-t", "-id", "29", "33");
            Assert.Contains("insufficient arguments/Invalid arguments", malformed.Output);
            Assert.Contains("insufficient arguments/Invalid arguments", malformed.File("Info.txt"));
        }

        [Fact]
        public void LswExitCodeIsTheValueTimesHundred()
        {
            // The exit code is the value times 100: 100.25 × 100 = 10025; the next run omits -v
            // and reads back the value just set.
            Assert.Equal(10025, CommandLine.Run("-lsw", "-id", "48", "-v", "100.25").ResultCode);
            Assert.Equal(10025, CommandLine.Run("-lsw", "-id", "48").ResultCode);
            // An unknown id yields int.MaxValue instead of a scaled value.
            Assert.Equal(int.MaxValue, CommandLine.Run("-lsw", "-id", "999").ResultCode);
        }

        [Fact]
        public void SpeedOptimizerOnOptimizesAndOffRestores()
        {
            // Setting control 29 to 20 fixes the baseline: -s 1 raises it to 50 (exit 5000), -s 0
            // brings back 20 (exit 2000), and repeating either option reports no change.
            CommandLine.Run("-lsw", "-id", "29", "-v", "20");
            Assert.Contains("System successfully optimized", CommandLine.Run("-s", "1").Output);
            Assert.Equal(5000, CommandLine.Run("-lsw", "-id", "29").ResultCode);
            Assert.Contains("Already Optimized", CommandLine.Run("-s", "1").Output);
            Assert.Contains("Successfully disabled", CommandLine.Run("-s", "0").Output);
            Assert.Equal(2000, CommandLine.Run("-lsw", "-id", "29").ResultCode);
            Assert.Contains("already OFF", CommandLine.Run("-s", "0").Output);
        }

        [Fact]
        public void MonitorShowsOneMonitorOrInvalidId()
        {
            // Monitor rows show id, name and reading, and the same row is written to a per-id
            // Monitor file.
            CommandLine run = CommandLine.Run("-m", "-id", "6");
            Assert.Matches(@"6\s+Processor Graphics Frequency\s+1200MHz", run.Output);
            Assert.Matches(@"6\s+Processor Graphics Frequency\s+1200MHz", run.File("Monitor6.txt"));
            CommandLine unknown = CommandLine.Run("-m", "-id", "999");
            Assert.Contains("Invalid Id", unknown.Output);
            Assert.Contains("Invalid Id", unknown.File("Monitor999.txt"));
        }
    }
}

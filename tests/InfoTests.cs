using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace XtuCLI.Tests
{
    public class InfoTests
    {
        private const string Usage = "XtuCLI Command Line Usage";

        [Fact]
        public void SystemListsThisMachinesItems()
        {
            CommandLine run = CommandLine.Run("-i", "system");
            string row = "Processor Count:" + Environment.ProcessorCount;
            Assert.Contains(row, run.Output);
            Assert.Contains(row, run.File("System.txt"));
            Assert.Equal(0, run.ResultCode);
        }

        [Fact]
        public void TuningShowsMinMaxAndStepOfEachControl()
        {
            CommandLine run = CommandLine.Run("-i", "tuning");
            string file = run.File("Tuning.txt");
            // Columns after the active value are min, max, step and count: 8 to 50 by 1 gives
            // 50-8+1 = 43, and 10 to 255.75 by 0.25 gives 983 steps plus one = 984. The one-value
            // clock gets a message in place of a step. Active values match loosely because the
            // tuned values last for the whole process.
            foreach (string row in new[]
            {
                @"29\s+1 Active Core\s+[\d.]+x\s+8\s+50\s+1\s+43\s",
                @"48\s+Processor Core IccMax\s+[\d.]+A\s+10\s+255\.75\s+0\.25\s+984\s",
                @"47\s+Reference Clock\s+100MHz\s+100\s+100\s+Less item in Supported value list\. Item Count - 1\s+1\s"
            })
            {
                Assert.Matches(row, run.Output);
                Assert.Matches(row, file);
            }
        }

        [Fact]
        public void MonitoringListsEachMonitorWithItsReading()
        {
            CommandLine run = CommandLine.Run("-i", "monitoring");
            // Only graphics is checked, as its reading is fixed at 1200; the others follow the
            // ratio, e.g. 40 × 100 = 4000 MHz.
            Assert.Matches(@"6\s+Processor Graphics Frequency\s+1200MHz", run.Output);
            Assert.Matches(@"6\s+Processor Graphics Frequency\s+1200MHz", run.File("Monitor.txt"));
        }

        [Fact]
        public void AllXmlWritesSystemTuningAndMonitorXml()
        {
            CommandLine run = CommandLine.Run("-i", "all", "xml");
            XElement system = XDocument.Parse(run.File("System.xml")).Root;
            Assert.Contains(system.Elements("Sytem"), e => (string)e.Element("ID") == "Processor Count" && (string)e.Element("Data") == Environment.ProcessorCount.ToString());
            XElement ratio = XDocument.Parse(run.File("Tuning.xml")).Root.Elements("TuningInfo").Single(e => (string)e.Element("ID") == "29");
            Assert.Equal(new[] { "8", "50", "1" }, new[] { "Min", "Max", "Multiplier" }.Select(n => (string)ratio.Element(n)));
            XElement graphics = XDocument.Parse(run.File("Monitor.xml")).Root.Elements("Monitor").Single(e => (string)e.Element("ID") == "6");
            // The XML puts a space between reading and unit, unlike the text's 1200MHz.
            Assert.Equal("1200 MHz", (string)graphics.Element("Data"));
            Assert.False(File.Exists(Path.Combine(run.Folder, @"C:\XTU_xmlFiles\Tuning.txt")));
        }

        [Fact]
        public void UnknownWordShowsTheUsage()
        {
            CommandLine run = CommandLine.Run("-i", "everything");
            Assert.Contains(Usage, run.Output);
            Assert.Contains(Usage, run.File("Help.txt"));
        }

        [Fact]
        public void HelpShowsTheUsageAloneOrWithAnotherToken()
        {
            CommandLine run = CommandLine.Run("-h");
            Assert.Contains(Usage, run.Output);
            Assert.Contains(Usage, run.File("Help.txt"));
            Assert.Equal(0, run.ResultCode);
            // A token after help still gives the usage.
            Assert.Contains(Usage, CommandLine.Run("help", "all").Output);
        }
    }
}

// Stand-in for the benchmark SDK, which cannot be had here. A run is a short CPU workload on a
// background thread; its score is the work done per second, and its frequency and temperature are
// the highest that the monitoring stand-in read during the run.
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Intel.Overclocking.SDK.Monitoring;

namespace Intel.Benchmark.SDK.Profile
{
    public enum BenchMarkStatus
    {
        Completed,
        Cancelled,
        Failed
    }

    public struct XtuBenchmarkData
    {
        public int BenchmarkScore;
        public double MaxCpuFrequency;
        public double HighestCpuTemperature;
    }

    public interface IBenchmarkLibrary
    {
        event Action BenchmarkRunStarted;
        event Action<XtuBenchmarkData> BenchmarkfullRunCompleted;
        event Action<BenchMarkStatus> BenchmarkRunFailed;

        void Initialize(bool enable);
        void StartBenchmarkRun();
        void StopBenchmarkRun(bool cancel);
        void CompareOnline(string url);
    }

    public class BenchmarkLibrary : IBenchmarkLibrary
    {
        private const int RunMilliseconds = 3000;

        public static readonly BenchmarkLibrary Instance = new BenchmarkLibrary();

        private CancellationTokenSource runCancellation;
        private XtuBenchmarkData lastResult;

        public event Action BenchmarkRunStarted;
        public event Action<XtuBenchmarkData> BenchmarkfullRunCompleted;
        public event Action<BenchMarkStatus> BenchmarkRunFailed;

        /// <summary>
        /// The stand-in has nothing to set up.
        /// </summary>
        public void Initialize(bool enable)
        {
        }

        public void StartBenchmarkRun()
        {
            CancellationTokenSource cancellation = new CancellationTokenSource();
            runCancellation = cancellation;
            BenchmarkRunStarted?.Invoke();
            Task.Run(() => Run(cancellation.Token));
        }

        public void StopBenchmarkRun(bool cancel)
        {
            runCancellation?.Cancel();
        }

        public void CompareOnline(string url)
        {
            Console.WriteLine("There is no online service to compare with here. Last score: {0}", lastResult.BenchmarkScore);
        }

        private void Run(CancellationToken cancellation)
        {
            try
            {
                MonitoringLibrary monitors = MonitoringLibrary.Instance;
                XtuBenchmarkData result = default(XtuBenchmarkData);
                Stopwatch watch = Stopwatch.StartNew();
                long rounds = 0;
                double sink = 0;
                while (watch.ElapsedMilliseconds < RunMilliseconds)
                {
                    if (cancellation.IsCancellationRequested)
                    {
                        BenchmarkRunFailed?.Invoke(BenchMarkStatus.Cancelled);
                        return;
                    }
                    for (int i = 1; i <= 100000; i++)
                    {
                        sink += Math.Sqrt(i + sink % 7);
                    }
                    rounds++;
                    result.MaxCpuFrequency = Math.Max(result.MaxCpuFrequency, (double)monitors.GetMonitorValue(MonitoringLibrary.CoreFrequencyId));
                    result.HighestCpuTemperature = Math.Max(result.HighestCpuTemperature, (double)monitors.GetMonitorValue(MonitoringLibrary.TemperatureId));
                }
                result.BenchmarkScore = (int)(rounds * 1000 / Math.Max(1, watch.ElapsedMilliseconds));
                lastResult = result;
                BenchmarkfullRunCompleted?.Invoke(result);
            }
            catch (Exception)
            {
                BenchmarkRunFailed?.Invoke(BenchMarkStatus.Failed);
            }
        }
    }
}

// Stand-in for the host application's core types: enums, batch files and the host's console log.
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    /// <summary>Actions that the host performs on its own screen are only logged by the stand-in.</summary>
    public static class HostLog
    {
        public static void Write(string action)
        {
            Console.WriteLine("[host] " + action);
        }
    }

    public enum InstrumentType { GCMS, LCMS, QTOF }
    public enum SampleType { Sample, Calibration, QC, Blank }
    public enum CalibrationType { Internal, External }
    public enum BatchState { Unprocessed, Processed }
    public enum ValidationMessageType { Error, Warning, Info }

    public class BatchAttributes
    {
        public BatchState BatchState { get; set; }
    }

    public class BatchFile
    {
        public BatchFile(string pathName, BatchAttributes attributes)
        {
            PathName = pathName;
            BatchAttributes = attributes;
        }

        public string PathName { get; private set; }
        public BatchAttributes BatchAttributes { get; private set; }
    }

    /// <summary>The open batch files of a command context, by batch id.</summary>
    public class BatchFileCollection
    {
        private readonly Dictionary<short, BatchFile> m_files = new Dictionary<short, BatchFile>();
        public bool Contains(short batchId) { return m_files.ContainsKey(batchId); }
        public BatchFile this[short batchId] { get { return m_files[batchId]; } }
        public void Add(short batchId, BatchFile file) { m_files[batchId] = file; }
        public void Clear() { m_files.Clear(); }
    }

    public class AnalysisEventArgs : EventArgs
    {
        public AnalysisEventArgs(int stepCount, int currentStep, string analysisTarget)
        {
            StepCount = stepCount;
            CurrentStep = currentStep;
            AnalysisTarget = analysisTarget;
        }

        public int StepCount { get; private set; }
        public int CurrentStep { get; private set; }
        public string AnalysisTarget { get; private set; }
    }
}

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.FileMessagingPrc
{
    /// <summary>Stand-in for the host's report queue program, which runs apart from the host.</summary>
    public static class MainForm
    {
        private static bool s_running;
        public static bool IsRunning() { return s_running; }
        public static void Run() { s_running = true; HostLog.Write("ReportQueue.Run"); }
        public static void OpenViewer() { HostLog.Write("ReportQueue.OpenViewer"); }
    }
}

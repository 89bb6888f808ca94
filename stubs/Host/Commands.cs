// Stand-in for the host application's commands: the command base and the batch commands that open
// a batch file (the batch data set's XML) or start a new batch.
using System;
using System.Data;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    public abstract class AppCommandBase
    {
        protected AppCommandBase(AppCommandContext context)
        {
            Context = context;
        }

        public AppCommandContext Context { get; private set; }

        /// <summary>Text that describes the action for the audit trail.</summary>
        public virtual string ActionString { get { return GetType().Name; } }

        public abstract object Execute();
    }

    public class CmdOpenBatchTable : AppCommandBase
    {
        private readonly string m_folder;
        private readonly string m_file;

        public CmdOpenBatchTable(AppCommandContext context, string folder, string file)
            : base(context)
        {
            m_folder = folder;
            m_file = file;
        }

        public override string ActionString { get { return "Open batch " + m_file; } }

        public override object Execute()
        {
            QuantitationDataSet data = new QuantitationDataSet();
            data.ReadXml(Path.Combine(m_folder, m_file), XmlReadMode.IgnoreSchema);
            short batchId = data.Batch.Count > 0 ? data.Batch[0].BatchID : (short)0;
            BatchState state = data.Peak.Count > 0 ? BatchState.Processed : BatchState.Unprocessed;
            return BatchOpener.Open(Context, data, batchId, m_folder, m_file, state);
        }
    }

    public class CmdNewBatchTable : AppCommandBase
    {
        private readonly string m_folder;
        private readonly string m_file;

        public CmdNewBatchTable(AppCommandContext context, string folder, string file)
            : base(context)
        {
            m_folder = folder;
            m_file = file;
        }

        public override string ActionString { get { return "New batch " + m_file; } }

        public override object Execute()
        {
            return BatchOpener.Open(Context, new QuantitationDataSet(), 1, m_folder, m_file, BatchState.Unprocessed);
        }
    }

    internal static class BatchOpener
    {
        /// <summary>Replaces the open batch with the given data, as the host does on open and new.</summary>
        internal static object Open(AppCommandContext context, QuantitationDataSet data, short batchId,
            string folder, string file, BatchState state)
        {
            PresentationState ps = context.PresentationState;
            if (ps.HasBatch)
                ps.RaiseBatchFileClosing();
            ps.RaiseBatchFileOpening();
            context.BatchDataSet.Clear();
            context.BatchDataSet.Merge(data);
            context.BatchDataSet.AcceptChanges();
            context.BatchFiles.Clear();
            context.BatchFiles.Add(batchId, new BatchFile(Path.Combine(folder, file), new BatchAttributes { BatchState = state }));
            ps.BatchId = batchId;
            ps.BatchDirectory = folder;
            ps.BatchFileName = file;
            ps.HasBatch = true;
            ps.RaiseBatchFileOpened();
            return true;
        }
    }
}

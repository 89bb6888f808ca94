// The start: a short host program that does the host application's part. It builds the stand-in
// main window, joins the script-interface layer to it, runs one script file and closes.
using System;
using System.IO;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls;

namespace QuantHost
{
    public static class Program
    {
        /// <summary>
        /// WinForms needs the UI thread in a single-threaded apartment. Exit codes: 2 for a wrong
        /// argument count, 1 when the script fails, 0 otherwise.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: QuantHost <script-file>");
                return 2;
            }
            int exitCode = 0;
            MainForm form = new MainForm();
            UIState uiState = new UIState(form);
            // Paired with CleanAddIns in the finally block below, which runs whether the script
            // succeeds or throws.
            uiState.InitAddIns();
            // The script runs only once the window has been shown, on the UI thread, inside the
            // message loop that Application.Run starts.
            form.Shown += delegate
            {
                IUIState state = uiState;
                try
                {
                    using (Stream stream = File.OpenRead(args[0]))
                    {
                        // EndRunScript is called at once, so it waits for the script to finish,
                        // and the stream stays open until it returns.
                        IAsyncResult result = state.BeginRunScript(stream, null, null);
                        Console.WriteLine(state.EndRunScript(result));
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Error: " + e.Message);
                    exitCode = 1;
                }
                finally
                {
                    uiState.CleanAddIns();
                    uiState.Dispose();
                    // Closing the form ends Application.Run so that Main can return exitCode;
                    // without it the process would not exit after the script.
                    if (!form.IsDisposed)
                        form.Close();
                }
            };
            Application.Run(form);
            return exitCode;
        }
    }
}

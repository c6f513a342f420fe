#define DEBUG
using System.IO;

namespace ZenraTra.General
{
    /// <summary>
    /// The FileTracer works together with a TraceHelper, of which there will normally be just one per program.
    /// By activating this class, you arrange the TraceHelper to send Trace messages into the named file, 
    /// which might help you find out what's wrong with the program.
    /// </summary>
    public static class FileTracer
    {
        // The writer of the last Activate, closed when Activate runs again.
        static TextWriter txwLast = null;

        public static void Activate(string sNameBase = null)
        {
            // The file always lands in the user's temp folder; sNameBase is combined onto it, so a
            // rooted name overrides that folder.
            string sTmpDir = Path.GetTempPath();

            if (string.IsNullOrEmpty(sNameBase))
                sNameBase = "FileTracer.out";

            string sTxTFn = Path.Combine(sTmpDir, sNameBase);

            try
            {
                if (txwLast != null)
                    txwLast.Close();
                // Deleting first means each Activate starts a new trace file.
                if (File.Exists(sTxTFn))
                {
                    File.Delete(sTxTFn);
                }

                // The writer stays open until the next Activate; flushing after every write keeps
                // the file current even if the process ends suddenly.
                TextWriter txw = txwLast = new StreamWriter(sTxTFn);

                TraceHelper.LineWrite = (s) =>
                {
                    txw.WriteLine(s);
                    txw.Flush();
                };

                TraceHelper.StringWrite = (s) =>
                {
                    txw.Write(s);
                    txw.Flush();
                };
            }
            catch
            {
            }
        }
    }
}

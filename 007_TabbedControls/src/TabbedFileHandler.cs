using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using TabbedDataHandler;

namespace TabbedControls
{
    /// <summary>
    /// All conversions to/from TabbedData objects reside here
    /// </summary>
    public static class TabbedFileHandler
    {
        public enum EFileFormat { Unknown, CSV, XML, Text  };
        /// <summary>
        /// Compare filename extension against "known" values
        /// </summary>
        /// <param name="sfn"></param>
        /// <returns></returns>
        public static EFileFormat GetFileFormat(string sfn)
        {
            string sext = Path.GetExtension(sfn);
            Tuple<string, EFileFormat>[] knownformats = new Tuple<string, EFileFormat>[]{ Tuple.Create(".XML", EFileFormat.XML),
                Tuple.Create(".CSV", EFileFormat.CSV),  Tuple.Create(".TXT", EFileFormat.Text)};
            // Extensions are compared in upper case, so ".csv" and ".Csv" both match; a name with
            // no extension gives "" and falls through to Unknown.
            sext = sext.ToUpper();
            foreach (var fmt in knownformats)
            {
                if (sext == fmt.Item1)
                    return fmt.Item2;
            }
            // Unknown makes LoadFile, AppendFile and SaveFile throw before they reach their switch
            // statements.
            return EFileFormat.Unknown; // might actually be text ...
        }

        //
        // Load...
        //

        /// <summary>
        /// Open a file and load data from it
        /// Current file types supported are CSV (or really any delimited text file) and XML
        /// </summary>
        /// <param name="sfn"></param>
        /// <param name="sErrorMsg">Set to error on fail,  null if loaded OK</param>
        /// <returns>Returns the data handler, or null if failed</returns>
        public static TabbedData LoadFile(string sfn, char chDelim, bool bHasHeaderRow, out string sErrorMsg)
        {
            sErrorMsg = null;

            EFileFormat tbfmt = GetFileFormat(sfn);
            if (tbfmt == EFileFormat.Unknown)
                throw new ApplicationException("Unknown file extension/type");

            TabbedData tbd = null;
            try
            {
                switch (tbfmt)
                {
                    // This case can never be reached, because Unknown was already rejected above.
                    case EFileFormat.Unknown:
                    case EFileFormat.CSV:
                    case EFileFormat.Text:
                        // The true argument is passed to OpenDelimited unchanged; chDelim is used
                        // for both .csv and .txt files.
                        tbd = TabbedData.OpenDelimited(sfn, true, chDelim, bHasHeaderRow);
                        break;
                    case EFileFormat.XML:
                        tbd = OpenXML(sfn);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while reading is turned into a null result with its message
                // in sErrorMsg.
                sErrorMsg = ex.Message;
                tbd = null;
            }
            return tbd;
        }
        /// <summary>
        /// Changes tbd in place and returns that same object on success; on failure it returns
        /// null, but tbd may already hold part of the appended data.
        /// </summary>
        public static TabbedData AppendFile(TabbedData tbd, string sfn, char chDelim, bool bHasHeaderRow, out string sErrorMsg)
        {
            sErrorMsg = null;

            EFileFormat tbfmt = GetFileFormat(sfn);
            if (tbfmt == EFileFormat.Unknown)
                throw new ApplicationException("Unknown file extension/type");

            List<string> lstIgnoredColumns = null;
            try
            {
                switch (tbfmt)
                {
                    case EFileFormat.Unknown:
                    case EFileFormat.CSV:
                    case EFileFormat.Text:
                        tbd.AppendDelimited(sfn, true, chDelim, bHasHeaderRow);
                        break;
                    case EFileFormat.XML:
                        // The list of ignored columns is collected here but is not returned to the
                        // caller.
                        tbd.AppendXML(sfn, out lstIgnoredColumns);
                        break;
                }
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message;
                tbd = null;
            }
            return tbd;
        }
        //
        // Save...
        //

        /// <summary>
        /// Take a Data Handler and write out to given filename
        /// </summary>
        /// <param name="tbd"></param>
        /// <param name="sfn"></param>
        /// <param name="esvopt"></param>
        /// <param name="sErrorMsg">Set to error on fail,  null if saved OK</param>
        /// <returns>true if saved OK</returns>
        public static bool SaveFile(TabbedData tbd, string sfn, char sDelim, TabbedData.ESaveOptions esvopt, out string sErrorMsg)
        {
            sErrorMsg = null;

            EFileFormat tbfmt = GetFileFormat(sfn);
            if (tbfmt == EFileFormat.Unknown)
                throw new ApplicationException("Unknown file extension/type");

            bool bOK = false;
            switch (tbfmt)
            {
                // CSV files are saved with SaveCSVFile, which takes no delimiter, so sDelim is
                // used only for .txt files.
                case EFileFormat.CSV:
                    bOK = SaveCSVFile(tbd, sfn, esvopt, out sErrorMsg);
                    break;
                case EFileFormat.Unknown:
                case EFileFormat.Text:
                    bOK = SaveDelimited(tbd, sfn, sDelim, esvopt, out sErrorMsg);
                    break;
                case EFileFormat.XML:
                    bOK = SaveXML(tbd, sfn, esvopt, out sErrorMsg);
                    break;
            }
            return bOK;
        }

        /// <summary>
        /// These two functions can do lengthy processing: xml load and create from xml string
        /// These are breaking out the functions to TabbedData.LoadXML/SaveXML
        /// </summary>
        /// <param name="sfn"></param>
        /// <returns></returns>
        private static TabbedData OpenXML(string sfn)
        {
            TabbedData tbd = null;
            List<string> lstIgnoredColumns = null;

            try
            {
                tbd = TabbedData.LoadXML(sfn, out lstIgnoredColumns);
            }
            catch { throw; }
            finally { TabbedData.ClearSerialization(); }

            return tbd;
        }

        private static bool SaveDelimited(TabbedData tbd, string sfn, char sDelim, TabbedData.ESaveOptions esvopt, out string sErrorMsg)
        {
            sErrorMsg = null;
            try
            {
                tbd.SaveDelimited(sfn, sDelim, esvopt);
            }
            catch (Exception e)
            {
                sErrorMsg = e.Message;
            }
            // Success is decided by whether sErrorMsg is still null, so an exception whose Message
            // is null would be reported as success.
            return sErrorMsg == null;
        }
        private static bool SaveCSVFile(TabbedData tbd, string sfn, TabbedData.ESaveOptions esvopt, out string sErrorMsg)
        {
            sErrorMsg = null;
            try
            {
                tbd.SaveCSVFile(sfn, esvopt);
            }
            catch (Exception e)
            {
                sErrorMsg = e.Message;
            }
            return sErrorMsg == null;
        }

        private static bool SaveXML(TabbedData tbd, string sfn, TabbedData.ESaveOptions esvopt, out string sErrorMsg)
        {
            sErrorMsg = null;
            try
            {
                tbd.SaveXML(sfn, esvopt);
            }
            catch (Exception e)
            {
                sErrorMsg = e.Message;
            }
            finally { TabbedData.ClearSerialization(); }

            return sErrorMsg == null;
        }
    }
}

/*
 * Appends text lines to two files in a logs folder on the user's desktop: WriteLog adds messages
 * as given to SavingLog.txt, and WriteErrorLog adds timestamped lines to ErrorLog.txt. Both create
 * the folder when needed and return false instead of throwing, so logging cannot break the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Timers;
using AppKit;
using Foundation;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Microsoft.Extensions.DependencyInjection;



namespace PDFSplitMerge
{
    class Log
    {
        /// <summary>
        /// variables.logFile holds this same SavingLog.txt path. No timestamp is added here.
        /// </summary>
        public static bool WriteLog(string strMessage)
        {
            try
            {
                string strPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"/BelvoToPDFSplitMerge_Logs";
                Directory.CreateDirectory(strPath);
                FileStream ostrm = new FileStream(strPath + "/SavingLog.txt", FileMode.Append, FileAccess.Write);
                StreamWriter writer = new StreamWriter(ostrm);
                writer.WriteLine(strMessage);
                writer.Close();
                ostrm.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        public static bool WriteErrorLog(string strMessage)
        {
            
            try
            {

                string strPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"/BelvoToPDFSplitMerge_Logs" + @"/ErrorLog.txt";
                Directory.CreateDirectory(Path.GetDirectoryName(strPath));
                FileStream ostrm = new FileStream(strPath, FileMode.Append, FileAccess.Write);
                StreamWriter writer = new StreamWriter(ostrm);
                // DateTime.Now.ToString() uses the current culture's format, so the timestamp
                // layout depends on the user's locale.
                writer.WriteLine(DateTime.Now.ToString() + " " + strMessage);
                writer.Close();
                ostrm.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }


}

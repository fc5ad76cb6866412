/*
 * Drives a macOS window that collects PDF files and then either splits each of them or merges them
 * into one or more output files, using iText 7 and iTextSharp for the page work. Picked files go
 * into both variables.selectedPaths and the static DataSource list; the table shows that list and
 * both workers read it. The Split and Merge buttons check the inputs, set variables.target and
 * start a BackgroundWorker. Its DoWork first reads the controls on the main thread, then writes
 * files while updating itemCount, totalItems, currentPDF and fileSize, which ProgressUpdate or the
 * merge timer show. Stop only sets variables.stopthread, which the loops poll between files; each
 * completion handler then shows an alert, resets the counters and opens the log and the output.
 * With variables.isActivated false, a run stops after five files and output pages carry a
 * watermark from manipulatepdf.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Timers;
using AppKit;
using Foundation;
using iText.Kernel.Pdf.Canvas;
using iText.Layout.Element;
using iText.Layout.Properties;
using iTextSharp.text.pdf;
using Microsoft.Extensions.DependencyInjection;

namespace PDFSplitMerge
{
    public partial class ViewController : NSViewController
    {
        /// <summary>
        /// Static list behind the FileList table, shared by every instance of this controller. The
        /// workers iterate its SelectedFiles. Every add or remove in this class is mirrored in
        /// variables.selectedPaths at the same index, which keeps the two aligned for
        /// removeButton_Click.
        /// </summary>
        public static FileListDataSource DataSource = new FileListDataSource();

        /// <summary>
        /// Folder URLs from the latest folder pick, stored by addFolders_Click and walked again by
        /// fileAddingBgWorker_DoWork.
        /// </summary>
        private NSUrl[] urlList;

        /// <summary>
        /// Last folder chosen for a new merged PDF, starting as the Desktop path.
        /// newPdfCheckBoxAction puts it back into the destination box after mergeintoExistingAction
        /// has cleared that box.
        /// </summary>
        private string lastnewMergePath;
        /// <summary>
        /// Counters shared between the worker thread and main-thread UI code: totalItems is the
        /// list size, itemCount the files finished so far and failedCount the files a split gave up
        /// on. The completion handlers reset all three, and backButtonClick resets itemCount and
        /// totalItems.
        /// </summary>
        private int totalItems = 0;
        private int itemCount = 0;
        private int failedCount = 0;

        /// <summary>
        /// Path and "N KB" size text of the file in progress. The worker writes them just before
        /// each file, and ProgressUpdate or mergeTimer_Elapsed copy them into the labels.
        /// </summary>
        private string currentPDF;
        private string fileSize;

        /// <summary>
        /// Path of the existing PDF last chosen as a merge target; mergeDestinationBtnClick is the
        /// only place that writes it.
        /// </summary>
        private string lastExistingPath;

        /// <summary>
        /// Set by mergeBtnClick when the merge may start at once. It stays false when an encrypted
        /// existing file first needs its password, and it is cleared again at the end of every
        /// click.
        /// </summary>
        private bool dowork = false;
        /// <summary>
        /// Password for the existing target PDF, copied from variables.password after the password
        /// segue. The into-existing branches that use page ranges or split by size pass it when
        /// that file is encrypted.
        /// </summary>
        string existingPdfPass;

        BackgroundWorker fileAddingBgWorker = new BackgroundWorker();
        BackgroundWorker pdfInfoBgWorker = new BackgroundWorker();

        /// <summary>
        /// Runs splitBgWorker_DoWork. ViewDidLoad attaches its events, and splitButtonClick starts
        /// it only when it is not already busy.
        /// </summary>
        BackgroundWorker splitBgWorker = new BackgroundWorker();

        /// <summary>
        /// Constructor the native side uses to create the controller from its handle; all setup
        /// happens in ViewDidLoad.
        /// </summary>
        public ViewController(IntPtr handle) : base(handle)
        {
        }

        /// <summary>
        /// Sets the starting control values, and points the merge worker, the merge timer and the
        /// split worker at their handlers in this class.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Do any additional setup after loading the view.
            // Setting Up Text and Int Values

            moreBtn.Enabled = false;

            // Range fields start at page 1, so the default range is "1 to 1". The range split
            // skips that range, because it needs the end page to be greater than the start page.
            fromPage.IntValue = 1;
            toPage.DoubleValue = 1;

            // Both the split output location and the new-merge folder default to the user's
            // Desktop.
            savingLocationbox.StringValue = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            mergedestinationPathTextBox.StringValue = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            // Remembered so newPdfCheckBoxAction can restore this folder after the into-existing
            // option has cleared the box.
            lastnewMergePath = mergedestinationPathTextBox.StringValue;

            // The merge worker and timer are kept in variables rather than in this class.
            // mergeBtnClick starts both, and the merge completion handler stops the timer.
            variables.mergeBgWorker.DoWork += mergeBgWorker_DoWork;
            variables.mergeBgWorker.RunWorkerCompleted += mergeBgWorker_RunWorkerCompleted;

            variables.mergeTimer.Elapsed += mergeTimer_Elapsed;

            // The split worker is local to this controller; its completed handler runs when DoWork
            // returns, whether the run ended normally, by Stop or by the trial limit.
            splitBgWorker.DoWork += splitBgWorker_DoWork;
            splitBgWorker.RunWorkerCompleted += splitBgWorker_RunWorkerCompleted;
        }

        void ReadAsposeLicense()
        {
        }
  

        /// <summary>
        /// Adds the picked items to the list off the main thread. In file mode each URL in urlList
        /// is one file; in folder mode every file under each URL matching "*.pdf*" is added,
        /// subfolders included. Paths that fileexistsinlist already matches are skipped. Each new
        /// entry goes into selectedPaths and into DataSource as two separate PDFInfo objects, with
        /// the size in whole KB.
        /// </summary>
        void fileAddingBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Adding PDF files to file browsing list
            if (variables.loadFiles == true)
            {
                foreach (NSUrl url in urlList)
                {
                    // A single file is its own prime source and is tagged "file", so the split's
                    // folder branch, which looks for the "folder" tag, never applies to it.
                    string PrimeSource = url.RelativePath;
                    if (fileexistsinlist(url.RelativePath) == false)
                    {

                        var currentFile = new FileInfo(url.RelativePath);
                        // Integer division truncates: 1,023 bytes gives 0 KB, 2,048 bytes gives 2
                        // and 5,000 bytes gives 4.
                        long fsize = currentFile.Length / 1024;
                        variables.selectedPaths.Add(new PDFInfo(url.RelativePath, fsize.ToString(), string.Empty, "file", PrimeSource));
                        DataSource.SelectedFiles.Add(new PDFInfo(url.RelativePath, fsize.ToString(), string.Empty, "file", PrimeSource));
                    }
                }
            }
            else if (variables.loadFolders == true)
            {
                foreach (NSUrl url in urlList)
                {
                    // "*.pdf*" also matches names with text after ".pdf", such as "a.pdf.bak", and
                    // SearchOption.AllDirectories walks every subfolder of the picked one.
                    foreach (string file in Directory.GetFiles(url.RelativePath, "*.pdf*", SearchOption.AllDirectories))
                    {
                        // Every file found under one picked folder shares that folder as its prime
                        // source, which the split uses to rebuild the folder layout.
                        string PrimeSource = url.RelativePath;
                        if (fileexistsinlist(file) == false)
                        {
                            var currentFile = new FileInfo(file);
                            long fsize = currentFile.Length / 1024;
                            string filename_ = Path.GetFileName(file);
                            // The stored path joins the picked folder and the bare file name, so
                            // for a file found in a subfolder that subfolder is not part of the
                            // recorded path.
                            variables.selectedPaths.Add(new PDFInfo(url.RelativePath + Path.DirectorySeparatorChar + filename_, fsize.ToString(), string.Empty, "folder", PrimeSource));
                            DataSource.SelectedFiles.Add(new PDFInfo(url.RelativePath + Path.DirectorySeparatorChar + filename_, fsize.ToString(), string.Empty, "folder", PrimeSource));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after fileAddingBgWorker_DoWork to show the longer list; a new FileListDelegate is
        /// built over the same DataSource each time.
        /// </summary>
        void fileAddingBgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The table is pointed at the same list again and reloaded, so the rows the worker
            // added appear.
            FileList.DataSource = null;
            FileList.DataSource = DataSource;
            FileList.Delegate = new FileListDelegate(DataSource);
            FileList.ReloadData();

            // With entries present, both remove buttons become usable again after
            // removeallButton_Click disabled them.
            removeallButton.Enabled = true;
            removeButton.Enabled = true;
        }
        void pdfInfoBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {

        }





        /// <summary>
        /// Reports whether path is already listed by testing whether any selectedPaths entry's Path
        /// contains it as a substring. An empty list gives false, and any exception also gives
        /// false. With "/a/b.pdf" listed, both "/a/b.pdf" and "b.pdf" count as present, while
        /// "/c/b.pdf" does not.
        /// </summary>
        public bool fileexistsinlist(string path)
        {
            try
            {
                bool exists = true;

                if (variables.selectedPaths.Count == 0) { exists = false; }

                // Find returns the first entry whose path contains the text, or null when none
                // does; the ordinal Contains is case-sensitive, so "/A/b.pdf" does not match
                // "/a/b.pdf".
                if (variables.selectedPaths.Find(x => x.Path.Contains(path)) == null) { exists = false; }
                return exists;

            }
            catch { return false; }

        }
        /// <summary>
        /// Counts the pages of a PDF held in memory using iText 7. The using blocks dispose the
        /// document, reader and stream in reverse order of creation, and bytes that do not parse as
        /// a PDF make the library throw to the caller.
        /// </summary>
        public int PageCount(byte[] pdf)
        {
            int PageCount = 0;
            using (var reader = new MemoryStream(pdf))
            using (var source = new iText.Kernel.Pdf.PdfReader(reader))
            using (var document = new iText.Kernel.Pdf.PdfDocument(source))
            {
                PageCount = document.GetNumberOfPages();
            }
            return PageCount;
        }

        /// <summary>
        /// Splits every listed file with the selected split mode on the worker's thread. The
        /// checkbox states and text fields are read first, on the main thread.
        /// </summary>
        void splitBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Each split run opens a block in the log with a separator, the start time, the mode
            // and the number of listed files; per-file lines and the summary follow.
            Log.WriteLog($"--------------------------------------------------------------------------------------");
            Log.WriteLog($"Start Date & Time : " + DateTime.Now.ToString());
            Log.WriteLog($"--------------------------------------------------------------------------------------");
            Log.WriteLog($"Saving Type : PDF Split");
            Log.WriteLog($"Total Files Selected : " + DataSource.SelectedFiles.Count.ToString());

            // Reset here so that both the trial limit and the progress display count from zero for
            // this run.
            itemCount = 0;

            // Path.GetTempPath already ends in a separator, so the fixed name appended here
            // becomes a subfolder of the system temp folder; mergeBgWorker_DoWork resolves to the
            // same folder.
            String tempPath = Path.GetTempPath();
            tempPath += "CubPDFSplitMerge";

            // Kept because tempPath is reassigned for every file, and in single-page mode it
            // points into a per-file subfolder.
            string originalTemp = tempPath;
            try
            {
                // The folder is emptied at the start of every run by deleting and recreating it,
                // so temporary copies from an earlier split or merge never mix into this run.
                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }
                else
                {
                    Directory.Delete(tempPath, true);
                    Directory.CreateDirectory(tempPath);

                }
            }
            catch (Exception ex1)
            {
                // A failure here is only logged; the run goes on, and any later write into the
                // missing folder fails for that one file.
                string message = string.Format("{0} exception caught", ex1);
                Log.WriteErrorLog(" " + message + " in tempcreate Func");
            }

            // variables.target is the timestamped folder named in splitButtonClick; it is created
            // here, on the worker thread.
            if (!Directory.Exists(variables.target)) { Directory.CreateDirectory(variables.target); }

            string destPath = variables.target;
            // These locals receive the control states, because AppKit controls have to be read on
            // the main thread, not on the worker.
            bool byPage = false, byPageRange = false, intoSinglePages = false, byEvenPages = false, byOddPages = false, bySize = false;
            int pageNumber = 0, splitSize = 0;
            double fromPageValue = 0, toPageValue = 0;
            // InvokeOnMainThread waits for the block to finish, so every local above is set before
            // the first file is processed. The values are read once, so changing a control during
            // the run has no effect on it.
            InvokeOnMainThread(() =>
            {
                byPage = splitbyPage.State == NSCellStateValue.On;
                byPageRange = splitbyPageRange.State == NSCellStateValue.On;
                intoSinglePages = splitintoSinglePages.State == NSCellStateValue.On;
                byEvenPages = splitbyEvenPages.State == NSCellStateValue.On;
                byOddPages = splitbyOddPages.State == NSCellStateValue.On;
                bySize = splitbySize.State == NSCellStateValue.On;
                // IntValue gives 0 for text that is not a number, and splitButtonClick rejects 0
                // for the page and size modes before the worker starts.
                pageNumber = splitbyPageTextBox.IntValue;
                // The range bounds stay doubles here and are cast to int only in the range mode,
                // which truncates them, so 2.9 becomes page 2.
                fromPageValue = fromPage.DoubleValue;
                toPageValue = toPage.DoubleValue;
                splitSize = splitsizeTextBox.IntValue;
            });
            {
                // Files go in list order, and each one runs through at most one of the six modes:
                // the first one in the if-else chain whose checkbox is on.
                foreach (var item in DataSource.SelectedFiles)
                {
                    try
                    {
                        // Stop is checked before each file. Returning ends DoWork normally, so the
                        // completed handler still runs and sees the flag.
                        if (variables.stopthread)
                        {
                            return;
                        }

                        Log.WriteLog($"Path : " + item.Path);

                        // A trial run ends after five successful files: with eight files listed,
                        // the sixth file sees itemCount 5 and returns. Failed files and skipped
                        // files do not count toward the five.
                        if (variables.isActivated == false && itemCount >= 5)
                        {

                            return;
                        }
                        string destFile = null;

                        // Set for each file, though the value never changes, so the progress text
                        // always shows the full list size, such as "3/8".
                        totalItems = DataSource.SelectedFiles.Count;
                        currentPDF = item.Path;
                        fileSize = item.Size + " KB";

                        // While itemCount is still 0, this shows the initializing panel; after the
                        // first success it shows the file name, size and count.
                        ProgressUpdate();

                        // Reset for each file, because the folder branch below appends subfolders
                        // to it.
                        destPath = variables.target;

                        tempPath = originalTemp;
                        // Files added from a folder keep their folder layout under the target; a
                        // single file goes straight into the target.
                        if (item.Tag == "folder")
                        {
                            // When the file's prime source is the picked folder itself, its output
                            // goes into a subfolder named after that folder: source "/u/Docs"
                            // gives "<target>/Docs".
                            if (variables.source == item.PrimeSource)
                            {
                                destPath = Path.Combine(destPath, Path.GetFileName(item.PrimeSource));
                                if (!Directory.Exists(destPath)) { Directory.CreateDirectory(destPath); }
                            }
                            else
                            {
                                // Otherwise the parent of the picked folder is cut from the prime
                                // source and each remaining part is rebuilt under the target.
                                // Source "/u/Docs" with prime source "/u/Docs/Q1" leaves
                                // "/Docs/Q1", which splits into "", "Docs" and "Q1" and yields
                                // "<target>/Docs/Q1". Replace removes every match of the parent
                                // path, not only a leading one.
                                string path = item.PrimeSource.Replace(Directory.GetParent(variables.source).ToString(), "");
                                string[] SubDirectoryStructure = path.Split(Path.DirectorySeparatorChar);
                                foreach (string dir in SubDirectoryStructure)
                                {

                                    string _dir = dir;
                                    // The leading separator leaves an empty first part, which this
                                    // length test skips.
                                    if (_dir.Length > 0)
                                    {
                                        // Characters the platform forbids in file names become
                                        // "_", so each part can be used as a folder name.
                                        foreach (char c in Path.GetInvalidFileNameChars())
                                        {
                                            _dir = _dir.Replace(c.ToString(), "_");
                                        }
                                        destPath = Path.Combine(destPath, _dir);
                                        if (!Directory.Exists(destPath)) { Directory.CreateDirectory(destPath); }
                                    }
                                }

                            }
                        }
                        // PageCount stays 0 if reading fails below. In that case the page, range
                        // and even-page modes skip the file without counting it, and single-page
                        // mode counts it as failed.
                        int PageCount = 0;
                        try
                        {
                            // This first reader only probes for encryption. IsPasswordProtected
                            // wraps it in a PdfDocument and closes it, so both branches below
                            // build a fresh reader.
                            iText.Kernel.Pdf.PdfReader reader1 = new iText.Kernel.Pdf.PdfReader(item.Path);

                            iText.Kernel.Pdf.PdfDocument source = null;
                            // The item's password is used only when the file is encrypted and a
                            // password is stored. An encrypted file without one goes to the plain
                            // reader, which throws the same way the probe did and lands in the
                            // catch below.
                            if (IsPasswordProtected(reader1) && item.Password != null)
                            {
                                reader1 = new iText.Kernel.Pdf.PdfReader(item.Path, new iText.Kernel.Pdf.ReaderProperties().SetPassword(Encoding.UTF8.GetBytes(item.Password)));
                                source = new iText.Kernel.Pdf.PdfDocument(reader1);

                            }
                            else
                            {
                                reader1 = new iText.Kernel.Pdf.PdfReader(item.Path);
                                source = new iText.Kernel.Pdf.PdfDocument(reader1);
                            }
                            // This page count bounds every mode below.
                            PageCount = source.GetNumberOfPages();
                            reader1.Close();
                        }
                        catch (Exception ex1)
                        {
                            string message = string.Format("{0} exception caught", ex1);
                            // The error is logged and processing goes on with PageCount 0.
                            Log.WriteErrorLog(" " + message + " in split Func PDF reading");
                        }
                        // Declared once and reassigned by whichever mode runs.
                        iText.Kernel.Pdf.PdfReader reader = null;


                        // Extracts the single page whose number was typed into the page box: with
                        // 3 typed and a 10-page file, the output holds only page 3, under the
                        // source file's name in destPath. A number above the page count skips the
                        // file without counting it as done or failed.
                        if (byPage)
                        {
                            // destFile is the final output, and destFile1 is where iText writes.
                            // Trial runs write into the temp folder and let manipulatepdf stamp
                            // that copy into destFile; activated runs write destFile directly.
                            destFile = destPath + "/" + Path.GetFileName(item.Path);
                            String destFile1 = null;
                            if (variables.isActivated == false)
                            {
                                destFile1 = tempPath + "/" + Path.GetFileName(item.Path);
                            }
                            else
                            {
                                destFile1 = destFile;
                                Console.WriteLine(destFile1);
                            }
                            int amount = pageNumber;
                            if (amount <= PageCount)
                            {
                                try
                                {
                                    // Opened afresh, because the probe inside IsPasswordProtected
                                    // closes the reader it is given.
                                    reader = new iText.Kernel.Pdf.PdfReader(item.Path);
                                    iText.Kernel.Pdf.PdfDocument source = null;
                                    if (IsPasswordProtected(reader) && item.Password != null)
                                    {
                                        reader = new iText.Kernel.Pdf.PdfReader(item.Path, new iText.Kernel.Pdf.ReaderProperties().SetPassword(Encoding.UTF8.GetBytes(item.Password)));
                                        source = new iText.Kernel.Pdf.PdfDocument(reader);
                                    }
                                    else
                                    {
                                        reader = new iText.Kernel.Pdf.PdfReader(item.Path);
                                        source = new iText.Kernel.Pdf.PdfDocument(reader);
                                    }
                                    if (source != null)
                                    {
                                        // FileMode.Create replaces any file of the same name, so
                                        // two listed files with the same name that map to the same
                                        // output folder leave only the later one's output.
                                        iText.Kernel.Pdf.PdfWriter writer1 = new iText.Kernel.Pdf.PdfWriter(new FileStream(destFile1, FileMode.Create));
                                        // Disposing dest at the end of the using block finishes
                                        // the output file before the source and the writer are
                                        // closed.
                                        using (iText.Kernel.Pdf.PdfDocument dest = new iText.Kernel.Pdf.PdfDocument(writer1))
                                        {
                                            // CopyPagesTo takes 1-based, inclusive page numbers,
                                            // so amount to amount copies exactly one page.
                                            source.CopyPagesTo(amount, amount, dest);
                                        }
                                        source.Close();
                                        writer1.Close();
                                        reader.Close();

                                        // Stamps the temp copy into the final path; the unstamped
                                        // temp copy stays in the temp folder until the next run
                                        // empties it.
                                        if (variables.isActivated == false)
                                        {
                                            if (File.Exists(destFile1))
                                            {
                                                manipulatepdf(destFile, destFile1, item.Password);
                                            }
                                        }
                                        // Success is counted only after the output, and for trial
                                        // runs its stamped copy, has been written.
                                        itemCount++;
                                        ProgressUpdate();
                                        Log.WriteLog($"Status: Success");
                                    }
                                    else
                                    {
                                        failedCount = failedCount + 1;
                                        Log.WriteLog($"Status: Failed");
                                    }

                                }
                                catch (Exception ex3)
                                {
                                    // Logged as an error; the file counts neither as done nor as
                                    // failed.
                                    string message = string.Format("{0} exception caught", ex3);
                                    Log.WriteErrorLog(" " + message + " in SplitbyPage Func");
                                }
                            }
                        }
                        else if (byPageRange)
                        {
                            // Same naming as the single-page mode above: one output per file,
                            // named like its source.
                            destFile = destPath + "/" + Path.GetFileName(item.Path);
                            String destFile1 = null;
                            if (variables.isActivated == false)
                            {
                                destFile1 = tempPath + "/" + Path.GetFileName(item.Path);
                            }
                            else
                            {
                                destFile1 = destFile;
                            }
                            int fromValue = (int)fromPageValue;
                            int toValue = (int)toPageValue;
                            // The end page must be strictly greater than the start page and must
                            // lie within the file. On a 10-page file, 2 to 5 copies pages 2
                            // through 5, while 3 to 3 or 2 to 12 skips the file without counting
                            // it.
                            if (toValue > fromValue)
                            {
                                if (toValue <= PageCount)
                                {
                                    try
                                    {
                                        reader = new iText.Kernel.Pdf.PdfReader(item.Path);
                                        iText.Kernel.Pdf.PdfDocument source = null;
                                        if (IsPasswordProtected(reader) && item.Password != null)
                                        {
                                            reader = new iText.Kernel.Pdf.PdfReader(item.Path, new iText.Kernel.Pdf.ReaderProperties().SetPassword(Encoding.UTF8.GetBytes(item.Password)));
                                            source = new iText.Kernel.Pdf.PdfDocument(reader);
                                        }
                                        else
                                        {
                                            reader = new iText.Kernel.Pdf.PdfReader(item.Path);
                                            source = new iText.Kernel.Pdf.PdfDocument(reader);
                                        }
                                        if (source != null)
                                        {
                                            iText.Kernel.Pdf.PdfWriter writer1 = new iText.Kernel.Pdf.PdfWriter(new FileStream(destFile1, FileMode.Create));
                                            using (iText.Kernel.Pdf.PdfDocument dest = new iText.Kernel.Pdf.PdfDocument(writer1))
                                            {
                                                // Inclusive bounds: 2 to 5 yields four pages in the
                                                // output.
                                                source.CopyPagesTo(fromValue, toValue, dest);
                                            }
                                            source.Close();
                                            writer1.Close();

                                            if (variables.isActivated == false)
                                            {
                                                if (File.Exists(destFile1))
                                                {
                                                    manipulatepdf(destFile, destFile1, item.Password);
                                                }
                                            }
                                            itemCount++;
                                            ProgressUpdate();
                                            // Removes the unstamped temp copy. When activated,
                                            // destFile1 is the output itself, so it stays.
                                            if (variables.isActivated == false) { File.Delete(destFile1); }
                                            Log.WriteLog($"Status: Success");
                                        }
                                        else
                                        {
                                            failedCount = failedCount + 1;
                                            Log.WriteLog($"Status: Failed");
                                        }

                                    }
                                    catch (Exception ex4)
                                    {
                                        string message = string.Format("{0} exception caught", ex4);
                                        Log.WriteErrorLog(" " + message + " in SplitbyPage Func");
                                    }
                                }

                            }
                        }
                        else if (intoSinglePages)
                        {
                            // Each source gets its own folder, named after the file including its
                            // extension, directly under the target, as in
                            // "<target>/report.pdf/PageNo1.pdf". The folder-structure path built
                            // above is not used in this mode.
                            destPath = Path.Combine(variables.target, Path.GetFileName(item.Path));
                            if (!Directory.Exists(destPath)) { Directory.CreateDirectory(destPath); }
                            // A per-file temp folder keeps the PageNoN names of different files
                            // apart.
                            tempPath = originalTemp + "/" + Path.GetFileName(item.Path);
                            if (!Directory.Exists(tempPath)) { Directory.CreateDirectory(tempPath); }
                            // Starts false and is set once a page is written, so a file that
                            // yields no page counts as failed.
                            bool isSucessfull = false;
                            // The source is reopened for every page, and each page has its own
                            // try, so a failing page is logged and the loop moves on to the next
                            // one.
                            for (int i = 1; i <= PageCount; i++)
                            {
                                try
                                {
                                    // Pages are named by their 1-based number, so a 3-page file
                                    // gives PageNo1.pdf, PageNo2.pdf and PageNo3.pdf.
                                    destFile = destPath + "/PageNo" + i.ToString() + ".pdf";
                                    String destFile1 = null;
                                    if (variables.isActivated == false)
                                    {
                                        destFile1 = tempPath + "/PageNo" + i.ToString() + ".pdf";
                                    }
                                    else
                                    {
                                        destFile1 = destFile;
                                    }

                                    reader = new iText.Kernel.Pdf.PdfReader(item.Path);

                                    iText.Kernel.Pdf.PdfDocument source = null;
                                    if (IsPasswordProtected(reader) && item.Password != null)
                                    {
                                        reader = new iText.Kernel.Pdf.PdfReader(item.Path, new iText.Kernel.Pdf.ReaderProperties().SetPassword(Encoding.UTF8.GetBytes(item.Password)));
                                        source = new iText.Kernel.Pdf.PdfDocument(reader);
                                    }
                                    else
                                    {
                                        reader = new iText.Kernel.Pdf.PdfReader(item.Path);
                                        source = new iText.Kernel.Pdf.PdfDocument(reader);
                                    }

                                    if (source != null)
                                    {
                                        iText.Kernel.Pdf.PdfWriter writer1 = new iText.Kernel.Pdf.PdfWriter(new FileStream(destFile1, FileMode.Create));
                                        using (iText.Kernel.Pdf.PdfDocument dest = new iText.Kernel.Pdf.PdfDocument(writer1))
                                        {
                                            source.CopyPagesTo(i, i, dest);
                                        }
                                        source.Close();
                                        writer1.Close();

                                        if (variables.isActivated == false)
                                        {
                                            if (File.Exists(destFile1))
                                            {
                                                manipulatepdf(destFile, destFile1, item.Password);
                                            }
                                        }
                                        // One written page is enough for the whole file to count
                                        // as done.
                                        isSucessfull = true;

                                        // Same temp cleanup as in the range mode, done once per
                                        // page here.
                                        if (variables.isActivated == false) { File.Delete(destFile1); }
                                    }
                                }
                                catch (Exception ex5)
                                {
                                    string message = string.Format("{0} exception caught", ex5);
                                    Log.WriteErrorLog(" " + message + " in SplitbyPage Func");
                                }
                            }
                            // The file counts once, however many of its pages were written.
                            if (isSucessfull)
                            {
                                itemCount++;
                                ProgressUpdate();
                                Log.WriteLog($"Status: Success");
                            }
                            else
                            {
                                failedCount = failedCount + 1;
                                Log.WriteLog($"Status: Failed");
                            }
                        }
                        else if (byEvenPages)
                        {
                            // Writes one file holding the even-numbered pages, so a 7-page file
                            // gives pages 2, 4 and 6.
                            destFile = destPath + "/" + Path.GetFileName(item.Path);
                            String destFile1 = null;
                            if (variables.isActivated == false)
                            {
                                destFile1 = tempPath + "/" + Path.GetFileName(item.Path);
                            }
                            else
                            {
                                destFile1 = destFile;
                            }
                            // A file with one page, or with an unread page count of 0, has no even
                            // page and is skipped without counting.
                            if (PageCount > 1)
                            {
                                try
                                {
                                    reader = new iText.Kernel.Pdf.PdfReader(item.Path);
                                    iText.Kernel.Pdf.PdfDocument source = null;
                                    if (IsPasswordProtected(reader) && item.Password != null)
                                    {
                                        reader = new iText.Kernel.Pdf.PdfReader(item.Path, new iText.Kernel.Pdf.ReaderProperties().SetPassword(Encoding.UTF8.GetBytes(item.Password)));
                                        source = new iText.Kernel.Pdf.PdfDocument(reader);
                                    }
                                    else
                                    {
                                        reader = new iText.Kernel.Pdf.PdfReader(item.Path);
                                        source = new iText.Kernel.Pdf.PdfDocument(reader);
                                    }
                                    if (source != null)
                                    {
                                        iText.Kernel.Pdf.PdfWriter writer1 = new iText.Kernel.Pdf.PdfWriter(new FileStream(destFile1, FileMode.Create));

                                        using (iText.Kernel.Pdf.PdfDocument dest = new iText.Kernel.Pdf.PdfDocument(writer1))
                                        {
                                            // Starting at 2 and stepping by 2 copies each even
                                            // page in order into the same output document.
                                            for (int i = 2; i <= PageCount; i += 2)
                                            {
                                                source.CopyPagesTo(i, i, dest);
                                            }
                                        }
                                        source.Close();
                                        writer1.Close();

                                        if (variables.isActivated == false)
                                        {
                                            if (File.Exists(destFile1))
                                            {
                                                manipulatepdf(destFile, destFile1, item.Password);
                                            }
                                        }
                                        itemCount++;
                                        ProgressUpdate();
                                        Log.WriteLog($"Status: Success");
                                    }
                                    else
                                    {
                                        failedCount = failedCount + 1;
                                        Log.WriteLog($"Status: Failed");
                                    }
                                }
                                catch (Exception ex6)
                                {
                                    string message = string.Format("{0} exception caught", ex6);
                                    Log.WriteErrorLog(" " + message + " in SplitbyPage Func");
                                }
                            }
                        }
                        else if (byOddPages)
                        {
                            // Writes one file holding the odd-numbered pages, so a 7-page file
                            // gives pages 1, 3, 5 and 7. Unlike the even mode, this mode has no
                            // page-count test.
                            destFile = destPath + "/" + Path.GetFileName(item.Path);
                            String destFile1 = null;
                            if (variables.isActivated == false)
                            {
                                destFile1 = tempPath + "/" + Path.GetFileName(item.Path);
                            }
                            else
                            {
                                destFile1 = destFile;
                            }

                            try
                            {
                                reader = new iText.Kernel.Pdf.PdfReader(item.Path);
                                iText.Kernel.Pdf.PdfDocument source = null;
                                if (IsPasswordProtected(reader) && item.Password != null)
                                {
                                    reader = new iText.Kernel.Pdf.PdfReader(item.Path, new iText.Kernel.Pdf.ReaderProperties().SetPassword(Encoding.UTF8.GetBytes(item.Password)));
                                    source = new iText.Kernel.Pdf.PdfDocument(reader);
                                }
                                else
                                {
                                    reader = new iText.Kernel.Pdf.PdfReader(item.Path);
                                    source = new iText.Kernel.Pdf.PdfDocument(reader);
                                }
                                if (source != null)
                                {
                                    iText.Kernel.Pdf.PdfWriter writer1 = new iText.Kernel.Pdf.PdfWriter(new FileStream(destFile1, FileMode.Create));
                                    using (iText.Kernel.Pdf.PdfDocument dest = new iText.Kernel.Pdf.PdfDocument(writer1))
                                    {
                                        // Starting at 1 and stepping by 2 copies each odd page in
                                        // order.
                                        for (int i = 1; i <= PageCount; i += 2)
                                        {
                                            source.CopyPagesTo(i, i, dest);
                                        }
                                    }
                                    source.Close();
                                    writer1.Close();

                                    if (variables.isActivated == false)
                                    {
                                        if (File.Exists(destFile1))
                                        {
                                            manipulatepdf(destFile, destFile1, item.Password);
                                        }
                                    }

                                    itemCount++;
                                    ProgressUpdate();
                                    if (variables.isActivated == false) { File.Delete(destFile1); }
                                    Log.WriteLog($"Status: Success");
                                }
                                else
                                {
                                    failedCount = failedCount + 1;
                                    Log.WriteLog($"Status: Failed");
                                }
                            }
                            catch (Exception ex7)
                            {
                                string message = string.Format("{0} exception caught", ex7);
                                Log.WriteErrorLog(" " + message + " in SplitbyPage Func");
                            }

                        }
                        else if (bySize)
                        {
                            // Parts go into a folder named after the source file under the target,
                            // as "<target>/report.pdf/Part_1.pdf", "Part_2.pdf" and on.
                            destPath = Path.Combine(variables.target, Path.GetFileName(item.Path));
                            if (!Directory.Exists(destPath)) { Directory.CreateDirectory(destPath); }

                            string destFile1 = null;
                            // Trial runs stamp the whole source into the temp folder first and
                            // then split the stamped copy; activated runs split the source itself.
                            if (variables.isActivated == false)
                            {
                                destFile1 = tempPath + "/" + Path.GetFileName(item.Path);
                                manipulatepdf(destFile1, item.Path, item.Password);
                            }
                            else
                            {
                                destFile1 = item.Path;
                            }

                            // Numbers the current part; it grows by one each time a part reaches
                            // the size limit.
                            int chunk = 1;
                            Boolean isexists = File.Exists(destFile1);

                            iTextSharp.text.pdf.PdfReader reader1 = null;

                            // This overload probes with iTextSharp, whose reader reports
                            // encryption through BadPasswordException.
                            if (IsPasswordProtected(destFile1) && item.Password != null)
                            {
                                reader1 = new iTextSharp.text.pdf.PdfReader(destFile1, Encoding.UTF8.GetBytes(item.Password));
                            }
                            else
                            {
                                reader1 = new iTextSharp.text.pdf.PdfReader(destFile1);
                            }

                            if (reader1 != null)
                            {
                                // The first part is created before any page is read, so the size
                                // check below always finds a file to measure.
                                destFile = destPath + "/Part_" + chunk.ToString() + ".pdf";
                                iTextSharp.text.Document document = null;
                                iTextSharp.text.pdf.PdfCopy writer1 = null;

                                document = new iTextSharp.text.Document();

                                FileStream fs1 = new FileStream(destFile, FileMode.Create);


                                writer1 = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                document.Open();
                                // iTextSharp pages are 1-based, so the loop runs from 1 to
                                // NumberOfPages.
                                for (int i = 1; i <= reader1.NumberOfPages; ++i)
                                {
                                    if (File.Exists(destFile))
                                    {
                                        // splitSize is taken as megabytes: Length / 1024 gives KB
                                        // and is compared with splitSize * 1024, so 2 means 2,048
                                        // KB. Length counts only the bytes already written to
                                        // disk, so a part can end above the limit. Convert.ToInt16
                                        // throws for values above 32,767, and the per-file catch
                                        // then counts the file as failed.
                                        if (new FileInfo(destFile).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                        {
                                            // Closing the full part, opening the next one and
                                            // placing the current page first in it means no page
                                            // is lost at a part boundary.
                                            document.Close();
                                            writer1.Close();
                                            chunk++;
                                            destFile = destPath + "/Part_" + chunk.ToString() + ".pdf";

                                            document = new iTextSharp.text.Document();

                                            fs1 = new FileStream(destFile, FileMode.Create);


                                            writer1 = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                            document.Open();
                                            iTextSharp.text.pdf.PdfImportedPage page = writer1.GetImportedPage(reader1, i);
                                            writer1.AddPage(page);
                                        }
                                        else
                                        {
                                            iTextSharp.text.pdf.PdfImportedPage page = writer1.GetImportedPage(reader1, i);
                                            writer1.AddPage(page);
                                        }
                                    }
                                }
                                // Closing the last document finishes the final part; the reader is
                                // released after it.
                                document.Close();
                                writer1.Close();
                                reader1.Close();

                                // This mode writes no success line to the log for the file.
                                itemCount++;
                                ProgressUpdate();
                            }
                            else
                            {
                                failedCount = failedCount + 1;
                                Log.WriteLog($"Status: Failed");
                            }


                        }

                        // A second stop check, so a stop requested during a file ends the run as
                        // soon as that file is done.
                        if (variables.stopthread)
                        {
                            return;
                        }

                    }
                    catch (Exception ex8)
                    {
                        // Any error not caught inside a mode counts the file as failed, and the
                        // loop moves on to the next file.
                        string message = string.Format("{0} exception caught", ex8);
                        Log.WriteErrorLog(" " + message + " in split Func");
                        failedCount = failedCount + 1;
                        Log.WriteLog($"Status: Failed");
                    }

                }
            }
        }

        /// <summary>
        /// Restores the split screen after a run: it shows the split and back buttons again,
        /// re-enables the options, reports the result, resets the counters and opens the log and
        /// the output folder.
        /// </summary>
        void splitBgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressTab.Select(processTab);
            splitBtn.Hidden = false;
            backButton.Enabled = true;
            backButton.Hidden = false;
            stopButton.Hidden = true;
            stopButton.Enabled = true;

            // Only the inputs of the mode that ran are enabled again, matching what
            // splitButtonClick disabled.
            if (splitbyPage.State == NSCellStateValue.On)
            {
                splitbyPageTextBox.Enabled = true;
            }
            if (splitbyPageRange.State == NSCellStateValue.On)
            {
                fromPage.Enabled = true;
                toPage.Enabled = true;
                fromStepper.Enabled = true;
                toStepper.Enabled = true;
            }
            if (splitbySize.State == NSCellStateValue.On)
            {
                splitsizeTextBox.Enabled = true;
            }
            splitbyEvenPages.Enabled = true;
            splitbyOddPages.Enabled = true;
            splitbyPage.Enabled = true;
            splitintoSinglePages.Enabled = true;
            splitbyPage.Enabled = true;
            splitbySize.Enabled = true;
            splitbyPageRange.Enabled = true;

            var completeAlert = new NSAlert();
            completeAlert.AlertStyle = NSAlertStyle.Informational;

            // An aborted run is logged and the flag cleared for the next run. The handler returns
            // before the counters are reset and before anything is opened.
            if (variables.stopthread)
            {
                completeAlert.MessageText = "You have aborted the splitting process.";
                completeAlert.RunModal();
                Log.WriteLog($"Destination Path : " + variables.target);
                Log.WriteLog($"Status : Conversion Aborted");
                variables.stopthread = false;
                return;
            }
            else
            {
                completeAlert.MessageText = "Process Completed Successfully" + Environment.NewLine + "Your Output files are successfully saved in " + variables.target;
                completeAlert.RunModal();
            }
            // Trial runs get a second alert describing the trial limits.
            if (!variables.isActivated)
            {
                var nAlert = new NSAlert();

                // Setup alert messages
                nAlert.AlertStyle = NSAlertStyle.Informational;
                nAlert.MessageText = $"Trial edition will split upto 5 PDF files per folder & adds \"{"BELVOTO"}\" as watermark in PDF pages. Purchase licensed edition for full conversion.";

                // Show and respone to the alert
                nAlert.RunModal();
            }
            Log.WriteLog($"Destination Path : " + variables.target);
            Log.WriteLog($"Status : Splitting done Successfully");
            // Logs successes against the list size, such as "5/8" for a trial run over eight
            // files.
            Log.WriteLog($"Success Count: " + itemCount.ToString() + "/" + totalItems.ToString());

            // Reset so the next run starts from zero.
            failedCount = 0;
            itemCount = 0;
            totalItems = 0;
            variables.stopthread = false;

            // UseShellExecute hands both paths to the system, which opens the log file and the
            // output folder in their default apps.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(variables.logFile) { UseShellExecute = true });
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(variables.target) { UseShellExecute = true });
        }

        /// <summary>
        /// Queues a UI refresh without waiting, so the block reads itemCount, totalItems,
        /// currentPDF and fileSize when it runs on the main thread, not when it was queued. Before
        /// the first finished file it shows the initializing panel, and afterwards the labels and
        /// bar. Trial runs cap the bar at 5: with 8 files and 3 done, the label reads "3/8" and the
        /// bar stands at 3 of 5.
        /// </summary>
        void ProgressUpdate()
        {
            BeginInvokeOnMainThread(() =>
            {
                if (itemCount < 1)
                {
                    initializingPnl.Hidden = false;
                    stopButton.Enabled = false;
                    progressPanel.Hidden = true;
                }
                else
                {
                    initializingPnl.Hidden = true;
                    progressPanel.Hidden = false;
                    stopButton.Enabled = true;

                    filesizeLbl.StringValue = fileSize;
                    itemCountLbl.StringValue = itemCount.ToString() + "/" + totalItems.ToString();
                    currentfileLbl.StringValue = currentPDF;

                    if (variables.isActivated == false)
                    {
                        if (totalItems > 5)
                        {
                            mainProgressBar.MaxValue = 5;
                        }
                        else
                        {
                            mainProgressBar.MaxValue = totalItems;
                        }
                    }
                    else
                    {
                        mainProgressBar.MaxValue = totalItems;
                    }
                    mainProgressBar.DoubleValue = itemCount;
                }
            });
        }


        /// <summary>
        /// Timer tick that mirrors merge progress, since the merge loops never call ProgressUpdate.
        /// Elapsed may fire off the main thread, so the work is queued onto it. Every tick also
        /// forces the merge screen into its running state. While itemCount is 0 it shows the
        /// initializing panel and stops there; after that the bar cap and the label work as in
        /// ProgressUpdate.
        /// </summary>
        void mergeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            BeginInvokeOnMainThread(() =>
            {
                mergedProgressTab.Select(mergeProcessTab);
                backButton.Enabled = false;
                mergeBtn.Hidden = true;
                stopButton.Hidden = false;
                if (itemCount == 0)
                {
                    mergeInitializingPanel.Hidden = false;
                    stopButton.Enabled = false;
                    stopButton.Hidden = false;
                    mergeBtn.Hidden = true;
                    mergeProgressPanel.Hidden = true;
                    return;
                }
                if (itemCount >= 1)
                {
                    mergeInitializingPanel.Hidden = true;
                    mergeProgressPanel.Hidden = false;
                    stopButton.Enabled = true;

                    mergefileSize.StringValue = fileSize;
                    mergeItemCount.StringValue = itemCount.ToString() + "/" + totalItems.ToString();
                    mergeCurrentFileLbl.StringValue = currentPDF;

                    if (variables.isActivated == false)
                    {
                        if (totalItems > 5)
                        {
                            mergeMainProgressBar.MaxValue = 5;
                        }
                        else
                        {
                            mergeMainProgressBar.MaxValue = totalItems;
                        }
                    }
                    else
                    {
                        mergeMainProgressBar.MaxValue = totalItems;
                    }
                    mergeMainProgressBar.DoubleValue = itemCount;
                }
            });
        }

        void MergeProgressUpdate()
        {
            BeginInvokeOnMainThread(() =>
            {
            });
        }



        /// <summary>
        /// Stamps a fixed watermark word three times on every page of file and writes the result to
        /// dest, in 80-point bold black Helvetica, centered horizontally: 100 points above the
        /// bottom, at mid-height, and 100 points below the top. A US Letter page of 612 by 792
        /// points gets the word at x 306 and y 100, 396 and 692. A null or empty password opens
        /// file without one. dest and file must be different paths, since file is read while dest
        /// is written.
        /// </summary>
        void manipulatepdf(string dest, string file, string password)
        {
            // Passing both a reader and a writer opens the document in stamping mode: the existing
            // pages are kept and written to dest together with the added text.
            iText.Kernel.Pdf.PdfDocument pdfDoc = new iText.Kernel.Pdf.PdfDocument(string.IsNullOrEmpty(password) ? new iText.Kernel.Pdf.PdfReader(file) : new iText.Kernel.Pdf.PdfReader(file, new iText.Kernel.Pdf.ReaderProperties().SetPassword(Encoding.UTF8.GetBytes(password))), new iText.Kernel.Pdf.PdfWriter(dest));

            // The layout Document provides ShowTextAligned, which places a paragraph at a point on
            // a given page.
            iText.Layout.Document doc = new iText.Layout.Document(pdfDoc);

            iText.Kernel.Geom.Rectangle pageSize;
            PdfCanvas canvas;
            int pageCount = pdfDoc.GetNumberOfPages();
            for (int i = 1; i <= pageCount; i++)
            {
                iText.Kernel.Pdf.PdfPage page = pdfDoc.GetPage(i);
                pageSize = page.GetPageSize();

                canvas = new PdfCanvas(page);
                // A new Text and font are made for each page, and the same Text is wrapped in the
                // three paragraphs below.
                Text text = new Text("BELVOTO").SetFontColor(iText.Kernel.Colors.ColorConstants.BLACK).SetFont(iText.Kernel.Font.PdfFontFactory.CreateFont("Helvetica")).SetFontSize(80);
                iText.Layout.Style myBoldStyle = new iText.Layout.Style();
                myBoldStyle.SetBold();
                text.AddStyle(myBoldStyle);
                Paragraph paragraph = new Paragraph(text);
                // SaveState and RestoreState bracket each of the three placements on the page
                // canvas.
                canvas.SaveState();

                // x is the page's horizontal center, and the last argument 0 means no rotation.
                doc.ShowTextAligned(paragraph, pageSize.GetWidth() / 2, 100, pdfDoc.GetPageNumber(page), TextAlignment.CENTER, VerticalAlignment.BOTTOM, 0);
                canvas.RestoreState();

                Paragraph paragraph2 = new Paragraph(text);
                canvas.SaveState();
                doc.ShowTextAligned(paragraph2, pageSize.GetWidth() / 2, pageSize.GetHeight() / 2, pdfDoc.GetPageNumber(page), TextAlignment.CENTER, VerticalAlignment.MIDDLE, 0);
                canvas.RestoreState();

                Paragraph paragraph3 = new Paragraph(text);
                canvas.SaveState();
                doc.ShowTextAligned(paragraph3, pageSize.GetWidth() / 2, pageSize.GetTop() - 100, pdfDoc.GetPageNumber(page), TextAlignment.CENTER, VerticalAlignment.MIDDLE, 0);
                canvas.RestoreState();
            }
            // Closing the document writes dest and releases both files; until then dest is
            // incomplete.
            pdfDoc.Close();
        }

        /// <summary>
        /// Runs every merge variant on the worker's thread, with the controls read first on the main
        /// thread: new file or existing file, with or without page ranges, and with or without
        /// splitting by size. A return on Stop leaves the current output document open, but a
        /// size split closes its current part when Stop comes after a file.
        /// </summary>
        void mergeBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The options are copied into locals on the main thread, so the loops below can read
            // them from the worker thread.
            bool newPdf = false, intoExisting = false, byPageRange = false, splitMerged = false;
            string pageRanges = null, splitSize = null;
            // This block also puts the merge screen into its running state; InvokeOnMainThread
            // waits for it to finish before the merge starts.
            InvokeOnMainThread(() =>
        {

            mergedProgressTab.Select(mergeProcessTab);
            backButton.Enabled = false;
            mergeBtn.Hidden = true;
            stopButton.Hidden = false;
            newPdf = NewPdfChkBox.State == NSCellStateValue.On;
            intoExisting = mergeintoExistingChkBox.State == NSCellStateValue.On;
            byPageRange = mergePDFPageRange.State == NSCellStateValue.On;
            splitMerged = splitMergedPDF.State == NSCellStateValue.On;
            // The range text holds one comma-separated entry per listed file, matched by list
            // position, and each entry holds space-separated "from-to" pairs. "1-3 5-5,2-4" takes
            // pages 1 to 3 and page 5 from the first file and pages 2 to 4 from the second; files
            // past the last entry are merged whole.
            pageRanges = mergePdfPageRangeTextbox.StringValue;
            // The size text is converted with Convert.ToInt16 in each size check, so text that is
            // not a whole number throws at the first check and is handled by the catch around that
            // code.
            splitSize = splitmergedTextBox.StringValue;
        });
        {

            // Each merge run opens a log block with a separator, the start time, the mode and the
            // number of listed files.
            Log.WriteLog($"--------------------------------------------------------------------------------------");

            Log.WriteLog($"Start Date & Time : " + DateTime.Now.ToString());

            Log.WriteLog($"--------------------------------------------------------------------------------------");

            Log.WriteLog($"Saving Type : PDF Merge");

            Log.WriteLog($"Total Files Selected : " + DataSource.SelectedFiles.Count.ToString());


            // Path.GetTempPath already ends in a separator, so the "/" added here doubles it,
            // which macOS path lookup treats as one; the result is the same folder the split
            // worker uses.
            string tempMergedPDFfolder = Path.GetTempPath();
            tempMergedPDFfolder += "/CubPDFSplitMerge";
            try
            {

                // Emptied at the start of every run, so stamped or range copies from an earlier
                // run are never merged in.
                if (!Directory.Exists(tempMergedPDFfolder))
                {
                    Directory.CreateDirectory(tempMergedPDFfolder);
                }
                else
                {
                    Directory.Delete(tempMergedPDFfolder, true);
                    Directory.CreateDirectory(tempMergedPDFfolder);
                }
            }
            catch (Exception ex)
            {
                string message = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + message + " in ReadFolderStructure Func");

            }

            string destPath = null;
            // For a new PDF, variables.target is a fresh timestamped folder named in
            // mergeBtnClick; otherwise it is the existing PDF, and the outputs are written beside
            // it.
            if (newPdf)
            {

                // Created here, because mergeBtnClick only names the folder.
                if (!Directory.Exists(variables.target)) { Directory.CreateDirectory(variables.target); }
                destPath = variables.target;

                if (byPageRange)
                {
                    // Page ranges with splitting by size: the selected pages of each file go into
                    // MergedPDF_Part_N.pdf files in the target folder, and a new part starts
                    // whenever the current one reaches the size limit.
                    if (splitMerged)
                    {
                        try
                        {
                            int chunk = 1;
                            iTextSharp.text.pdf.PdfReader reader = null;
                            // destPath11 is the part being filled; destFile1 names the temp file
                            // holding one range of the current file.
                            string destPath11 = variables.target + "/MergedPDF_Part_" + chunk.ToString() + ".pdf";
                            var destFile1 = tempMergedPDFfolder + "/MergedPDF_Part_" + chunk.ToString() + ".pdf";
                            iTextSharp.text.Document document = null;
                            iTextSharp.text.pdf.PdfCopy writer = null;

                            document = new iTextSharp.text.Document();

                            // The first part is opened before any file, so the size check always
                            // has a file to measure.
                            FileStream fs1 = new FileStream(destPath11, FileMode.Create);


                            writer = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                            document.Open();

                            // An index loop is used because the index also picks the file's entry
                            // in the range text.
                            for (int i_ = 0; i_ < DataSource.SelectedFiles.Count; i_++)
                            {
                                // Stop is checked before each file.
                                if (variables.stopthread) { return; }
                                PDFInfo item = DataSource.SelectedFiles[i_];

                                string[] fromto_ = null;

                                Log.WriteLog($"Path : " + item.Path);


                                // Trial runs take only the first five listed files; break rather
                                // than return lets the final part be closed after the loop.
                                if (variables.isActivated == false && i_ >= 5) { break; }

                                // mergeBtnClick refuses an empty range text when this option is
                                // on, so fromto_ is set here.
                                if (!string.IsNullOrEmpty(pageRanges))
                                {
                                    fromto_ = pageRanges.Split(',');
                                }


                                // Default temp name for the file; each range below replaces it
                                // with its own numbered name.
                                destFile1 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);

                                // A separate reader gets the page count, which bounds the ranges
                                // below, and is closed straight away.
                                iTextSharp.text.pdf.PdfReader readerold = null;
                                if (IsPasswordProtected(item.Path) && item.Password != null)
                                {

                                    readerold = new iTextSharp.text.pdf.PdfReader(item.Path, Encoding.UTF8.GetBytes(item.Password));
                                }
                                else
                                {
                                    readerold = new iTextSharp.text.pdf.PdfReader(item.Path);
                                }
                                int pageCount = readerold.NumberOfPages;
                                readerold.Close();

                                // These fields feed mergeTimer_Elapsed; the loop itself refreshes
                                // no UI.
                                totalItems = DataSource.SelectedFiles.Count;
                                currentPDF = item.Path;
                                fileSize = item.Size + " KB";

                                iTextSharp.text.pdf.PdfReader reader2_ = null;
                                iTextSharp.text.Document document1 = null;
                                iTextSharp.text.pdf.PdfCopy writer1 = null;

                                iTextSharp.text.pdf.PdfImportedPage page;


                                try
                                {
                                    // Files whose position has an entry use their ranges, and
                                    // later files take the whole-file path further down. With
                                    // "1-2,3-4" and three files, the third file is merged whole.
                                    if (i_ < fromto_.Length && fromto_.Length != 0)
                                    {
                                        string[] pageNoCombinations = null;
                                        if (fromto_[i_] != null)
                                        {
                                            try
                                            {
                                                // Splitting on single spaces turns double spaces
                                                // into empty tokens, which the test below skips.
                                                pageNoCombinations = fromto_[i_].Split(' ');
                                            }
                                            catch (Exception)
                                            {
                                                pageNoCombinations = null;
                                            }
                                        }
                                        if (pageNoCombinations != null)
                                        {
                                            int cnt = 0;
                                            // Each pair is written to its own temp file, and the
                                            // files are appended in the order they are written.
                                            foreach (string pageNoCom in pageNoCombinations)
                                            {
                                                if (!string.IsNullOrEmpty(pageNoCom))
                                                {
                                                    cnt++;

                                                    // Temp names number the non-empty pairs of a file,
                                                    // so the second pair of "report.pdf" goes to
                                                    // "report_Part2.pdf".
                                                    destFile1 = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + ".pdf";

                                                    // A pair without a dash throws
                                                    // IndexOutOfRangeException and a non-number throws
                                                    // FormatException. Either one ends this file's
                                                    // ranges in the per-file catch, but the file is
                                                    // still counted and logged as a success.
                                                    int from_ = int.Parse(pageNoCom.Split('-')[0]);
                                                    int to_ = int.Parse(pageNoCom.Split('-')[1]);

                                                    // A range is taken only when its end lies within the
                                                    // file and above its start; an equal start and end
                                                    // goes to the single-page case below, and a reversed
                                                    // or too-long range adds nothing. On a 10-page file
                                                    // "2-4" adds pages 2, 3 and 4, "7-7" adds page 7,
                                                    // and "5-3" or "9-12" adds none.
                                                    if (to_ <= pageCount && to_ > from_)
                                                    {


                                                        // Encrypted sources are opened with the stored
                                                        // password when there is one.
                                                        if (IsPasswordProtected(item.Path) && item.Password != null)
                                                        {

                                                            reader2_ = new iTextSharp.text.pdf.PdfReader(item.Path, Encoding.UTF8.GetBytes(item.Password));
                                                        }
                                                        else
                                                        {
                                                            reader2_ = new iTextSharp.text.pdf.PdfReader(item.Path);
                                                        }

                                                        // The temp document takes its page size, rotation
                                                        // included, from the first page of the range.
                                                        document1 = new iTextSharp.text.Document(reader2_.GetPageSizeWithRotation(from_));
                                                        writer1 = new iTextSharp.text.pdf.PdfCopy(document1, new FileStream(destFile1, FileMode.Create));
                                                        document1.Open();
                                                        // Copies the inclusive range page by page into the
                                                        // temp file.
                                                        for (int i = from_; i <= to_; i++)
                                                        {
                                                            page = writer1.GetImportedPage(reader2_, i);
                                                            writer1.AddPage(page);
                                                        }
                                                        // Closing document1 finishes the temp file, so it
                                                        // can be stamped or read again below.
                                                        document1.Close();
                                                        reader2_.Close();

                                                        // Trial runs stamp the range into a "Stamped" file,
                                                        // delete the unstamped one and copy the stamped file
                                                        // back under the same name, so destFile1 then holds
                                                        // the watermarked pages. File.Copy does not
                                                        // overwrite, and the delete is what frees the name.
                                                        if (variables.isActivated == false)
                                                        {
                                                            String destFile2 = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + ".pdf";
                                                            String destFile2_Stamped = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + "Stamped.pdf";
                                                            manipulatepdf(destFile2_Stamped, destFile2, null);
                                                            File.Delete(destFile2);
                                                            File.Copy(destFile2_Stamped, destFile1);
                                                        }
                                                        // The range file, stamped or not, is reopened as the
                                                        // source of pages for the merged part.
                                                        if (IsPasswordProtected(destFile1) && item.Password != null)
                                                        {
                                                            reader = new iTextSharp.text.pdf.PdfReader(destFile1, Encoding.UTF8.GetBytes(item.Password));
                                                        }
                                                        else
                                                        {
                                                            reader = new iTextSharp.text.pdf.PdfReader(destFile1);
                                                        }
                                                        // Before each page, the current part's size on disk
                                                        // is checked. At the limit the part is closed, the
                                                        // next number is opened and this page goes first
                                                        // into it; a limit of 1 means 1,024 KB.
                                                        for (int j = 1; j <= reader.NumberOfPages; ++j)
                                                        {
                                                            if (new FileInfo(destPath11).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                                            {
                                                                document.Close();
                                                                writer.Close();
                                                                chunk++;
                                                                destPath11 = variables.target + "/MergedPDF_Part_" + chunk.ToString() + ".pdf";

                                                                document = new iTextSharp.text.Document();

                                                                fs1 = new FileStream(destPath11, FileMode.Create);


                                                                writer = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                                                document.Open();
                                                                iTextSharp.text.pdf.PdfImportedPage page1 = writer.GetImportedPage(reader, j);
                                                                writer.AddPage(page1);
                                                            }
                                                            else
                                                            {
                                                                iTextSharp.text.pdf.PdfImportedPage page1 = writer.GetImportedPage(reader, j);
                                                                writer.AddPage(page1);
                                                            }
                                                        }
                                                    }


                                                    // A single-page range such as "7-7" sends that one
                                                    // page through the same temp, stamp and append
                                                    // steps.
                                                    if (to_ <= pageCount && to_ == from_)
                                                    {


                                                        if (IsPasswordProtected(item.Path) && item.Password != null)
                                                        {

                                                            reader2_ = new iTextSharp.text.pdf.PdfReader(item.Path, Encoding.UTF8.GetBytes(item.Password));
                                                        }
                                                        else
                                                        {
                                                            reader2_ = new iTextSharp.text.pdf.PdfReader(item.Path);
                                                        }

                                                        // For a single page, start and end are equal, so the
                                                        // page size and the page copied come from the same
                                                        // page.
                                                        document1 = new iTextSharp.text.Document(reader2_.GetPageSizeWithRotation(to_));
                                                        writer1 = new iTextSharp.text.pdf.PdfCopy(document1, new FileStream(destFile1, FileMode.Create));
                                                        document1.Open();
                                                        page = writer1.GetImportedPage(reader2_, from_);
                                                        writer1.AddPage(page);
                                                        document1.Close();
                                                        reader2_.Close();

                                                        if (variables.isActivated == false)
                                                        {
                                                            String destFile2 = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + ".pdf";
                                                            String destFile2_Stamped = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + "Stamped.pdf";
                                                            manipulatepdf(destFile2_Stamped, destFile2, null);
                                                            File.Delete(destFile2);
                                                            File.Copy(destFile2_Stamped, destFile1);
                                                        }
                                                        if (IsPasswordProtected(destFile1) && item.Password != null)
                                                        {
                                                            reader = new iTextSharp.text.pdf.PdfReader(destFile1, Encoding.UTF8.GetBytes(item.Password));
                                                        }
                                                        else
                                                        {
                                                            reader = new iTextSharp.text.pdf.PdfReader(destFile1);
                                                        }
                                                        for (int k = 1; k <= reader.NumberOfPages; ++k)
                                                        {
                                                            if (new FileInfo(destPath11).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                                            {
                                                                document.Close();
                                                                writer.Close();
                                                                chunk++;
                                                                destPath11 = variables.target + "/MergedPDF_Part_" + chunk.ToString() + ".pdf";

                                                                document = new iTextSharp.text.Document();

                                                                fs1 = new FileStream(destPath11, FileMode.Create);


                                                                writer = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                                                document.Open();
                                                                iTextSharp.text.pdf.PdfImportedPage page1 = writer.GetImportedPage(reader, k);
                                                                writer.AddPage(page1);
                                                            }
                                                            else
                                                            {
                                                                iTextSharp.text.pdf.PdfImportedPage page1 = writer.GetImportedPage(reader, k);
                                                                writer.AddPage(page1);
                                                            }
                                                        }
                                                    }


                                                }
                                                else if (string.IsNullOrEmpty(pageNoCombinations[0]) && pageNoCombinations.Length == 1)
                                                {

                                                    // Reached when the file's entry is empty, as for the
                                                    // second file of "1-2,,3-4"; the whole file is then
                                                    // merged.
                                                    string destFile2 = null;
                                                    // Trial runs stamp the whole source into a temp file
                                                    // of the same name and merge that copy; activated
                                                    // runs merge the source itself.
                                                    if (variables.isActivated == false)
                                                    {
                                                        var filename = item.Path;
                                                        destFile2 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                                        manipulatepdf(destFile2, item.Path, null);
                                                        destFile2 = destFile2;
                                                    }
                                                    else
                                                    {
                                                        destFile2 = item.Path;
                                                    }
                                                    // Encryption is probed on the file that is actually
                                                    // read, which is the stamped copy in trial runs.
                                                    if (IsPasswordProtected(destFile2) && item.Password != null)
                                                    {
                                                        reader = new iTextSharp.text.pdf.PdfReader(destFile2, Encoding.UTF8.GetBytes(item.Password));
                                                    }
                                                    else
                                                    {
                                                        reader = new iTextSharp.text.pdf.PdfReader(destFile2);
                                                    }
                                                    for (int l = 1; l <= reader.NumberOfPages; ++l)
                                                    {
                                                        // Same size rule as above, applied page by page to
                                                        // the whole file.
                                                        if (new FileInfo(destPath11).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                                        {
                                                            document.Close();
                                                            writer.Close();
                                                            chunk++;
                                                            destPath11 = variables.target + "/MergedPDF_Part_" + chunk.ToString() + ".pdf";

                                                            document = new iTextSharp.text.Document();

                                                            fs1 = new FileStream(destPath11, FileMode.Create);


                                                            writer = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                                            document.Open();
                                                            iTextSharp.text.pdf.PdfImportedPage page1 = writer.GetImportedPage(reader, l);
                                                            writer.AddPage(page1);
                                                        }
                                                        else
                                                        {
                                                            iTextSharp.text.pdf.PdfImportedPage page1 = writer.GetImportedPage(reader, l);
                                                            writer.AddPage(page1);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Whole-file path, used when no token list was
                                            // produced for the entry.
                                            string destFile2 = null;
                                            if (variables.isActivated == false)
                                            {
                                                var filename = item.Path;
                                                destFile2 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                                manipulatepdf(destFile2, item.Path, null);
                                                destFile2 = destFile2;
                                            }
                                            else
                                            {
                                                destFile2 = item.Path;
                                            }
                                            if (IsPasswordProtected(destFile2) && item.Password != null)
                                            {
                                                reader = new iTextSharp.text.pdf.PdfReader(destFile2, Encoding.UTF8.GetBytes(item.Password));
                                            }
                                            else
                                            {
                                                reader = new iTextSharp.text.pdf.PdfReader(destFile2);
                                            }
                                            for (int j = 1; j <= reader.NumberOfPages; ++j)
                                            {
                                                if (new FileInfo(destPath11).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                                {
                                                    document.Close();
                                                    writer.Close();
                                                    chunk++;
                                                    destPath11 = variables.target + "/MergedPDF_Part_" + chunk.ToString() + ".pdf";

                                                    document = new iTextSharp.text.Document();

                                                    fs1 = new FileStream(destPath11, FileMode.Create);


                                                    writer = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                                    document.Open();
                                                    iTextSharp.text.pdf.PdfImportedPage page1 = writer.GetImportedPage(reader, j);
                                                    writer.AddPage(page1);
                                                }
                                                else
                                                {
                                                    iTextSharp.text.pdf.PdfImportedPage page1 = writer.GetImportedPage(reader, j);
                                                    writer.AddPage(page1);
                                                }
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Whole-file path for files with no entry in the range
                                        // text, with the same stamping and size rule.
                                        string destFile2 = null;
                                        if (variables.isActivated == false)
                                        {
                                            var filename = item.Path;
                                            destFile2 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                            manipulatepdf(destFile2, item.Path, null);
                                            destFile2 = destFile2;
                                        }
                                        else
                                        {
                                            destFile2 = item.Path;
                                        }
                                        if (IsPasswordProtected(destFile2) && item.Password != null)
                                        {
                                            reader = new iTextSharp.text.pdf.PdfReader(destFile2, Encoding.UTF8.GetBytes(item.Password));
                                        }
                                        else
                                        {
                                            reader = new iTextSharp.text.pdf.PdfReader(destFile2);
                                        }
                                        for (int j = 1; j <= reader.NumberOfPages; ++j)
                                        {
                                            if (new FileInfo(destPath11).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                            {
                                                document.Close();
                                                writer.Close();
                                                chunk++;
                                                destPath11 = variables.target + "/MergedPDF_Part_" + chunk.ToString() + ".pdf";

                                                document = new iTextSharp.text.Document();

                                                fs1 = new FileStream(destPath11, FileMode.Create);


                                                writer = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                                document.Open();
                                                iTextSharp.text.pdf.PdfImportedPage page1 = writer.GetImportedPage(reader, j);
                                                writer.AddPage(page1);
                                            }
                                            else
                                            {
                                                iTextSharp.text.pdf.PdfImportedPage page1 = writer.GetImportedPage(reader, j);
                                                writer.AddPage(page1);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An error in one file is logged here, and the loop goes on to
                                    // count that file.
                                    string message = string.Format("{0} exception caught", ex);
                                    Log.WriteErrorLog(" " + message + " in 1713 Line PageRangeMergePDFProcessSplitbySize");
                                }

                                // The file is counted, and logged as a success, even when the
                                // catch above ran.
                                itemCount++;

                                Log.WriteLog($"Status : Success");

                                // Checked again after each file, so a stop takes effect between
                                // files; the open part is closed before returning.
                                if (variables.stopthread)
                                {
                                    document.Close();
                                    return;
                                }
                            }
                            // Closing the document finishes the last part; reader is the last
                            // source opened.
                            document.Close();
                            reader.Close();
                        }
                        catch (Exception ex_)
                        {
                            string message = string.Format("{0} exception caught", ex_);
                            Log.WriteErrorLog(" " + message + " in 1713 Line PageRangeMergePDFProcessSplitbySize");
                        }

                    }
                    else
                    {
                        // Page ranges without size splitting: all selected pages go into a single
                        // MergedPDF.pdf in the target folder.
                        try
                        {
                            destPath = variables.target + @"/MergedPDF.pdf";
                            var destFile1 = tempMergedPDFfolder + @"/MergedPDF.pdf";
                            iTextSharp.text.pdf.PdfReader reader = null;
                            iTextSharp.text.Document document = null;
                            iTextSharp.text.pdf.PdfCopy writer = null;
                            iTextSharp.text.pdf.PdfImportedPage page;
                            document = new iTextSharp.text.Document();
                            // FileMode.Create replaces an existing MergedPDF.pdf, and the target
                            // folder name carries the time only to the minute, so two runs started
                            // in the same minute write into the same folder.
                            writer = new iTextSharp.text.pdf.PdfCopy(document, new FileStream(destPath, FileMode.Create));
                            document.Open();





                            for (int i_ = 0; i_ < DataSource.SelectedFiles.Count; i_++)
                            {
                                if (variables.stopthread) { return; }
                                PDFInfo item = DataSource.SelectedFiles[i_];

                                string[] fromto_ = null;


                                // Trial runs take only the first five listed files.
                                if (variables.isActivated == false && i_ >= 5) { break; }

                                if (!string.IsNullOrEmpty(pageRanges))
                                {
                                    fromto_ = pageRanges.Split(',');
                                }


                                // Default temp name for the file; each range below replaces it
                                // with a numbered one.
                                destFile1 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);

                                iTextSharp.text.pdf.PdfReader readerold = null;
                                if (IsPasswordProtected(item.Path) && item.Password != null)
                                {

                                    readerold = new iTextSharp.text.pdf.PdfReader(item.Path, Encoding.UTF8.GetBytes(item.Password));
                                }
                                else
                                {
                                    readerold = new iTextSharp.text.pdf.PdfReader(item.Path);
                                }
                                int pageCount = readerold.NumberOfPages;
                                readerold.Close();

                                totalItems = DataSource.SelectedFiles.Count;
                                currentPDF = item.Path;
                                fileSize = item.Size + " KB";

                                iTextSharp.text.pdf.PdfReader reader2_ = null;
                                iTextSharp.text.Document document1 = null;
                                iTextSharp.text.pdf.PdfCopy writer1 = null;

                                iTextSharp.text.pdf.PdfImportedPage page1;


                                try
                                {
                                    // This test uses "<=", so a file whose index equals the entry
                                    // count passes it. Reading that missing entry throws, the
                                    // catch below sets the token list to null, and the file is
                                    // merged whole. With "1-2,3-4", the third file (index 2) takes
                                    // this path.
                                    if (i_ <= fromto_.Length && fromto_.Length != 0)
                                    {
                                        string[] pageNoCombinations = null;
                                        try
                                        {
                                            pageNoCombinations = fromto_[i_].Split(' ');
                                        }
                                        catch (Exception)
                                        {
                                            pageNoCombinations = null;
                                        }
                                        if (pageNoCombinations != null)
                                        {
                                            int cnt = 0;
                                            foreach (string pageNoCom in pageNoCombinations)
                                            {
                                                if (!string.IsNullOrEmpty(pageNoCom))
                                                {
                                                    cnt++;

                                                    // Same per-pair temp naming as in the size-split
                                                    // branch.
                                                    destFile1 = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + ".pdf";

                                                    // Parse errors end this file's ranges in the
                                                    // per-file catch; the file is still counted below.
                                                    int from_ = int.Parse(pageNoCom.Split('-')[0]);
                                                    int to_ = int.Parse(pageNoCom.Split('-')[1]);

                                                    // Same bounds rule as in the size-split branch: the
                                                    // end must lie within the file and above the start.
                                                    if (to_ <= pageCount && to_ > from_)
                                                    {


                                                        if (IsPasswordProtected(item.Path) && item.Password != null)
                                                        {

                                                            reader2_ = new iTextSharp.text.pdf.PdfReader(item.Path, Encoding.UTF8.GetBytes(item.Password));
                                                        }
                                                        else
                                                        {
                                                            reader2_ = new iTextSharp.text.pdf.PdfReader(item.Path);
                                                        }

                                                        document1 = new iTextSharp.text.Document(reader2_.GetPageSizeWithRotation(from_));
                                                        writer1 = new iTextSharp.text.pdf.PdfCopy(document1, new FileStream(destFile1, FileMode.Create));
                                                        document1.Open();
                                                        for (int i = from_; i <= to_; i++)
                                                        {
                                                            page1 = writer1.GetImportedPage(reader2_, i);
                                                            writer1.AddPage(page1);
                                                        }
                                                        document1.Close();
                                                        reader2_.Close();

                                                        // Trial runs swap the range file for its stamped
                                                        // copy under the same name before it is appended.
                                                        if (variables.isActivated == false)
                                                        {
                                                            String destFile2 = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + ".pdf";
                                                            String destFile2_Stamped = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + "Stamped.pdf";
                                                            manipulatepdf(destFile2_Stamped, destFile2, null);
                                                            File.Delete(destFile2);
                                                            File.Copy(destFile2_Stamped, destFile1);
                                                        }
                                                        // The range file is reopened and its pages go
                                                        // straight into the single output, with no size
                                                        // check.
                                                        if (IsPasswordProtected(destFile1) && item.Password != null)
                                                        {
                                                            reader = new iTextSharp.text.pdf.PdfReader(destFile1, Encoding.UTF8.GetBytes(item.Password));
                                                        }
                                                        else
                                                        {
                                                            reader = new iTextSharp.text.pdf.PdfReader(destFile1);
                                                        }
                                                        for (int i = 1; i <= reader.NumberOfPages; i++)
                                                        {
                                                            page1 = writer.GetImportedPage(reader, i);
                                                            writer.AddPage(page1);
                                                        }
                                                    }


                                                    // Single-page range: the same steps for one page.
                                                    if (to_ <= pageCount && to_ == from_)
                                                    {


                                                        if (IsPasswordProtected(item.Path) && item.Password != null)
                                                        {

                                                            reader2_ = new iTextSharp.text.pdf.PdfReader(item.Path, Encoding.UTF8.GetBytes(item.Password));
                                                        }
                                                        else
                                                        {
                                                            reader2_ = new iTextSharp.text.pdf.PdfReader(item.Path);
                                                        }

                                                        // Start and end are equal, so the page size and the
                                                        // copied page come from the same page.
                                                        document1 = new iTextSharp.text.Document(reader2_.GetPageSizeWithRotation(to_));
                                                        writer1 = new iTextSharp.text.pdf.PdfCopy(document1, new FileStream(destFile1, FileMode.Create));
                                                        document1.Open();
                                                        page1 = writer1.GetImportedPage(reader2_, from_);
                                                        writer1.AddPage(page1);
                                                        document1.Close();
                                                        reader2_.Close();

                                                        if (variables.isActivated == false)
                                                        {
                                                            String destFile2 = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + ".pdf";
                                                            String destFile2_Stamped = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + "Stamped.pdf";
                                                            manipulatepdf(destFile2_Stamped, destFile2, null);
                                                            File.Delete(destFile2);
                                                            File.Copy(destFile2_Stamped, destFile1);
                                                        }

                                                        if (IsPasswordProtected(destFile1) && item.Password != null)
                                                        {
                                                            reader = new iTextSharp.text.pdf.PdfReader(destFile1, Encoding.UTF8.GetBytes(item.Password));
                                                        }
                                                        else
                                                        {
                                                            reader = new iTextSharp.text.pdf.PdfReader(destFile1);
                                                        }
                                                        for (int i = 1; i <= reader.NumberOfPages; i++)
                                                        {
                                                            page1 = writer.GetImportedPage(reader, i);
                                                            writer.AddPage(page1);
                                                        }
                                                    }
                                                }
                                                else if (string.IsNullOrEmpty(pageNoCombinations[0]) && pageNoCombinations.Length == 1)
                                                {

                                                    // Empty entry for this file: the whole file is
                                                    // merged, as in the size-split branch.
                                                    string destFile2 = null;
                                                    if (variables.isActivated == false)
                                                    {
                                                        var filename = item.Path;
                                                        destFile2 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                                        manipulatepdf(destFile2, item.Path, null);
                                                        destFile2 = destFile2;
                                                    }
                                                    else
                                                    {
                                                        destFile2 = item.Path;
                                                    }
                                                    if (IsPasswordProtected(destFile2) && item.Password != null)
                                                    {
                                                        reader = new iTextSharp.text.pdf.PdfReader(destFile2, Encoding.UTF8.GetBytes(item.Password));
                                                    }
                                                    else
                                                    {
                                                        reader = new iTextSharp.text.pdf.PdfReader(destFile2);
                                                    }
                                                    for (int i = 1; i <= reader.NumberOfPages; i++)
                                                    {
                                                        page1 = writer.GetImportedPage(reader, i);
                                                        writer.AddPage(page1);
                                                    }
                                                    reader.Close();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // No token list for the entry, which the "<=" case
                                            // above produces: the whole file is merged.
                                            string destFile2 = null;
                                            if (variables.isActivated == false)
                                            {
                                                var filename = item.Path;
                                                destFile2 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                                manipulatepdf(destFile2, item.Path, null);
                                                destFile2 = destFile2;
                                            }
                                            else
                                            {
                                                destFile2 = item.Path;
                                            }
                                            if (IsPasswordProtected(destFile2) && item.Password != null)
                                            {
                                                reader = new iTextSharp.text.pdf.PdfReader(destFile2, Encoding.UTF8.GetBytes(item.Password));
                                            }
                                            else
                                            {
                                                reader = new iTextSharp.text.pdf.PdfReader(destFile2);
                                            }
                                            for (int i = 1; i <= reader.NumberOfPages; i++)
                                            {
                                                page1 = writer.GetImportedPage(reader, i);
                                                writer.AddPage(page1);
                                            }
                                            reader.Close();
                                        }
                                    }
                                    else
                                    {
                                        // No entry for this file in the range text: the whole file
                                        // is merged.
                                        string destFile2 = null;
                                        if (variables.isActivated == false)
                                        {
                                            var filename = item.Path;
                                            destFile2 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                            manipulatepdf(destFile2, item.Path, null);
                                            destFile2 = destFile2;
                                        }
                                        else
                                        {
                                            destFile2 = item.Path;
                                        }
                                        if (IsPasswordProtected(destFile2) && item.Password != null)
                                        {
                                            reader = new iTextSharp.text.pdf.PdfReader(destFile2, Encoding.UTF8.GetBytes(item.Password));
                                        }
                                        else
                                        {
                                            reader = new iTextSharp.text.pdf.PdfReader(destFile2);
                                        }
                                        for (int i = 1; i <= reader.NumberOfPages; i++)
                                        {
                                            page1 = writer.GetImportedPage(reader, i);
                                            writer.AddPage(page1);
                                        }
                                        reader.Close();
                                    }


                                }
                                catch (Exception ex)
                                {
                                    string message = string.Format("{0} exception caught", ex);
                                    Log.WriteErrorLog(" " + message + " in PageRangeMergePDFProcess");
                                }

                                // Counted and logged as a success, whether or not the catch above
                                // ran.
                                itemCount++;

                                Log.WriteLog($"Status : Success");

                                if (variables.stopthread)
                                {
                                    return;
                                }
                            }
                            // Closing the document writes the finished MergedPDF.pdf.
                            document.Close();
                        }
                        catch (Exception ex)
                        {
                            string message = string.Format("{0} exception caught", ex);
                            Log.WriteErrorLog(" " + message + " in 2019 Line PageRangeMergePDFProcess");
                        }
                    }
                }
                else
                {
                    if (splitMerged)
                    {
                        try
                        {
                            // Whole files split by size: every page of every file goes into
                            // MergedPDF_Part_N.pdf parts in the target folder.
                            int chunk = 1;
                            // A file starts in the current part: trial runs recompute its name
                            // from chunk, activated runs keep destPath. Both then follow the
                            // threshold check.
                            var destPath_ = variables.target + @"/MergedPDF_Part_" + chunk.ToString() + ".pdf";
                            destPath = variables.target + @"/MergedPDF_Part_" + chunk.ToString() + ".pdf";
                            iTextSharp.text.pdf.PdfReader reader = null;
                            iTextSharp.text.Document document = null;
                            iTextSharp.text.pdf.PdfCopy writer = null;
                            document = new iTextSharp.text.Document();

                            // The first part is opened before any file, so the size check always
                            // has a file to measure.
                            FileStream fs = new FileStream(destPath, FileMode.Create);
                            writer = new iTextSharp.text.pdf.PdfCopy(document, fs);
                            document.Open();

                            foreach (var item in DataSource.SelectedFiles)
                            {
                                // Stop is checked before each file.
                                if (variables.stopthread) { return; }
                                // Trial runs stop after five merged files, counted by itemCount
                                // rather than by list position.
                                if (variables.isActivated == false && itemCount >= 5) { break; }
                                // These fields feed mergeTimer_Elapsed.
                                totalItems = DataSource.SelectedFiles.Count;
                                currentPDF = item.Path;
                                fileSize = item.Size + " KB";
                                String destFile = null;
                                if (variables.isActivated == false)
                                {
                                    destPath = variables.target + @"/MergedPDF_Part_" + chunk.ToString() + ".pdf";


                                    destFile = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);


                                    // Trial runs stamp each whole file into the temp folder,
                                    // passing its password so an encrypted source can be opened.
                                    manipulatepdf(destFile, item.Path, item.Password);

                                }
                                else
                                {
                                    destFile = item.Path;
                                }

                                // The stored password is used whenever there is one, without
                                // probing for encryption first.
                                if (item.Password != null)
                                {

                                    reader = new iTextSharp.text.pdf.PdfReader(destFile, Encoding.UTF8.GetBytes(item.Password));
                                }
                                else
                                {
                                    reader = new iTextSharp.text.pdf.PdfReader(destFile);
                                }

                                for (int i = 1; i <= reader.NumberOfPages; ++i)
                                {
                                    if (File.Exists(destPath))
                                    {
                                        // Same size rule as in the split: with a limit of 3, a
                                        // part closes once 3,072 KB are on disk, and the current
                                        // page starts the next part.
                                        if (new FileInfo(destPath).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                        {
                                            document.Close();
                                            writer.Close();
                                            chunk++;
                                            destPath = variables.target + @"/MergedPDF_Part_" + chunk.ToString() + ".pdf";

                                            document = new iTextSharp.text.Document();

                                            fs = new FileStream(destPath, FileMode.Create);

                                            writer = new iTextSharp.text.pdf.PdfCopy(document, fs);
                                            document.Open();
                                            iTextSharp.text.pdf.PdfImportedPage page = writer.GetImportedPage(reader, i);
                                            writer.AddPage(page);

                                        }
                                        else
                                        {
                                            iTextSharp.text.pdf.PdfImportedPage page = writer.GetImportedPage(reader, i);
                                            writer.AddPage(page);
                                        }
                                    }


                                }
                                // Each source reader is closed once its pages are appended.
                                reader.Close();

                                // This branch writes no per-file lines to the log.
                                itemCount++;

                                // A stop after a file closes the open part before returning.
                                if (variables.stopthread)
                                {
                                    document.Close();
                                    return;
                                }
                            }


                            // Closing finishes the last part.
                            document.Close();
                            writer.Close();
                        }
                        catch (Exception ex)
                        {
                            string message = string.Format("{0} exception caught", ex);
                            Log.WriteErrorLog(" " + message + " in 2103 Line MergePDFProcessSplitbySize");
                        }
                    }
                    else
                    {
                        try
                        {
                            // Whole files with no size limit: every page of every file goes into
                            // one MergedPDF.pdf in the target folder.
                            destPath = variables.target + @"/MergedPDF.pdf";
                            var destFile1 = tempMergedPDFfolder + @"/MergedPDF.pdf";
                            iTextSharp.text.pdf.PdfReader reader = null;
                            iTextSharp.text.Document document = null;
                            iTextSharp.text.pdf.PdfCopy writer = null;
                            iTextSharp.text.pdf.PdfImportedPage page;
                            document = new iTextSharp.text.Document();
                            writer = new iTextSharp.text.pdf.PdfCopy(document, new FileStream(destPath, FileMode.Create));
                            document.Open();

                            foreach (var item in DataSource.SelectedFiles)
                            {
                                if (variables.stopthread) { return; }
                                if (variables.isActivated == false && itemCount >= 5) { break; }
                                totalItems = DataSource.SelectedFiles.Count;
                                currentPDF = item.Path;
                                fileSize = item.Size + " KB";
                                // Logs each source path before it is merged.
                                Log.WriteLog($"Path : " + item.Path);

                                if (variables.isActivated == false)
                                {

                                    // Each source is stamped into a temp copy named after it. The
                                    // copy is read and closed before the next file, so two sources
                                    // with the same name reuse that name one after the other.
                                    destFile1 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);


                                    manipulatepdf(destFile1, item.Path, item.Password);

                                }
                                else
                                {
                                    destFile1 = item.Path;
                                }

                                // The probe runs on the file that is actually read, the stamped
                                // copy in trial runs.
                                if (IsPasswordProtected(destFile1) && item.Password != null)
                                {
                                    reader = new iTextSharp.text.pdf.PdfReader(destFile1, Encoding.UTF8.GetBytes(item.Password));
                                }
                                else
                                {
                                    reader = new iTextSharp.text.pdf.PdfReader(destFile1);
                                }
                                for (int i = 1; i <= reader.NumberOfPages; i++)
                                {
                                    page = writer.GetImportedPage(reader, i);
                                    writer.AddPage(page);
                                }
                                reader.Close();
                                itemCount++;
                                // Waits 100 ms after each file, so 40 files add 4 seconds to the
                                // run.
                                System.Threading.Thread.Sleep(100);
                                Log.WriteLog($"Status : Success");

                                if (variables.stopthread)
                                {
                                    return;
                                }
                            }

                            // Closing the document writes the finished MergedPDF.pdf.
                            document.Close();
                            reader.Close();
                        }
                        catch (Exception ex)
                        {
                            string message = string.Format("{0} exception caught", ex);
                            Log.WriteErrorLog(" " + message + " in 2178 Line MergePDFProcess");
                        }
                    }
                }
            }
            else
            {
                // Merging into an existing PDF: its pages come first, followed by the listed
                // files, and the output goes beside it, named after the target path with ".pdf"
                // removed plus a suffix. "/d/a.pdf" gives "/d/a_MergedPDF.pdf", or
                // "/d/a_MergedPDF_Part1.pdf" and on.
                if (intoExisting)
                {

                    if (byPageRange)
                    {
                        if (splitMerged)
                        {
                            try
                            {
                                int chunk = 1;
                                // Replace removes every ".pdf" in the path, not only the
                                // extension, and is case-sensitive, so "/d/a.PDF" gives
                                // "/d/a.PDF_MergedPDF_Part1.pdf".
                                var destPath1 = variables.target.Replace(".pdf", "") + "_MergedPDF_Part" + chunk.ToString() + ".pdf";

                                iTextSharp.text.pdf.PdfReader reader = null;
                                iTextSharp.text.Document document = null;
                                iTextSharp.text.pdf.PdfCopy writer1 = null;
                                document = new iTextSharp.text.Document();

                                FileStream fs1 = new FileStream(destPath1, FileMode.Create);
                                writer1 = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                document.Open();

                                // The existing file uses existingPdfPass, which mergeBtnClick
                                // copies after the password segue.
                                if (IsPasswordProtected(variables.target) && existingPdfPass != null)
                                {

                                    reader = new iTextSharp.text.pdf.PdfReader(variables.target, Encoding.UTF8.GetBytes(existingPdfPass));
                                }
                                else
                                {
                                    reader = new iTextSharp.text.pdf.PdfReader(variables.target);
                                }

                                // The existing file's pages go first under the size rule, so on
                                // their own they may already fill several parts.
                                for (int i = 1; i <= reader.NumberOfPages; ++i)
                                {
                                    if (new FileInfo(destPath1).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                    {
                                        document.Close();
                                        writer1.Close();
                                        chunk++;
                                        destPath1 = variables.target.Replace(".pdf", "") + "_MergedPDF_Part" + chunk.ToString() + ".pdf";

                                        document = new iTextSharp.text.Document();

                                        fs1 = new FileStream(destPath1, FileMode.Create);

                                        writer1 = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                        document.Open();
                                        iTextSharp.text.pdf.PdfImportedPage page = writer1.GetImportedPage(reader, i);
                                        writer1.AddPage(page);
                                    }
                                    else
                                    {
                                        iTextSharp.text.pdf.PdfImportedPage page = writer1.GetImportedPage(reader, i);
                                        writer1.AddPage(page);
                                    }
                                }
                                // The existing file's reader is closed before the listed files are
                                // read.
                                reader.Close();


                                for (int i = 0; i < DataSource.SelectedFiles.Count; i++)
                                {
                                    if (variables.stopthread) { return; }
                                    PDFInfo item = DataSource.SelectedFiles[i];
                                    string[] fromto = null;


                                    // Trial runs take only the first five listed files.
                                    if (variables.isActivated == false && i >= 5) { break; }

                                    // mergeBtnClick refuses an empty range text when this option
                                    // is on, so fromto is set here.
                                    if (!string.IsNullOrEmpty(pageRanges))
                                    {
                                        fromto = pageRanges.Split(',');
                                    }


                                    // Default temp name for the file; each range below replaces
                                    // it.
                                    var destFile1 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);

                                    iTextSharp.text.pdf.PdfReader readerold = null;
                                    if (IsPasswordProtected(item.Path) && item.Password != null)
                                    {

                                        readerold = new iTextSharp.text.pdf.PdfReader(item.Path, Encoding.UTF8.GetBytes(item.Password));
                                    }
                                    else
                                    {
                                        readerold = new iTextSharp.text.pdf.PdfReader(item.Path);
                                    }
                                    int pageCount = readerold.NumberOfPages;
                                    readerold.Close();

                                    // These fields feed mergeTimer_Elapsed.
                                    totalItems = DataSource.SelectedFiles.Count;
                                    currentPDF = item.Path;
                                    fileSize = item.Size + " KB";

                                    iTextSharp.text.pdf.PdfReader reader1 = null;
                                    iTextSharp.text.Document document1 = null;
                                    iTextSharp.text.pdf.PdfCopy writer = null;

                                    iTextSharp.text.pdf.PdfImportedPage page2;



                                    try
                                    {
                                        // Files whose position has an entry use their ranges;
                                        // later files are merged whole.
                                        if (i < fromto.Length && fromto.Length != 0)
                                        {
                                            string[] pageNoCombinations = null;
                                            if (fromto[i] != null)
                                            {
                                                try
                                                {
                                                    pageNoCombinations = fromto[i].Split(' ');
                                                }
                                                catch (Exception)
                                                {
                                                    pageNoCombinations = null;
                                                }
                                            }
                                            if (pageNoCombinations != null)
                                            {
                                                int cnt = 0;
                                                foreach (string pageNoCom in pageNoCombinations)
                                                {
                                                    if (!string.IsNullOrEmpty(pageNoCom))
                                                    {
                                                        cnt++;

                                                        // Temp names number the non-empty pairs of the file,
                                                        // as in the new-PDF branches.
                                                        destFile1 = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + ".pdf";

                                                        // A malformed pair throws and ends this file's
                                                        // ranges in the per-file catch; the file is still
                                                        // counted below.
                                                        int from_ = int.Parse(pageNoCom.Split('-')[0]);
                                                        int to_ = int.Parse(pageNoCom.Split('-')[1]);

                                                        // The end must lie within the file and above the
                                                        // start; equal bounds go to the single-page case.
                                                        if (to_ <= pageCount && to_ > from_)
                                                        {


                                                            if (IsPasswordProtected(item.Path) && item.Password != null)
                                                            {

                                                                reader1 = new iTextSharp.text.pdf.PdfReader(item.Path, Encoding.UTF8.GetBytes(item.Password));
                                                            }
                                                            else
                                                            {
                                                                reader1 = new iTextSharp.text.pdf.PdfReader(item.Path);
                                                            }

                                                            // The temp document takes its page size from the
                                                            // first page of the range.
                                                            document1 = new iTextSharp.text.Document(reader1.GetPageSizeWithRotation(from_));
                                                            writer = new iTextSharp.text.pdf.PdfCopy(document1, new FileStream(destFile1, FileMode.Create));
                                                            document1.Open();
                                                            for (int j = from_; j <= to_; j++)
                                                            {
                                                                page2 = writer.GetImportedPage(reader1, j);
                                                                writer.AddPage(page2);
                                                            }
                                                            document1.Close();
                                                            reader1.Close();

                                                            // Trial runs swap the range file for its stamped
                                                            // copy under the same name.
                                                            if (variables.isActivated == false)
                                                            {
                                                                String destFile2 = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + ".pdf";
                                                                String destFile2_Stamped = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + "Stamped.pdf";
                                                                manipulatepdf(destFile2_Stamped, destFile2, null);
                                                                File.Delete(destFile2);
                                                                File.Copy(destFile2_Stamped, destFile1);
                                                            }
                                                            if (IsPasswordProtected(destFile1) && item.Password != null)
                                                            {
                                                                reader = new iTextSharp.text.pdf.PdfReader(destFile1, Encoding.UTF8.GetBytes(item.Password));
                                                            }
                                                            else
                                                            {
                                                                reader = new iTextSharp.text.pdf.PdfReader(destFile1);
                                                            }
                                                            for (int j = 1; j <= reader.NumberOfPages; ++j)
                                                            {
                                                                // Same size rule, measured on the part currently
                                                                // being filled.
                                                                if (new FileInfo(destPath1).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                                                {
                                                                    document.Close();
                                                                    writer1.Close();
                                                                    chunk++;
                                                                    destPath1 = variables.target.Replace(".pdf", "") + "_MergedPDF_Part" + chunk.ToString() + ".pdf";

                                                                    document = new iTextSharp.text.Document();

                                                                    fs1 = new FileStream(destPath1, FileMode.Create);

                                                                    writer1 = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                                                    document.Open();
                                                                    iTextSharp.text.pdf.PdfImportedPage page1 = writer1.GetImportedPage(reader, j);
                                                                    writer1.AddPage(page1);
                                                                }
                                                                else
                                                                {
                                                                    iTextSharp.text.pdf.PdfImportedPage page1 = writer1.GetImportedPage(reader, j);
                                                                    writer1.AddPage(page1);
                                                                }
                                                            }
                                                            // The range reader is closed once its pages are
                                                            // appended.
                                                            reader.Close();
                                                        }


                                                        // Single-page range: the same steps for one page.
                                                        if (to_ <= pageCount && to_ == from_)
                                                        {


                                                            if (IsPasswordProtected(item.Path) && item.Password != null)
                                                            {

                                                                reader1 = new iTextSharp.text.pdf.PdfReader(item.Path, Encoding.UTF8.GetBytes(item.Password));
                                                            }
                                                            else
                                                            {
                                                                reader1 = new iTextSharp.text.pdf.PdfReader(item.Path);
                                                            }

                                                            // Start and end are equal, so the page size and the
                                                            // copied page come from the same page.
                                                            document1 = new iTextSharp.text.Document(reader1.GetPageSizeWithRotation(to_));
                                                            writer = new iTextSharp.text.pdf.PdfCopy(document1, new FileStream(destFile1, FileMode.Create));
                                                            document1.Open();
                                                            page2 = writer.GetImportedPage(reader1, from_);
                                                            writer.AddPage(page2);
                                                            document1.Close();
                                                            reader1.Close();

                                                            if (variables.isActivated == false)
                                                            {
                                                                String destFile2 = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + ".pdf";
                                                                String destFile2_Stamped = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + "Stamped.pdf";
                                                                manipulatepdf(destFile2_Stamped, destFile2, null);
                                                                File.Delete(destFile2);
                                                                File.Copy(destFile2_Stamped, destFile1);
                                                            }

                                                            if (IsPasswordProtected(destFile1) && item.Password != null)
                                                            {
                                                                reader = new iTextSharp.text.pdf.PdfReader(destFile1, Encoding.UTF8.GetBytes(item.Password));
                                                            }
                                                            else
                                                            {
                                                                reader = new iTextSharp.text.pdf.PdfReader(destFile1);
                                                            }
                                                            for (int j = 1; j <= reader.NumberOfPages; ++j)
                                                            {
                                                                if (new FileInfo(destPath1).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                                                {
                                                                    document.Close();
                                                                    writer1.Close();
                                                                    chunk++;
                                                                    destPath1 = variables.target.Replace(".pdf", "") + "_MergedPDF_Part" + chunk.ToString() + ".pdf";

                                                                    document = new iTextSharp.text.Document();

                                                                    fs1 = new FileStream(destPath1, FileMode.Create);

                                                                    writer1 = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                                                    document.Open();
                                                                    iTextSharp.text.pdf.PdfImportedPage page1 = writer1.GetImportedPage(reader, j);
                                                                    writer1.AddPage(page1);
                                                                }
                                                                else
                                                                {
                                                                    iTextSharp.text.pdf.PdfImportedPage page1 = writer1.GetImportedPage(reader, j);
                                                                    writer1.AddPage(page1);
                                                                }
                                                            }

                                                            reader.Close();
                                                        }


                                                    }
                                                    else if (string.IsNullOrEmpty(pageNoCombinations[0]) && pageNoCombinations.Length == 1)
                                                    {

                                                        // Empty entry for this file: the whole file is
                                                        // merged under the size rule.
                                                        string destFile2 = null;
                                                        if (variables.isActivated == false)
                                                        {
                                                            var filename = item.Path;
                                                            destFile2 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                                            manipulatepdf(destFile2, item.Path, null);
                                                            destFile2 = destFile2;
                                                        }
                                                        else
                                                        {
                                                            destFile2 = item.Path;
                                                        }
                                                        if (IsPasswordProtected(destFile2) && item.Password != null)
                                                        {
                                                            reader = new iTextSharp.text.pdf.PdfReader(destFile2, Encoding.UTF8.GetBytes(item.Password));
                                                        }
                                                        else
                                                        {
                                                            reader = new iTextSharp.text.pdf.PdfReader(destFile2);
                                                        }
                                                        for (int j = 1; j <= reader.NumberOfPages; ++j)
                                                        {
                                                            if (new FileInfo(destPath1).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                                            {
                                                                document.Close();
                                                                writer1.Close();
                                                                chunk++;
                                                                destPath1 = variables.target.Replace(".pdf", "") + "_MergedPDF_Part" + chunk.ToString() + ".pdf";

                                                                document = new iTextSharp.text.Document();

                                                                fs1 = new FileStream(destPath1, FileMode.Create);

                                                                writer1 = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                                                document.Open();
                                                                iTextSharp.text.pdf.PdfImportedPage page1 = writer1.GetImportedPage(reader, j);
                                                                writer1.AddPage(page1);
                                                            }
                                                            else
                                                            {
                                                                iTextSharp.text.pdf.PdfImportedPage page1 = writer1.GetImportedPage(reader, j);
                                                                writer1.AddPage(page1);
                                                            }
                                                        }

                                                        reader.Close();
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // No token list for the entry: the whole file is
                                                // merged.
                                                string destFile2 = null;
                                                if (variables.isActivated == false)
                                                {
                                                    var filename = item.Path;
                                                    destFile2 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                                    manipulatepdf(destFile2, item.Path, null);
                                                    destFile2 = destFile2;
                                                }
                                                else
                                                {
                                                    destFile2 = item.Path;
                                                }
                                                if (IsPasswordProtected(destFile2) && item.Password != null)
                                                {
                                                    reader = new iTextSharp.text.pdf.PdfReader(destFile2, Encoding.UTF8.GetBytes(item.Password));
                                                }
                                                else
                                                {
                                                    reader = new iTextSharp.text.pdf.PdfReader(destFile2);
                                                }
                                                for (int j = 1; j <= reader.NumberOfPages; ++j)
                                                {
                                                    if (new FileInfo(destPath1).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                                    {
                                                        document.Close();
                                                        writer1.Close();
                                                        chunk++;
                                                        destPath1 = variables.target.Replace(".pdf", "") + "_MergedPDF_Part" + chunk.ToString() + ".pdf";

                                                        document = new iTextSharp.text.Document();

                                                        fs1 = new FileStream(destPath1, FileMode.Create);

                                                        writer1 = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                                        document.Open();
                                                        iTextSharp.text.pdf.PdfImportedPage page1 = writer1.GetImportedPage(reader, j);
                                                        writer1.AddPage(page1);
                                                    }
                                                    else
                                                    {
                                                        iTextSharp.text.pdf.PdfImportedPage page1 = writer1.GetImportedPage(reader, j);
                                                        writer1.AddPage(page1);
                                                    }
                                                }
                                            }

                                        }
                                        else
                                        {
                                            // No entry for this file in the range text: the whole
                                            // file is merged.
                                            string destFile2 = null;
                                            if (variables.isActivated == false)
                                            {
                                                var filename = item.Path;
                                                destFile2 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                                manipulatepdf(destFile2, item.Path, null);
                                                destFile2 = destFile2;
                                            }
                                            else
                                            {
                                                destFile2 = item.Path;
                                            }
                                            if (IsPasswordProtected(destFile2) && item.Password != null)
                                            {
                                                reader = new iTextSharp.text.pdf.PdfReader(destFile2, Encoding.UTF8.GetBytes(item.Password));
                                            }
                                            else
                                            {
                                                reader = new iTextSharp.text.pdf.PdfReader(destFile2);
                                            }
                                            for (int j = 1; j <= reader.NumberOfPages; ++j)
                                            {
                                                if (new FileInfo(destPath1).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                                {
                                                    document.Close();
                                                    writer1.Close();
                                                    chunk++;
                                                    destPath1 = variables.target.Replace(".pdf", "") + "_MergedPDF_Part" + chunk.ToString() + ".pdf";

                                                    document = new iTextSharp.text.Document();

                                                    fs1 = new FileStream(destPath1, FileMode.Create);

                                                    writer1 = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                                    document.Open();
                                                    iTextSharp.text.pdf.PdfImportedPage page1 = writer1.GetImportedPage(reader, j);
                                                    writer1.AddPage(page1);
                                                }
                                                else
                                                {
                                                    iTextSharp.text.pdf.PdfImportedPage page1 = writer1.GetImportedPage(reader, j);
                                                    writer1.AddPage(page1);
                                                }
                                            }
                                            reader.Close();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // An error in one file is logged, and the file is still
                                        // counted below.
                                        string message = string.Format("{0} exception caught", ex);
                                        Log.WriteErrorLog(" " + message + " in MergetoExsistingsplitBySize");
                                    }
                                    // Counted whether or not the catch above ran; this branch
                                    // writes no success line.
                                    itemCount++;

                                    if (variables.stopthread)
                                    {
                                        // A stop after a file closes the open part before
                                        // returning.
                                        document.Close();
                                        return;
                                    }
                                }
                                // Closing finishes the last part.
                                document.Close();
                            }
                            catch (Exception ex)
                            {
                                string message = string.Format("{0} exception caught", ex);
                                Log.WriteErrorLog(" " + message + " in MergetoExsisting split by size");
                            }
                        }
                        else
                        {
                            // Existing file plus page ranges, written into one
                            // "<name>_MergedPDF.pdf" with no size limit.
                            try
                            {
                                var destPath1 = variables.target.Replace(".pdf", "") + "_MergedPDF.pdf";
                                var destFile1 = tempMergedPDFfolder + @"/MergedPDF.pdf";

                                iTextSharp.text.pdf.PdfReader reader = null;
                                iTextSharp.text.Document document = null;
                                iTextSharp.text.pdf.PdfCopy writer = null;
                                iTextSharp.text.pdf.PdfImportedPage page;

                                document = new iTextSharp.text.Document();
                                writer = new iTextSharp.text.pdf.PdfCopy(document, new FileStream(destPath1, FileMode.Create));
                                document.Open();


                                // Uses existingPdfPass when the existing file is encrypted.
                                if (IsPasswordProtected(variables.target) && existingPdfPass != null)
                                {

                                    reader = new iTextSharp.text.pdf.PdfReader(variables.target, Encoding.UTF8.GetBytes(existingPdfPass));
                                }
                                else
                                {
                                    reader = new iTextSharp.text.pdf.PdfReader(variables.target);
                                }
                                // The existing file's pages go first, in order.
                                for (int i = 1; i <= reader.NumberOfPages; i++)
                                {
                                    page = writer.GetImportedPage(reader, i);
                                    writer.AddPage(page);
                                }

                                // Unlike the other range branches, no per-file try wraps this
                                // body, so an error in any file leaves the loop through the outer
                                // catch and ends the merge.
                                for (int i = 0; i < DataSource.SelectedFiles.Count; i++)
                                {
                                    if (variables.stopthread) { return; }
                                    PDFInfo item = DataSource.SelectedFiles[i];
                                    string[] fromto = null;

                                    if (variables.isActivated == false && i >= 5) { break; }

                                    // Logs each source path before it is merged.
                                    Log.WriteLog($"Path : " + item.Path);

                                    if (!string.IsNullOrEmpty(pageRanges))
                                    {
                                        fromto = pageRanges.Split(',');
                                    }


                                    destFile1 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);

                                    iTextSharp.text.pdf.PdfReader readerold = null;
                                    if (IsPasswordProtected(item.Path) && item.Password != null)
                                    {

                                        readerold = new iTextSharp.text.pdf.PdfReader(item.Path, Encoding.UTF8.GetBytes(item.Password));
                                    }
                                    else
                                    {
                                        readerold = new iTextSharp.text.pdf.PdfReader(item.Path);
                                    }
                                    int pageCount = readerold.NumberOfPages;
                                    readerold.Close();

                                    totalItems = DataSource.SelectedFiles.Count;
                                    currentPDF = item.Path;
                                    fileSize = item.Size + " KB";

                                    iTextSharp.text.pdf.PdfReader reader1 = null;
                                    iTextSharp.text.Document document1 = null;
                                    iTextSharp.text.pdf.PdfCopy writer1 = null;

                                    // "<=" again: an index equal to the entry count throws in the
                                    // Split try, the catch sets the list to null, and the file is
                                    // merged whole.
                                    if (i <= fromto.Length && fromto.Length != 0)
                                    {
                                        string[] pageNoCombinations = null;
                                        try
                                        {
                                            pageNoCombinations = fromto[i].Split(' ');
                                        }
                                        catch (Exception)
                                        {
                                            pageNoCombinations = null;
                                        }
                                        if (pageNoCombinations != null)
                                        {
                                            int cnt = 0;
                                            foreach (string pageNoCom in pageNoCombinations)
                                            {
                                                if (!string.IsNullOrEmpty(pageNoCom))
                                                {
                                                    cnt++;

                                                    // Temp names number the non-empty pairs of the file.
                                                    destFile1 = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + ".pdf";

                                                    // A malformed pair throws here, and with no per-file
                                                    // try that ends the whole merge.
                                                    int from_ = int.Parse(pageNoCom.Split('-')[0]);
                                                    int to_ = int.Parse(pageNoCom.Split('-')[1]);

                                                    // The end must lie within the file and above the
                                                    // start; equal bounds go to the single-page case.
                                                    if (to_ <= pageCount && to_ > from_)
                                                    {


                                                        if (IsPasswordProtected(item.Path) && item.Password != null)
                                                        {

                                                            reader1 = new iTextSharp.text.pdf.PdfReader(item.Path, Encoding.UTF8.GetBytes(item.Password));
                                                        }
                                                        else
                                                        {
                                                            reader1 = new iTextSharp.text.pdf.PdfReader(item.Path);
                                                        }

                                                        document1 = new iTextSharp.text.Document(reader1.GetPageSizeWithRotation(from_));
                                                        writer1 = new iTextSharp.text.pdf.PdfCopy(document1, new FileStream(destFile1, FileMode.Create));
                                                        document1.Open();
                                                        for (int j = from_; j <= to_; j++)
                                                        {
                                                            page = writer1.GetImportedPage(reader1, j);
                                                            writer1.AddPage(page);
                                                        }
                                                        document1.Close();
                                                        reader1.Close();

                                                        // Trial runs swap the range file for its stamped
                                                        // copy under the same name.
                                                        if (variables.isActivated == false)
                                                        {
                                                            String destFile2 = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + ".pdf";
                                                            String destFile2_Stamped = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + "Stamped.pdf";
                                                            manipulatepdf(destFile2_Stamped, destFile2, null);
                                                            File.Delete(destFile2);
                                                            File.Copy(destFile2_Stamped, destFile1);
                                                        }
                                                        if (IsPasswordProtected(destFile1) && item.Password != null)
                                                        {
                                                            reader = new iTextSharp.text.pdf.PdfReader(destFile1, Encoding.UTF8.GetBytes(item.Password));
                                                        }
                                                        else
                                                        {
                                                            reader = new iTextSharp.text.pdf.PdfReader(destFile1);
                                                        }
                                                        // Range pages go straight into the single output.
                                                        for (int j = 1; j <= reader.NumberOfPages; ++j)
                                                        {
                                                            page = writer.GetImportedPage(reader, j);
                                                            writer.AddPage(page);
                                                        }
                                                    }


                                                    // Single-page range: the same steps for one page.
                                                    if (to_ <= pageCount && to_ == from_)
                                                    {


                                                        if (IsPasswordProtected(item.Path) && item.Password != null)
                                                        {

                                                            reader1 = new iTextSharp.text.pdf.PdfReader(item.Path, Encoding.UTF8.GetBytes(item.Password));
                                                        }
                                                        else
                                                        {
                                                            reader1 = new iTextSharp.text.pdf.PdfReader(item.Path);
                                                        }

                                                        document1 = new iTextSharp.text.Document(reader1.GetPageSizeWithRotation(to_));
                                                        writer1 = new iTextSharp.text.pdf.PdfCopy(document1, new FileStream(destFile1, FileMode.Create));
                                                        document1.Open();
                                                        page = writer1.GetImportedPage(reader1, from_);
                                                        writer1.AddPage(page);
                                                        document1.Close();
                                                        reader1.Close();

                                                        if (variables.isActivated == false)
                                                        {
                                                            String destFile2 = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + ".pdf";
                                                            String destFile2_Stamped = tempMergedPDFfolder + "/" + Path.GetFileNameWithoutExtension(item.Path) + "_Part" + cnt.ToString() + "Stamped.pdf";
                                                            manipulatepdf(destFile2_Stamped, destFile2, null);
                                                            File.Delete(destFile2);
                                                            File.Copy(destFile2_Stamped, destFile1);
                                                        }

                                                        if (IsPasswordProtected(destFile1) && item.Password != null)
                                                        {
                                                            reader = new iTextSharp.text.pdf.PdfReader(destFile1, Encoding.UTF8.GetBytes(item.Password));
                                                        }
                                                        else
                                                        {
                                                            reader = new iTextSharp.text.pdf.PdfReader(destFile1);
                                                        }
                                                        for (int j = 1; j <= reader.NumberOfPages; ++j)
                                                        {
                                                            page = writer.GetImportedPage(reader, j);
                                                            writer.AddPage(page);
                                                        }
                                                    }

                                                }
                                                else if (string.IsNullOrEmpty(pageNoCombinations[0]) && pageNoCombinations.Length == 1)
                                                {

                                                    // Empty entry for this file: the whole file is
                                                    // merged.
                                                    string destFile2 = null;
                                                    if (variables.isActivated == false)
                                                    {
                                                        var filename = item.Path;
                                                        destFile2 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                                        manipulatepdf(destFile2, item.Path, null);
                                                        destFile2 = destFile2;
                                                    }
                                                    else
                                                    {
                                                        destFile2 = item.Path;
                                                    }
                                                    if (IsPasswordProtected(destFile2) && item.Password != null)
                                                    {
                                                        reader = new iTextSharp.text.pdf.PdfReader(destFile2, Encoding.UTF8.GetBytes(item.Password));
                                                    }
                                                    else
                                                    {
                                                        reader = new iTextSharp.text.pdf.PdfReader(destFile2);
                                                    }
                                                    for (int j = 1; j <= reader.NumberOfPages; ++j)
                                                    {
                                                        page = writer.GetImportedPage(reader, j);
                                                        writer.AddPage(page);
                                                    }
                                                    reader.Close();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // No token list for the entry: the whole file is
                                            // merged.
                                            string destFile2 = null;
                                            if (variables.isActivated == false)
                                            {
                                                var filename = item.Path;
                                                destFile2 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                                manipulatepdf(destFile2, item.Path, null);
                                                destFile2 = destFile2;
                                            }
                                            else
                                            {
                                                destFile2 = item.Path;
                                            }
                                            if (IsPasswordProtected(destFile2) && item.Password != null)
                                            {
                                                reader = new iTextSharp.text.pdf.PdfReader(destFile2, Encoding.UTF8.GetBytes(item.Password));
                                            }
                                            else
                                            {
                                                reader = new iTextSharp.text.pdf.PdfReader(destFile2);
                                            }
                                            for (int j = 1; j <= reader.NumberOfPages; ++j)
                                            {
                                                page = writer.GetImportedPage(reader, j);
                                                writer.AddPage(page);
                                            }
                                            reader.Close();
                                        }

                                    }
                                    else
                                    {
                                        // No entry for this file in the range text: the whole file
                                        // is merged.
                                        string destFile2 = null;
                                        if (variables.isActivated == false)
                                        {
                                            var filename = item.Path;
                                            destFile2 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                            manipulatepdf(destFile2, item.Path, null);
                                            destFile2 = destFile2;
                                        }
                                        else
                                        {
                                            destFile2 = item.Path;
                                        }
                                        if (IsPasswordProtected(destFile2) && item.Password != null)
                                        {
                                            reader = new iTextSharp.text.pdf.PdfReader(destFile2, Encoding.UTF8.GetBytes(item.Password));
                                        }
                                        else
                                        {
                                            reader = new iTextSharp.text.pdf.PdfReader(destFile2);
                                        }
                                        for (int j = 1; j <= reader.NumberOfPages; ++j)
                                        {
                                            page = writer.GetImportedPage(reader, j);
                                            writer.AddPage(page);
                                        }
                                        reader.Close();
                                    }



                                    // Counted and logged as a success after each file.
                                    itemCount++;
                                    Log.WriteLog($"Status : Success");
                                    if (variables.stopthread)
                                    {
                                        return;
                                    }
                                }
                                // Closing the document writes the merged output.
                                document.Close();
                            }
                            catch (Exception ex)
                            {
                                string message = string.Format("{0} exception caught", ex);
                                Log.WriteErrorLog(" " + message + " in MergetoExsisting Pagerange");
                            }
                        }

                    }
                    else
                    {
                        if (splitMerged)
                        {
                            try
                            {
                                // Existing file followed by whole files, split by size into
                                // "<name>_MergedPDF_PartN.pdf" parts beside it.
                                int chunk = 1;
                                var destPath1 = variables.target.Replace(".pdf", "") + "_MergedPDF_Part" + chunk.ToString() + ".pdf";
                                var destPath1_ = variables.target.Replace(".pdf", "") + "_MergedPDF_Part" + chunk.ToString() + ".pdf";

                                iTextSharp.text.pdf.PdfReader reader = null;
                                iTextSharp.text.Document document = null;
                                iTextSharp.text.pdf.PdfCopy writer = null;

                                document = new iTextSharp.text.Document();

                                // The first part is opened before any page is read, so the size
                                // check always has a file to measure.
                                FileStream fs1 = new FileStream(destPath1, FileMode.Create);
                                writer = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                document.Open();

                                if (IsPasswordProtected(variables.target) && existingPdfPass != null)
                                {
                                    reader = new iTextSharp.text.pdf.PdfReader(variables.target, Encoding.UTF8.GetBytes(existingPdfPass));
                                }
                                else
                                {
                                    reader = new iTextSharp.text.pdf.PdfReader(variables.target);
                                }

                                // The existing file's pages go first under the size rule.
                                for (int i = 1; i <= reader.NumberOfPages; ++i)
                                {
                                    if (new FileInfo(destPath1).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                    {
                                        document.Close();
                                        writer.Close();
                                        chunk++;
                                        destPath1 = variables.target.Replace(".pdf", "") + "_MergedPDF_Part" + chunk.ToString() + ".pdf";

                                        document = new iTextSharp.text.Document();

                                        fs1 = new FileStream(destPath1, FileMode.Create);

                                        writer = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                        document.Open();
                                        iTextSharp.text.pdf.PdfImportedPage page1 = writer.GetImportedPage(reader, i);
                                        writer.AddPage(page1);
                                    }
                                    else
                                    {
                                        iTextSharp.text.pdf.PdfImportedPage page1 = writer.GetImportedPage(reader, i);
                                        writer.AddPage(page1);
                                    }
                                }
                                reader.Close();



                                foreach (var item in DataSource.SelectedFiles)
                                {
                                    if (variables.stopthread) { return; }
                                    // Trial runs stop after five merged files, counted by
                                    // itemCount.
                                    if (variables.isActivated == false && itemCount >= 5) { break; }
                                    // Logs each source path before it is merged.
                                    Log.WriteLog($"Path : " + item.Path);
                                    totalItems = DataSource.SelectedFiles.Count;

                                    currentPDF = item.Path;
                                    fileSize = item.Size + " KB";
                                    String destFile = null;
                                    if (variables.isActivated == false)
                                    {
                                        // Trial runs rename destPath1 from chunk before each file;
                                        // since the two always change together, the name stays the
                                        // same.
                                        destPath1 = variables.target.Replace(".pdf", "") + "_MergedPDF_Part" + chunk.ToString() + ".pdf";
                                        destFile = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                        // Trial runs stamp each whole file into a temp copy named
                                        // after it.
                                        manipulatepdf(destFile, item.Path, null);

                                    }
                                    else
                                    {
                                        destFile = item.Path;
                                    }
                                    // The stored password is used whenever there is one, without
                                    // probing for encryption first.
                                    if (item.Password != null)
                                    {

                                        reader = new iTextSharp.text.pdf.PdfReader(destFile, Encoding.UTF8.GetBytes(item.Password));
                                    }
                                    else
                                    {
                                        reader = new iTextSharp.text.pdf.PdfReader(destFile);
                                    }

                                    for (int i = 1; i <= reader.NumberOfPages; ++i)
                                    {
                                        if (File.Exists(destPath1))
                                        {
                                            // Same size rule: at the limit the part closes and the
                                            // current page starts the next part.
                                            if (new FileInfo(destPath1).Length / 1024 >= Convert.ToInt16(splitSize) * 1024)
                                            {
                                                document.Close();
                                                writer.Close();
                                                chunk++;
                                                destPath1 = variables.target.Replace(".pdf", "") + "_MergedPDF_Part" + chunk.ToString() + ".pdf";

                                                document = new iTextSharp.text.Document();

                                                fs1 = new FileStream(destPath1, FileMode.Create);

                                                writer = new iTextSharp.text.pdf.PdfCopy(document, fs1);
                                                document.Open();
                                                iTextSharp.text.pdf.PdfImportedPage page = writer.GetImportedPage(reader, i);
                                                writer.AddPage(page);

                                            }
                                            else
                                            {
                                                iTextSharp.text.pdf.PdfImportedPage page = writer.GetImportedPage(reader, i);
                                                writer.AddPage(page);
                                            }
                                        }


                                    }
                                    // Counted and logged as a success after each file.
                                    itemCount++;

                                    Log.WriteLog($"Status : Success");

                                    if (variables.stopthread)
                                    {
                                        document.Close();
                                        return;
                                    }
                                }


                                // Closing finishes the last part.
                                document.Close();
                                writer.Close();
                            }
                            catch (Exception ex)
                            {
                                string message = string.Format("{0} exception caught", ex);
                                Log.WriteErrorLog(" " + message + " in MergetoExsisting splitbySize ");
                            }
                        }
                        else
                        {
                            try
                            {
                                // Existing file followed by whole files, written into one
                                // "<name>_MergedPDF.pdf" beside it.
                                var destPath1 = variables.target.Replace(".pdf", "") + "_MergedPDF.pdf";

                                var destFile1 = tempMergedPDFfolder + @"/MergedPDF.pdf";

                                iTextSharp.text.pdf.PdfReader reader = null;
                                iTextSharp.text.Document document = null;
                                iTextSharp.text.pdf.PdfCopy writer = null;
                                iTextSharp.text.pdf.PdfImportedPage page;

                                document = new iTextSharp.text.Document();
                                writer = new iTextSharp.text.pdf.PdfCopy(document, new FileStream(destPath1, FileMode.Create));
                                document.Open();


                                // This branch reads the target's password from variables.password
                                // directly; for an encrypted target without one, reader stays
                                // null.
                                if (IsPasswordProtected(variables.target))
                                {
                                    if (variables.password != null)
                                    {
                                        reader = new iTextSharp.text.pdf.PdfReader(variables.target, Encoding.UTF8.GetBytes(variables.password));
                                    }
                                    else
                                    {
                                        reader = null;
                                    }

                                }
                                else
                                {
                                    reader = new iTextSharp.text.pdf.PdfReader(variables.target);
                                }

                                // With reader null, nothing from the existing or listed files is
                                // merged.
                                if (reader != null)
                                {
                                    for (int i = 1; i <= reader.NumberOfPages; i++)
                                    {
                                        page = writer.GetImportedPage(reader, i);
                                        writer.AddPage(page);
                                    }
                                    reader.Close();

                                    foreach (var item in DataSource.SelectedFiles)
                                    {
                                        if (variables.stopthread) { return; }
                                        if (variables.isActivated == false && itemCount >= 5) { break; }
                                        // Logs each source path before it is merged.
                                        Log.WriteLog($"Path : " + item.Path);
                                        totalItems = DataSource.SelectedFiles.Count;


                                        currentPDF = item.Path;
                                        fileSize = item.Size + " KB";
                                        // Each source is opened with its password only when it is
                                        // encrypted and a password is stored. Trial runs stamp it
                                        // first in both branches, passing that password.
                                        if (IsPasswordProtected(item.Path) && item.Password != null)
                                        {

                                            if (variables.isActivated == false)
                                            {
                                                destFile1 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                                manipulatepdf(destFile1, item.Path, item.Password);

                                            }
                                            else
                                            {
                                                destFile1 = item.Path;
                                            }
                                            reader = new iTextSharp.text.pdf.PdfReader(destFile1, Encoding.UTF8.GetBytes(item.Password));
                                        }
                                        else
                                        {
                                            if (variables.isActivated == false)
                                            {
                                                destFile1 = tempMergedPDFfolder + "/" + Path.GetFileName(item.Path);
                                                manipulatepdf(destFile1, item.Path, item.Password);

                                            }
                                            else
                                            {
                                                destFile1 = item.Path;
                                            }
                                            reader = new iTextSharp.text.pdf.PdfReader(destFile1);
                                        }

                                        for (int i = 1; i <= reader.NumberOfPages; i++)
                                        {
                                            page = writer.GetImportedPage(reader, i);
                                            writer.AddPage(page);
                                        }
                                        // Counted and logged as a success after each file.
                                        itemCount++;
                                        Log.WriteLog($"Status : Success");
                                        reader.Close();

                                        if (variables.stopthread)
                                        {
                                            return;
                                        }
                                    }

                                    // Closing the document writes the merged output.
                                    document.Close();
                                    reader.Close();
                                }
                            }
                            catch (Exception ex)
                            {
                                string message = string.Format("{0} exception caught", ex);
                                Log.WriteErrorLog(" " + message + " in MergetoExsisting ");
                            }
                        }
                    }
                }
            }
        }

        }

        /// <summary>
        /// Restores the merge screen after a run, reports the result, resets the counters and opens
        /// the log and the target.
        /// </summary>
        void mergeBgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Stopped first to end further ticks, whose handler would hide the merge button and
            // show the stop button again.
            variables.mergeTimer.Stop();

            mergedProgressTab.Select(mergeProcessTab);
            backButton.Enabled = true;
            stopButton.Hidden = true;
            mergeBtn.Hidden = false;

            // Only the text boxes whose option is on are enabled again, matching what
            // mergeBtnClick disabled.
            if (mergePDFPageRange.State == NSCellStateValue.On)
            {
                mergePdfPageRangeTextbox.Enabled = true;
            }
            if (splitMergedPDF.State == NSCellStateValue.On)
            {
                splitmergedTextBox.Enabled = true;
            }
            splitMergedPDF.Enabled = true;
            mergePDFPageRange.Enabled = true;

            var messageAlert = new NSAlert();
            messageAlert.AlertStyle = NSAlertStyle.Informational;
            // An aborted run is logged and the flag cleared. The handler returns before the
            // counters are reset and before anything is opened.
            if (variables.stopthread)
            {
                messageAlert.MessageText = "You have aborted the PDF merging process.";
                messageAlert.RunModal();
                Log.WriteLog($"Destination Path : " + variables.target);
                Log.WriteLog($"Status : PDF Merge Aborted");
                variables.stopthread = false;
                return;
            }
            else
            {
                messageAlert.MessageText = "Process Completed Successfully" + Environment.NewLine + "Your Output files are successfully saved in " + variables.target;
                messageAlert.RunModal();
                // Trial runs get a second alert describing the trial limits.
                if (!variables.isActivated)
                {
                    var nAlert = new NSAlert();

                    // Setup alert messages

                    nAlert.AlertStyle = NSAlertStyle.Informational;
                    nAlert.MessageText = $"Trial edition will split upto 5 PDF files per folder & adds \"{"BELVOTO"}\" as watermark in PDF pages. Purchase licensed edition for full conversion.";

                    // Show and respone to the alert
                    nAlert.RunModal();
                }
            }
            Log.WriteLog($"Destination Path : " + variables.target);
            Log.WriteLog($"Status : Merging done Successfully");
            // Logs the files handled against the list size, such as "4/6".
            Log.WriteLog($"Success Count: " + itemCount.ToString() + "/" + totalItems.ToString());

            failedCount = 0;
            itemCount = 0;
            totalItems = 0;
            variables.stopthread = false;
            // For a merge into an existing file, variables.target is that input file, so the shell
            // opens it rather than the merged output beside it.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(variables.logFile) { UseShellExecute = true });
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(variables.target) { UseShellExecute = true });
        }

        /// <summary>
        /// Registers the code-page encodings, such as Windows-1252, with Encoding; .NET Core leaves
        /// them out by default.
        /// </summary>
        public void ConfigureServices(IServiceCollection services)
        {
            //register encoding provider
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Reports whether iTextSharp needs a password to open the file. A plain open that succeeds
        /// is closed again and gives false, and BadPasswordException gives true. Any other error,
        /// such as a missing file, goes to the caller. Each call parses the file, and the merge
        /// paths call it several times per file.
        /// </summary>
        private bool IsPasswordProtected(string pdfFullname)
        {
            try
            {
                new iTextSharp.text.pdf.PdfReader(pdfFullname).Close();
                return false;
            }
            catch (iTextSharp.text.pdf.BadPasswordException ex)
            {
                return true;
            }
        }

        /// <summary>
        /// The iText 7 counterpart. Wrapping the reader in a PdfDocument either opens it, and
        /// closing that document also closes the reader, or throws BadPasswordException for an
        /// encrypted file. Callers build a new reader afterwards in both cases.
        /// </summary>
        private bool IsPasswordProtected(iText.Kernel.Pdf.PdfReader reader)
        {
            try
            {
                new iText.Kernel.Pdf.PdfDocument(reader).Close();
                return false;
            }
            catch (iText.Kernel.Exceptions.BadPasswordException ex)
            {

                return true;
            }
        }

        /// <summary>
        /// Reads the license type from the config file and sets the title, the mode buttons and the
        /// activation button. "2" allows only splitting, "3" only merging, "4" both with the
        /// activation button hidden, and "1" is the trial. Any other value, such as "" when the key
        /// is absent, changes nothing, so isActivated keeps its earlier value.
        /// </summary>
        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            // Syncs the range box with its checkbox and enables moreBtn before the view shows.
            mergePdfCheckBoxAction(this);
            // Do any additional setup after loading the view.
            variables.configbasepath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            variables.configfilepath = Path.Combine(variables.configbasepath, variables.configdir);
            variables.configfilepathwithname = Path.Combine(variables.configfilepath, variables.configfile);
            // A missing config file reads as "1", the trial.
            variables.productType = readfromconfigfile(variables.configfile, "ProType:");
            if (variables.productType == "2")
            {
                variables.isActivated = true;
                settitle(variables.personalsplitProductName);
                mergeradioButton.Enabled = false;
                activateToolBar.Title = "Upgrade License";
                mergeradioButton.State = NSCellStateValue.Off;
                splitRadioButton.State = NSCellStateValue.On;
                activateToolBar.Hidden = false;

            }
            else if (variables.productType == "3")
            {
                variables.isActivated = true;
                settitle(variables.personalmergeProductName);
                splitRadioButton.Enabled = false;
                activateToolBar.Hidden = false;
                activateToolBar.Title = "Upgrade License";

                mergeradioButton.State = NSCellStateValue.On;
                splitRadioButton.State = NSCellStateValue.Off;



            }
            else if (variables.productType == "4")
            {
                variables.isActivated = true;

                settitle(variables.businessProductName);
                mergeradioButton.Enabled = true;
                splitRadioButton.Enabled = true;
                activateToolBar.Hidden = true;


                mergeradioButton.State = NSCellStateValue.Off;
                splitRadioButton.State = NSCellStateValue.On;

            }
            else if (variables.productType == "1")
            {

                variables.isActivated = false;
                settitle(variables.demoProductName);
                mergeradioButton.Enabled = true;
                splitRadioButton.Enabled = true;
                activateToolBar.Hidden = false;


                activateToolBar.Title = "Activate License";

                mergeradioButton.State = NSCellStateValue.Off;
                splitRadioButton.State = NSCellStateValue.On;

            }



        }
        public override void ViewWillDisappear()
        {
            // Only when the window's close button reports the mixed state, every running process
            // whose lower-cased name contains a fixed name is killed.
            if (View.Window.StandardWindowButton(NSWindowButton.CloseButton).State == NSCellStateValue.Mixed)
            {
                Process[] tsk = Process.GetProcesses();
                foreach (Process prs in tsk)
                {
                    if (prs.ProcessName.ToLower().Contains("belvoto-pdf-split-merge"))
                    {
                        prs.Kill();
                    }
                }

            }
        }
        /// <summary>
        /// Sets the window title; any exception, such as when the view has no window yet, is
        /// swallowed.
        /// </summary>
        public void settitle(string strTitle)
        {
            try
            {
                View.Window.Title = strTitle;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the value stored under a key in the encrypted config file. Each line is
        /// decrypted with Security.Decrypt and variables.encdeckey, and the first line containing
        /// the key yields the text after the key's length, so "ProType:4" gives "4". A missing file
        /// gives "1", and a file without the key gives an empty string.
        /// </summary>
        public string readfromconfigfile(string strFileName, string strDataToRead)
        {
            string strTemp1 = "";

            string strFiepath = variables.configfilepath + "/" + strFileName;
            if (!File.Exists(strFiepath))
            {
                return "1";
            }

            StreamReader sr = new StreamReader(new FileStream(strFiepath, FileMode.Open, FileAccess.Read));
            string inputLine = "";

            while ((inputLine = sr.ReadLine()) != null)
            {
                string readline = Security.Decrypt(inputLine, variables.encdeckey);

                // The key is expected at the start of the line, because Substring skips the key's
                // length counted from position 0.
                if (readline.Contains(strDataToRead))
                {
                    return readline.Substring(strDataToRead.Length);
                }
            }
            return strTemp1;
        }

        /// <summary>
        /// Plain pass-through to the base property.
        /// </summary>
        public override NSObject RepresentedObject
        {
            get
            {
                return base.RepresentedObject;
            }
            set
            {
                base.RepresentedObject = value;
            }
        }

        #region action buttons
        /// <summary>
        /// Returns from the split or merge tab to the selection tab and resets the counters and the
        /// stop flag.
        /// </summary>
        partial void backButtonClick(NSObject sender)
        {
            if (tabView.Selected == splitTab)
            {
                tabView.Select(selectTab);
                splitBtn.Hidden = true;
                nextButton.Hidden = false;
                backButton.Hidden = true;
                itemCount = 0;
                variables.stopthread = false;
                dowork = false;
                totalItems = 0;
            }
            if (tabView.Selected == mergeTab)
            {
                tabView.Select(selectTab);
                mergeBtn.Hidden = true;
                nextButton.Hidden = false;
                backButton.Hidden = true;
                itemCount = 0;
                variables.stopthread = false;
                dowork = false;
                totalItems = 0;
            }
        }

        /// <summary>
        /// Moves from the selection tab to the split or merge tab chosen by the radio buttons.
        /// </summary>
        partial void nextButton_Click(NSObject sender)
        {
            if (tabView.Selected == selectTab)
            {
                // Split needs at least 1 file and merge needs at least 2.
                if (DataSource.SelectedFiles.Count < 1)
                {
                    if (splitRadioButton.State == NSCellStateValue.On)
                    {
                        var noFilesAlert = new NSAlert();
                        noFilesAlert.AlertStyle = NSAlertStyle.Informational;
                        noFilesAlert.MessageText = "Please select atleast 1 PDF file to proceed.";
                        noFilesAlert.Icon = NSImage.ImageNamed(NSImageName.Caution);
                        noFilesAlert.RunModal();
                        return;
                    }

                }
                // Merging needs two or more files, so zero or one listed file with merge selected
                // stops here.
                if (DataSource.SelectedFiles.Count <= 1 && mergeradioButton.State == NSCellStateValue.On)
                {
                    var noFilesAlert = new NSAlert();
                    noFilesAlert.AlertStyle = NSAlertStyle.Informational;
                    noFilesAlert.MessageText = "Please select atleast 2 PDF file to proceed.";
                    noFilesAlert.Icon = NSImage.ImageNamed(NSImageName.Caution);
                    noFilesAlert.RunModal();
                    return;

                }
            }
            // Rebinding the table here makes it show the current list on the split tab.
            if (splitRadioButton.State == NSCellStateValue.On)
            {
                tabView.Select(splitTab);
                noteLbl.Hidden = true;
                nextButton.Hidden = true;
                splitBtn.Hidden = false;
                backButton.Hidden = false;
                progressTab.Select(destinationTab);

                FileList.DataSource = DataSource;
                FileList.Delegate = new FileListDelegate(DataSource);
                FileList.ReloadData();

            }
            else if (mergeradioButton.State == NSCellStateValue.On)
            {
                tabView.Select(mergeTab);
                noteLbl.Hidden = true;
                nextButton.Hidden = true;
                splitBtn.Hidden = true;
                mergeBtn.Hidden = false;
                backButton.Hidden = false;
                mergedProgressTab.Select(mergeDestinationTab);
            }

        }

        /// <summary>
        /// Adds the chosen PDF files to both lists on the main thread, skipping paths that
        /// fileexistsinlist already matches, then refreshes the table.
        /// </summary>
        partial void addFiles_click(NSObject sender)
        {
            // Open Dialogue box to select Files
            var filePicker = new NSOpenPanel();

            filePicker.Title = "Choose PDF files";
            filePicker.ShowsResizeIndicator = true;
            filePicker.ShowsHiddenFiles = false;
            filePicker.CanChooseDirectories = false;
            filePicker.CanCreateDirectories = true;
            filePicker.AllowsMultipleSelection = true;
            filePicker.AllowedFileTypes = new string[] { "pdf" };

            // RunModal returns 1 when the user confirms the panel.
            if (filePicker.RunModal() == 1)
            {
                // These flags record that the last addition was of files;
                // fileAddingBgWorker_DoWork reads them.
                variables.loadFiles = true;
                variables.loadFolders = false;

                // Iterate over selected files
                foreach (var url in filePicker.Urls)
                {
                    // A single file is its own prime source and is tagged "file", so the split
                    // puts its output straight into the target.
                    string PrimeSource = url.RelativePath;

                    if (fileexistsinlist(url.RelativePath) == false)
                    {

                        var currentFile = new FileInfo(url.RelativePath);
                        // Size in whole KB, truncated by integer division.
                        long fsize = currentFile.Length / 1024;
                        variables.selectedPaths.Add(new PDFInfo(url.RelativePath, fsize.ToString(), string.Empty, "file", PrimeSource));
                        DataSource.SelectedFiles.Add(new PDFInfo(url.RelativePath, fsize.ToString(), string.Empty, "file", PrimeSource));
                    }
                }

                FileList.DataSource = DataSource;
                FileList.Delegate = new FileListDelegate(DataSource);
                FileList.ReloadData();

                removeallButton.Enabled = true;
                removeButton.Enabled = true;
            }
        }

        /// <summary>
        /// Adds every "*.pdf" file under the chosen folder, subfolders included, tagged "folder"
        /// with the folder as prime source, then refreshes the table.
        /// </summary>
        partial void addFolders_Click(NSObject sender)
        {
            // Open Folder chooser dialogue box
            var fileChooser = new NSOpenPanel()
            {
                CanChooseDirectories = true,
                CanChooseFiles = false,
                CanCreateDirectories = true
            };
            if (fileChooser.RunModal() == 1)
            {
                // variables.source is the folder the split's folder branch compares against. Every
                // file added here carries that same value as its prime source, so its output goes
                // into "<target>/<folder name>".
                variables.source = fileChooser.Url.Path;
                variables.loadFiles = false;
                variables.loadFolders = true;
                // Kept for fileAddingBgWorker_DoWork.
                urlList = fileChooser.Urls;

                foreach (var url in fileChooser.Urls)
                {
                    // Read PDF Files present in directory and subdirectory
                    foreach (string file in Directory.GetFiles(url.RelativePath, "*.pdf", SearchOption.AllDirectories))
                    {
                        string PrimeSource = url.RelativePath;
                        if (fileexistsinlist(file) == false)
                        {
                            var currentFile = new FileInfo(file);
                            long fsize = currentFile.Length / 1024;
                            // Here the stored path is the file's full path, subfolders included.
                            variables.selectedPaths.Add(new PDFInfo(file, fsize.ToString(), string.Empty, "folder", variables.source));
                            DataSource.SelectedFiles.Add(new PDFInfo(file, fsize.ToString(), string.Empty, "folder", variables.source));
                        }
                    }
                }

                FileList.DataSource = DataSource;
                FileList.Delegate = new FileListDelegate(DataSource);
                FileList.ReloadData();

                removeallButton.Enabled = true;
                removeButton.Enabled = true;
            }
        }

        /// <summary>
        /// Together with the new-PDF box this forms a pair with one side on. Clearing the
        /// destination makes mergeBtnClick ask for the existing file.
        /// </summary>
        partial void mergeintoExistingAction(NSObject sender)
        {
            NewPdfChkBox.State = NSCellStateValue.Off;
            mergeintoExistingChkBox.State = NSCellStateValue.On;
            mergeNoteLbl.Hidden = false;
            mergedestinationPathTextBox.StringValue = string.Empty;
        }

        /// <summary>
        /// Switches the pair back to a new PDF and restores the last chosen folder.
        /// </summary>
        partial void newPdfCheckBoxAction(NSObject sender)
        {
            mergeintoExistingChkBox.State = NSCellStateValue.Off;
            NewPdfChkBox.State = NSCellStateValue.On;
            mergeNoteLbl.Hidden = true;
            mergedestinationPathTextBox.StringValue = lastnewMergePath;
        }

        /// <summary>
        /// Checks the input of the chosen split mode, locks the options, names the output folder
        /// and starts the split worker. Only the page and size modes are checked here; the worker
        /// skips bad ranges file by file.
        /// </summary>
        partial void splitButtonClick(NSObject sender)
        {
            if (splitbyPage.State == NSCellStateValue.On)
            {
                if (splitbyPageTextBox.IntValue == 0)
                {
                    var alert = new NSAlert();
                    alert.AlertStyle = NSAlertStyle.Warning;
                    alert.MessageText = "Please enter a value greater than zero for Split by Page.";
                    alert.Icon = NSImage.ImageNamed(NSImageName.Caution);
                    alert.RunModal();
                    return;
                }
            }
            else if (splitbyPageRange.State == NSCellStateValue.On)
            {
            }
            else if (splitbySize.State == NSCellStateValue.On)
            {
                if (splitsizeTextBox.IntValue == 0)
                {
                    var alert = new NSAlert();
                    alert.AlertStyle = NSAlertStyle.Warning;
                    alert.MessageText = "Please enter a value greater than zero for Split by Size.";
                    alert.Icon = NSImage.ImageNamed(NSImageName.Caution);
                    alert.RunModal();
                    return;
                }
            }
            progressTab.Select(processTab);
            backButton.Enabled = true;
            stopButton.Hidden = false;
            stopButton.Enabled = true;
            initializingPnl.Hidden = false;
            progressPanel.Hidden = true;
            splitBtn.Hidden = true;
            stopButton.Hidden = false;
            splitbyEvenPages.Enabled = false;
            splitbyOddPages.Enabled = false;
            splitbyPage.Enabled = false;
            splitintoSinglePages.Enabled = false;
            splitbySize.Enabled = false;
            splitbyPageRange.Enabled = false;
            if (splitbyPage.State == NSCellStateValue.On)
            {
                splitbyPageTextBox.Enabled = false;
            }
            if (splitbyPageRange.State == NSCellStateValue.On)
            {
                fromPage.Enabled = false;
                toPage.Enabled = false;
                fromStepper.Enabled = false;
                toStepper.Enabled = false;
            }
            if (splitbySize.State == NSCellStateValue.On)
            {
                splitsizeTextBox.Enabled = false;
            }
            // The output folder is the chosen location plus a fixed prefix and the current time as
            // "dd-MM-yy HH-mm", so runs started in the same minute share a folder.
            variables.target = savingLocationbox.StringValue + "/BelvoTo_" + System.DateTime.Now.ToString("dd-MM-yy HH-mm");

            // IsBusy keeps a second click from starting the worker while a run is going.
            if (splitBgWorker.IsBusy == false)
            {
                splitBgWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Each split-mode handler turns its own option on and the other five off, and enables only
        /// its own inputs; the even-pages mode needs no input.
        /// </summary>
        partial void splitbyEvenPageAction(NSObject sender)
        {
            splitbyEvenPages.State = NSCellStateValue.On;
            splitbyOddPages.State = NSCellStateValue.Off;
            splitbyPage.State = NSCellStateValue.Off;
            splitbyPageRange.State = NSCellStateValue.Off;
            splitbySize.State = NSCellStateValue.Off;
            splitintoSinglePages.State = NSCellStateValue.Off;
            splitbyPageTextBox.Enabled = false;
            splitsizeTextBox.Enabled = false;
            toLabel.Enabled = false;
            toStepper.Enabled = false;
            toPage.Enabled = false;
            fromPage.Enabled = false;
            fromStepper.Enabled = false;

        }

        /// <summary>
        /// The odd-pages mode needs no input either.
        /// </summary>
        partial void splitbyOddPagesAction(NSObject sender)
        {
            splitbyEvenPages.State = NSCellStateValue.Off;
            splitbyOddPages.State = NSCellStateValue.On;
            splitbyPage.State = NSCellStateValue.Off;
            splitbyPageRange.State = NSCellStateValue.Off;
            splitbySize.State = NSCellStateValue.Off;
            splitintoSinglePages.State = NSCellStateValue.Off;
            splitbyPageTextBox.Enabled = false;
            splitsizeTextBox.Enabled = false;
            toLabel.Enabled = false;
            toStepper.Enabled = false;
            toPage.Enabled = false;
            fromPage.Enabled = false;
            fromStepper.Enabled = false;

        }

        /// <summary>
        /// Split by page: only the page number box is enabled.
        /// </summary>
        partial void splitbyPageAction(NSObject sender)
        {
            splitbyEvenPages.State = NSCellStateValue.Off;
            splitbyOddPages.State = NSCellStateValue.Off;
            splitbyPage.State = NSCellStateValue.On;
            splitbyPageRange.State = NSCellStateValue.Off;
            splitbySize.State = NSCellStateValue.Off;
            splitintoSinglePages.State = NSCellStateValue.Off;
            splitbyPageTextBox.Enabled = true;
            splitsizeTextBox.Enabled = false;
            toLabel.Enabled = false;
            toStepper.Enabled = false;
            toPage.Enabled = false;
            fromPage.Enabled = false;
            fromStepper.Enabled = false;

        }

        /// <summary>
        /// Split by range: both page boxes, their steppers and the "to" label are enabled.
        /// </summary>
        partial void splitbyRangeAction(NSObject sender)
        {
            splitbyEvenPages.State = NSCellStateValue.Off;
            splitbyOddPages.State = NSCellStateValue.Off;
            splitbyPage.State = NSCellStateValue.Off;
            splitbyPageRange.State = NSCellStateValue.On;
            splitbySize.State = NSCellStateValue.Off;
            splitintoSinglePages.State = NSCellStateValue.Off;
            splitbyPageTextBox.Enabled = false;
            splitsizeTextBox.Enabled = false;
            toLabel.Enabled = true;
            toStepper.Enabled = true;
            toPage.Enabled = true;
            fromPage.Enabled = true;
            fromStepper.Enabled = true;

        }

        /// <summary>
        /// Split by size: only the size box is enabled.
        /// </summary>
        partial void splitbySizeAction(NSObject sender)
        {
            splitbyEvenPages.State = NSCellStateValue.Off;
            splitbyOddPages.State = NSCellStateValue.Off;
            splitbyPage.State = NSCellStateValue.Off;
            splitbyPageRange.State = NSCellStateValue.Off;
            splitbySize.State = NSCellStateValue.On;
            splitintoSinglePages.State = NSCellStateValue.Off;
            splitbyPageTextBox.Enabled = false;
            splitsizeTextBox.Enabled = true;
            toLabel.Enabled = false;
            toStepper.Enabled = false;
            toPage.Enabled = false;
            fromPage.Enabled = false;
            fromStepper.Enabled = false;

        }

        /// <summary>
        /// Single pages: no input is needed.
        /// </summary>
        partial void splitintoSinglePagesAction(NSObject sender)
        {
            splitbyEvenPages.State = NSCellStateValue.Off;
            splitbyOddPages.State = NSCellStateValue.Off;
            splitbyPage.State = NSCellStateValue.Off;
            splitbyPageRange.State = NSCellStateValue.Off;
            splitbySize.State = NSCellStateValue.Off;
            splitintoSinglePages.State = NSCellStateValue.On;
            splitbyPageTextBox.Enabled = false;
            splitsizeTextBox.Enabled = false;
            toLabel.Enabled = false;
            toStepper.Enabled = false;
            toPage.Enabled = false;
            fromPage.Enabled = false;
            fromStepper.Enabled = false;

        }

        /// <summary>
        /// Copies the stepper value into the start page box, which is what the worker reads.
        /// </summary>
        partial void fromStepperAction(NSObject sender)
        {
            fromPage.DoubleValue = fromStepper.DoubleValue;
        }

        /// <summary>
        /// Copies the stepper value into the end page box.
        /// </summary>
        partial void toStepperAction(NSObject sender)
        {
            toPage.DoubleValue = toStepper.DoubleValue;
        }

        /// <summary>
        /// Opens the purchase page in the default browser through the shell.
        /// </summary>
        partial void buytoolbarclick(NSObject sender)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.pdftools.example/purchase-pdf-split-merge-for-mac.html") { UseShellExecute = true });
        }

        /// <summary>
        /// Opens the help pages in the default browser through the shell.
        /// </summary>
        partial void helpToolbarClick(NSObject sender)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://docs.pdftools.example/pdf-split-merge/") { UseShellExecute = true });
        }

        /// <summary>
        /// Removes the selected rows from both lists. SelectedRows yields ascending indexes, and
        /// each removal shifts later entries left, so the number already removed is subtracted:
        /// with rows 1 and 3 selected, row 1 goes first and the old row 3 is then removed at index
        /// 2.
        /// </summary>
        partial void removeButton_Click(NSObject sender)
        {
            var checkadded = FileList.SelectedRows;
            if (checkadded.Count == 0)
            {
                var removeAlert = new NSAlert();
                removeAlert.AlertStyle = NSAlertStyle.Informational;
                removeAlert.MessageText = "You have not selected any files or folders to remove";
                removeAlert.Icon = NSImage.ImageNamed(NSImageName.Caution);
                removeAlert.RunModal();
                return;
            }
            var count = 0;
            foreach (var item in checkadded)
            {
                variables.selectedPaths.RemoveAt(((int)item) - count);
                DataSource.SelectedFiles.RemoveAt(((int)item) - count);
                count++;
            }
            FileList.DataSource = DataSource;
            FileList.Delegate = new FileListDelegate(DataSource);
            FileList.ReloadData();
        }

        /// <summary>
        /// Clears both lists and rebinds the table, then disables the remove buttons, since nothing
        /// is left to remove.
        /// </summary>
        partial void removeallButton_Click(NSObject sender)
        {

            DataSource.SelectedFiles.Clear();
            FileList.DataSource = null;
            FileList.DataSource = DataSource;
            FileList.Delegate = new FileListDelegate(DataSource);
            variables.selectedPaths.Clear();
            removeallButton.Enabled = false;
            removeButton.Enabled = false;
        }

        /// <summary>
        /// Shows the about screen through its storyboard segue.
        /// </summary>
        partial void aboutToolbarClick(NSObject sender)
        {
            PerformSegue("aboutus", sender);
        }

        /// <summary>
        /// Asks for confirmation and then only sets the stop flag; the workers check it between
        /// files, so the current file finishes first.
        /// </summary>
        partial void stopButtonClick(NSObject sender)
        {
            var alert = new NSAlert()
            {
                MessageText = "Aborted",
                InformativeText = "Are you sure to want to stop the PDF merginng/splitting process?"
            };
            alert.AddButton("Ok");
            alert.AddButton("Cancel");

            var okCancel = alert.RunModal();
            // 1000 is the return value for the first added button, "Ok".
            if (okCancel == 1000)
            {
                variables.stopthread = true;
            }
        }

        partial void moreBtnClick(NSObject sender)
        {
            var noFilesAlert = new NSAlert();
            noFilesAlert.AlertStyle = NSAlertStyle.Informational;
            noFilesAlert.MessageText = "You have not selected any files or folders to remove";
            noFilesAlert.Icon = NSImage.ImageNamed(NSImageName.Caution);
            noFilesAlert.RunModal();
        }

        /// <summary>
        /// For a merge into an existing file this picks one PDF; for a new PDF it picks a folder.
        /// The choice goes into the destination box and is remembered for that option.
        /// </summary>
        partial void mergeDestinationBtnClick(NSObject sender)
        {
            if (mergeintoExistingChkBox.State == NSCellStateValue.On)
            {
                // Open file chooser dialogue box
                var fileChooser = new NSOpenPanel();

                fileChooser.Title = "Select PDF File";
                fileChooser.ShowsResizeIndicator = true;
                fileChooser.ShowsHiddenFiles = false;
                fileChooser.CanChooseDirectories = false;
                fileChooser.CanCreateDirectories = true;
                fileChooser.AllowsMultipleSelection = false;
                fileChooser.AllowedFileTypes = new string[] { "pdf" };

                if (fileChooser.RunModal() == 1)
                {
                    mergedestinationPathTextBox.StringValue = fileChooser.Url.RelativePath;
                    lastExistingPath = mergedestinationPathTextBox.StringValue;
                }
            }
            else if (NewPdfChkBox.State == NSCellStateValue.On)
            {
                var fileChooser = new NSOpenPanel()
                {
                    CanChooseDirectories = true,
                    CanChooseFiles = false,
                    CanCreateDirectories = true
                };
                if (fileChooser.RunModal() == 1)
                {
                    mergedestinationPathTextBox.StringValue = fileChooser.Url.RelativePath;
                    lastnewMergePath = mergedestinationPathTextBox.StringValue;
                }
            }

        }

        /// <summary>
        /// Checks the merge inputs, locks the options, sets variables.target and starts the merge
        /// worker and the progress timer.
        /// </summary>
        partial void mergeBtnClick(NSObject sender)
        {
            if (String.IsNullOrEmpty(mergedestinationPathTextBox.StringValue))
            {
                var noDestinationAlert = new NSAlert();
                noDestinationAlert.AlertStyle = NSAlertStyle.Informational;
                if (NewPdfChkBox.State == NSCellStateValue.On)
                {
                    noDestinationAlert.MessageText = "Please choose a destination path.";
                }
                else
                {
                    noDestinationAlert.MessageText = "Please select PDF file to merge into existing PDF.";
                }
                noDestinationAlert.RunModal();
                return;
            }
            // The range and size checks each lock their text box once its value is accepted.
            if (mergePDFPageRange.State == NSCellStateValue.On)
            {
                if (string.IsNullOrEmpty(mergePdfPageRangeTextbox.StringValue))
                {

                    var alert = new NSAlert();
                    alert.AlertStyle = NSAlertStyle.Informational;
                    alert.MessageText = "Please enter a value for Merge PDF by Page Range.";
                    alert.RunModal();
                    return;
                }
                else
                {
                    mergePdfPageRangeTextbox.Enabled = false;

                }
            }
            if (splitMergedPDF.State == NSCellStateValue.On)
            {
                if (string.IsNullOrEmpty(splitmergedTextBox.StringValue))
                {
                    var alert = new NSAlert();
                    alert.AlertStyle = NSAlertStyle.Informational;
                    alert.MessageText = "Please enter value for Split Merged PDF by file size.";
                    alert.RunModal();
                    return;
                }
                else
                {
                    splitmergedTextBox.Enabled = false;
                }

            }
            // Both option checkboxes stay locked until the merge completion handler enables them
            // again.
            splitMergedPDF.Enabled = false;
            mergePDFPageRange.Enabled = false;

            if (NewPdfChkBox.State == NSCellStateValue.On)
            {
                // A new merge writes into a fresh folder under the chosen one, named with a fixed
                // prefix and the time to the minute.
                variables.target = mergedestinationPathTextBox.StringValue + "/BelvoTo_" + DateTime.Now.ToString("dd-MM-yy HH-mm");
                dowork = true;
            }
            else if (mergeintoExistingChkBox.State == NSCellStateValue.On)
            {
                // For a merge into an existing file, the target is that file's own path.
                variables.target = mergedestinationPathTextBox.StringValue;
                variables.currentPDF = variables.target;
                // An encrypted existing file opens the password segue and copies
                // variables.password into existingPdfPass; dowork stays false, so this click does
                // not start the merge.
                if (IsPasswordProtected(variables.target))

                {
                    PerformSegue("test", sender);
                    existingPdfPass = variables.password;
                    dowork = false;
                }
                else
                {
                    dowork = true;
                }
            }
            if (dowork)
            {
                mergedProgressTab.Select(mergeProcessTab);
                backButton.Enabled = false;
                mergeBtn.Hidden = true;
                stopButton.Hidden = false;

                // The timer drives the merge progress display while the worker runs; the
                // completion handler stops it.
                variables.mergeTimer.Enabled = true;
                variables.mergeTimer.Start();

                if (!variables.mergeBgWorker.IsBusy)
                {
                    variables.mergeBgWorker.RunWorkerAsync();
                }
            }
            // Cleared so the next click decides afresh.
            dowork = false;
        }

        /// <summary>
        /// Enables the range box only while its checkbox is on.
        /// </summary>
        partial void mergePdfCheckBoxAction(NSObject sender)
        {
            mergePdfPageRangeTextbox.Enabled = mergePDFPageRange.State == NSCellStateValue.On;
            moreBtn.Enabled = true;
        }

        /// <summary>
        /// Shows the activation screen through its storyboard segue.
        /// </summary>
        partial void activareToolbarClick(NSObject sender)
        {
            PerformSegue("activation", sender);
        }

        public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
            base.PrepareForSegue(segue, sender);
            // A successful activation hides the Activate button.
            if (segue.DestinationController is ActivationViewController activation)
            {
                activation.HideActButton += (s, e) => activateToolBar.Hidden = true;
            }
        }

        /// <summary>
        /// Selects merge and clears split, so the two radio buttons stay exclusive.
        /// </summary>
        partial void mergePushButton(NSObject sender)
        {
            splitRadioButton.State = NSCellStateValue.Off;
            mergeradioButton.State = NSCellStateValue.On;
        }

        /// <summary>
        /// Selects split and clears merge.
        /// </summary>
        partial void splitPushButton(NSObject sender)
        {
            splitRadioButton.State = NSCellStateValue.On;
            mergeradioButton.State = NSCellStateValue.Off;
        }

        /// <summary>
        /// Enables the size box and moreBtn only while splitting the merged PDF is on.
        /// </summary>
        partial void splitmergePDFAction(NSObject sender)
        {
            splitmergedTextBox.Enabled = splitMergedPDF.State == NSCellStateValue.On;
            moreBtn.Enabled = splitMergedPDF.State == NSCellStateValue.On;
        }

        #endregion
    }
}

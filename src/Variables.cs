/*
 * Holds the data behind the file table and the app-wide static state. PDFInfo records one selected
 * PDF, and FileListDataSource owns the list and reports its length. FileListDelegate builds one
 * cell per column from the same list and writes edited passwords back into it. The variables class
 * is a set of static fields shared across controllers: the password dialog reads currentPDF, sets
 * password and mini, and starts mergeTimer and mergeBgWorker, while the activation dialog uses the
 * PIN seeds and config fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Timers;

namespace PDFSplitMerge
{
    /// <summary>
    /// Size is kept as display text for the "Size (KB)" column, and Password is the only field the
    /// table edits.
    /// </summary>
    public class PDFInfo
    {
        public string Path
        {
            get;set;
        }

        public string Size
        {
            get;set;
        }

        public string Password
        {
            get; set;
        }
        public string Tag
        {
            get; set;
        }
        public string PrimeSource
        {
            get; set;
        }
        public PDFInfo(string Path, string Size, string Password, string tag, string source)
        {
            this.Path = Path;
            this.Size = Size;
            this.Password = Password;
            this.Tag = tag;
            PrimeSource = source;
        }
        public PDFInfo()
        {

        }
    }
    public class FileListDataSource : AppKit.NSTableViewDataSource
    {
        public List<PDFInfo> SelectedFiles = new List<PDFInfo>();
        public FileListDataSource()
        {

        }
       
        public override nint GetRowCount(AppKit.NSTableView tableView)
        {
            return SelectedFiles.Count;
        }
    }

    public class FileListDelegate : AppKit.NSTableViewDelegate
    {
        private const string CellIdentifier = "paths";
        private FileListDataSource DataSource;

        public FileListDelegate(FileListDataSource datasource)
        {
            DataSource = datasource;


        }



        /// <summary>
        /// Cells are reused by the identifier "paths" plus the column title, so each column reuses
        /// its own kind of view, and the title also picks which PDFInfo field to show. A column
        /// with any other title gets whatever MakeView returned, which may be null.
        /// </summary>
        public override AppKit.NSView GetViewForItem(AppKit.NSTableView tableView, AppKit.NSTableColumn tableColumn, nint row)
        {

            AppKit.NSTextField view = (AppKit.NSTextField)tableView.MakeView(CellIdentifier + tableColumn.Title, this);
            switch (tableColumn.Title)
            {

                case "Selected Files":
                    if (view == null)
                    {
                        view = new AppKit.NSTextField();
                        view.Identifier = CellIdentifier + tableColumn.Title;
                        view.BackgroundColor = AppKit.NSColor.Clear;
                        view.Bordered = false;
                        view.Selectable = false;
                        view.Editable = false;

                    }
                    view.StringValue = DataSource.SelectedFiles[(int)row].Path;
                    break;
                case "Size (KB)":
                    if (view == null)
                    {
                        view = new AppKit.NSTextField();
                        view.Identifier = CellIdentifier + tableColumn.Title;
                        view.BackgroundColor = AppKit.NSColor.Clear;
                        view.Bordered = false;
                        view.Selectable = false;
                        view.Editable = false;
                    }
                    view.StringValue = DataSource.SelectedFiles[(int)row].Size;
                    break;

                case "Password (Optional)":

                    if (view == null)
                    {

                        // Password cells are the only editable ones. The EditingEnded handler is
                        // attached once, when the view is created, and reads view.StringValue at
                        // the moment editing ends, so it gets the final text.
                        view = new AppKit.NSSecureTextField();
                        view.Identifier = CellIdentifier + tableColumn.Title;
                        view.BackgroundColor = AppKit.NSColor.Clear;
                        view.Bordered = false;
                        view.Selectable = false;
                        view.Editable = true;
                        view.EditingEnded += (sender, e) => View_EditingEnded(view, e, view.StringValue, tableColumn, tableView);
                    }
                    view.StringValue = DataSource.SelectedFiles[(int)row].Password;
                    break;
            }


            return view;
        }
        /// <summary>
        /// The row is looked up from the view when editing ends, not captured at creation, because
        /// a reused view may now be showing a different row.
        /// </summary>
        void View_EditingEnded(object sender, EventArgs e, String text, AppKit.NSTableColumn col, AppKit.NSTableView table)
        {
            int rowselected = (int)table.RowForView((AppKit.NSView)sender);            
            DataSource.SelectedFiles[rowselected].Password = text;
        }

    }



    public class variables
    {
        public static string configbasepath;
        public static string configfilepath;
        public static string configfilepathwithname;
        public variables() { }
        public static bool loadFolders = false;
        public static bool loadFiles = false;
        public static bool splitMode = true;
        public static bool mergeMode = false;
        public static string source = null;
        public static string target = null;
        public static string savingOption = null;
        public static string password = null;
        public static string currentPDF = null;
        public static List<PDFInfo> selectedPaths = new List<PDFInfo>();

        public static bool isActivated = false;
        public static bool stopthread = false;
        /// <summary>
        /// These seeds are passed to getencryptedstring. A key matching PIN1, PIN2 or PIN3
        /// activates license type 2, 3 or 4.
        /// </summary>
        public static int PIN1 = 717;
        public static int PIN2 = 718;
        public static int PIN3 = 719;
        public static string lic_type = "Demo Version";
        public static string version = "v1.0";
        public static string logFile = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"/BelvoToPDFSplitMerge_Logs/SavingLog.txt";
        public static bool passwordBoxDismissed = false;
        public static int mini = 0;
        /// <summary>
        /// Shared with PasswordBoxController, which starts both once a password has been accepted.
        /// </summary>
        public static BackgroundWorker mergeBgWorker = new BackgroundWorker();
        public static Timer mergeTimer = new Timer();
        public static string productType = null;

        /// <summary>
        /// CreateConfigFile writes this name under configfilepath, and activate stages
        /// Config1.plist beside it.
        /// </summary>
        public static string configfile = "Config.plist";
        public static string configdir = "BelvoToPDFSplitMerge";
        /// <summary>
        /// Passed to Security.Encrypt for every line of the config file.
        /// </summary>
        public static string encdeckey = "ENCRYPTION_KEY_PLACEHOLDER";
        public static string seckey = "SECURITY_KEY_PLACEHOLDER";
        public static string personalsplitProductName = "BelvoTo PDF Split for Mac - Personal License";
        public static string personalmergeProductName = "BelvoTo PDF Merge for Mac - Personal License";
        public static string businessProductName = "BelvoTo PDF Split and Merge for Mac - Business License";
        public static string demoProductName = "BelvoTo PDF Split and Merge for Mac - Demo Version";




     
    }
}

/*
 * Three AppKit view controllers run as modal dialogs and share state with the rest of the app
 * through the static fields of variables. The password dialog tests a typed password by opening
 * variables.currentPDF with iTextSharp, stores an accepted one in variables.password, and on
 * disappearing restarts the shared merge timer and background worker. The activation dialog hashes
 * the entered email with each of three PIN seeds and compares the result to the upper-cased
 * license key. A match writes an encrypted config file through createconfigwithkey,
 * CreateConfigFile and AddEntryInToConfigFile, then raises HideActButton.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Timers;
using AppKit;
using Foundation;
using iTextSharp.text.pdf;

namespace PDFSplitMerge
{
    [Register("PasswordBoxController")]
    public partial class PasswordBoxController : NSViewController
    {
        public PasswordBoxController(IntPtr handle) : base(handle)
        {

        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            this.Title = "BelvoTo PDF Split and Merge for Mac";         
            // variables.currentPDF must be set before the dialog loads, because okButtonClick also
            // opens this file to test the password.
            pdfFileLbl.StringValue = variables.currentPDF;

        }


        /// <summary>
        /// Tests a password by opening the PDF with it and closing the reader at once. Only a
        /// BadPasswordException counts as a wrong password, so other failures, such as a missing or
        /// damaged file, propagate to the caller instead of returning false.
        /// </summary>
        public static bool IsPasswordValid(string pdfFullname, byte[] password)
        {
            try
            {
                new PdfReader(pdfFullname, password).Close();
                return true;
            }
            catch (iTextSharp.text.pdf.BadPasswordException)
            {
                return false;
            }
        }


        /// <summary>
        /// Runs after both OK and Skip. The merge restarts only when variables.password is
        /// non-null, so Skip restarts it only if a password was stored earlier.
        /// </summary>
        public override void ViewDidDisappear()
        {
            base.ViewDidDisappear();

            if (variables.password != null)
            {
                variables.mergeTimer.Enabled = true;
                variables.mergeTimer.Start();
                // RunWorkerAsync throws InvalidOperationException while the worker is busy, so
                // this check stops a second dismissal from failing.
                if (!variables.mergeBgWorker.IsBusy)
                {
                    variables.mergeBgWorker.RunWorkerAsync();
                }

            }


        }

        partial void okButtonClick(NSObject sender)
        {
            if (!string.IsNullOrEmpty(passwordTextBox.StringValue))
            {
                // PdfReader takes the password as bytes, so the text is UTF-8 encoded here, but
                // the plain string is what gets stored afterwards.
                if (!IsPasswordValid(variables.currentPDF, System.Text.Encoding.UTF8.GetBytes(passwordTextBox.StringValue)))
                {
                    NSAlert alert = new NSAlert
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        MessageText = "Password is invalid, enter correct password."
                    };
                    alert.RunModal();
                    return;
                }
                // The password is stored only after it has opened the PDF, so a non-null value
                // seen in ViewDidDisappear has passed this check. mini is set to 1 at the same
                // time.
                variables.password = passwordTextBox.StringValue;
                variables.mini = 1;
                DismissViewController(this);
            }
            else
            {
                NSAlert alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Informational,
                    MessageText = "Please enter password for " + variables.currentPDF + " file."
                };
                alert.RunModal();
            }

        }

        /// <summary>
        /// Closes without changing variables.password or variables.mini.
        /// </summary>
        partial void skipButtonClick(NSObject sender)
        {
            DismissViewController(this);
        }
    }
    [Register("AboutUsViewController")]
    public partial class AboutUsViewController : NSViewController
    {
        private NSViewController _presentor;

        public NSViewController Presentor
        {
            get
            {
                return _presentor;
            }
            set
            {
                _presentor = value;
            }
        }
        private NSWindow window = new NSWindow();
        public AboutUsViewController(IntPtr handle) : base(handle)
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();


            this.Title = "About BelvoTo PDF Split & Merge for Mac";
        }


        /// <summary>
        /// Hides the window's close button so the dialog can be closed only through closeBtn. Any
        /// exception from finding the window or its button is swallowed, so the view still appears.
        /// </summary>
        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            try
            {
                this.View.Window.StandardWindowButton(NSWindowButton.CloseButton).Hidden = true;
            }
            catch
            {

            }




        }

        partial void closeBtnClick(NSObject sender)
        {


            DismissViewController(this);
        }

        partial void emailLinkAction(NSObject sender)
        {
           
                // UseShellExecute passes the mailto URI to the system's default handler instead of
                // trying to run it as an executable.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(@"mailto:support@vendor.example") { UseShellExecute = true });
            
        }

        partial void websiteLinkAction(NSObject sender)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(@"https://www.vendor.example/") { UseShellExecute = true });

        }
    }
    [Register("ActivationViewController")]
    public partial class ActivationViewController : NSViewController
    {
        /// <summary>
        /// Invoked by RaiseHideActButton after a successful activation; if no handler is attached,
        /// the call is skipped.
        /// </summary>
        public EventHandler HideActButton;
        public ActivationViewController(IntPtr handle) : base(handle)
        {
        }
        internal void RaiseHideActButton()
        {
            if (this.HideActButton != null)
            {
                this.HideActButton(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Derives the expected license key from an email and a seed. Each UTF-16 character is
        /// XORed with the seed's low 16 bits, the result is UTF-8 encoded and MD5 hashed, and the
        /// hash is returned as 32 upper-case hex digits. Example: with seed 717, 'a' (97) becomes
        /// 97 ^ 717 = 684, which UTF-8 encodes as two bytes. The email is not trimmed or
        /// case-folded, so a change in case gives a different key.
        /// </summary>
        public string getencryptedstring(string strEmailAdd, int iHashCode)
        {
            string strHashCode;
            char chtemp = (char)iHashCode;
            int iLength = strEmailAdd.Length;
            char[] chStringToEncrypt = new char[iLength];
            for (int index = 0; index < iLength; index++)
            {
                chStringToEncrypt[index] = (char)(strEmailAdd[index] ^ chtemp);
            }
            byte[] bytTemp = System.Text.Encoding.UTF8.GetBytes(chStringToEncrypt);
            strHashCode = this.GetMD5Hash(bytTemp);
            // GetMD5Hash returns "" only when hashing threw. The "" returned here can never match,
            // because applubuttonClick rejects an empty license key before hashing.
            if (strHashCode.Length <= 0)
            {
                NSAlert alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Critical,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = "Error in product activation."
                };
                alert.RunModal();

                return "";
            }
            return strHashCode;
        }
        /// <summary>
        /// Writes the config for iLicType, then shows success and fires HideActButton. With no
        /// existing config, the file is created directly. Otherwise the new content is written to
        /// Config1.plist first, the current file is renamed to .bkp, and Config1.plist is moved
        /// into its place, so the previous config stays as a backup.
        /// </summary>
        public void activate(int iLicType)
        {
            //check for Config.plist file
            if (File.Exists(variables.configfilepathwithname) == false)
            {
                if (createconfigwithkey(variables.configfile, iLicType) == 1)
                {
                    return;
                }
            }
            else
            {
                if (createconfigwithkey("Config1.plist", iLicType) == 0)
                {
                    try
                    {
                        // File.Move throws when the destination exists, so a backup left by an
                        // earlier activation is deleted before the current config is renamed.
                        if (File.Exists(variables.configfilepathwithname + ".bkp"))
                        {
                            File.Delete(variables.configfilepathwithname + ".bkp");
                        }
                    }
                    catch
                    {
                        return;
                    }
                    File.Move(variables.configfilepathwithname, variables.configfilepathwithname + ".bkp");
                    // CreateConfigFile wrote the staged file to configfilepath + "/Config1.plist",
                    // and that file now takes the freed config path.
                    if (File.Exists(variables.configfilepathwithname) == false)
                    {
                        File.Move(variables.configfilepath + "/Config1.plist", variables.configfilepathwithname);
                    }
                    else
                    {
                        // If the config path is still occupied after the rename, the file there is
                        // deleted and rewritten directly. A failure in either step ends with an
                        // alert and no activation.
                        try
                        {
                            System.IO.File.Delete(variables.configfilepathwithname);
                        }
                        catch
                        {
                            NSAlert alert = new NSAlert
                            {
                                AlertStyle = NSAlertStyle.Warning,
                                MessageText = "Error in product activation.",
                                Icon = NSImage.ImageNamed(NSImageName.Caution),
                            };
                            alert.RunModal();

                            return;
                        }
                        if (createconfigwithkey(variables.configfile, iLicType) != 0)
                        {
                            NSAlert alert = new NSAlert
                            {
                                AlertStyle = NSAlertStyle.Warning,
                                MessageText = "Error in product activation.",
                                Icon = NSImage.ImageNamed(NSImageName.Caution),
                            };
                            alert.RunModal();
                            return;
                        }
                    }
                }
            }
            NSAlert alert1 = new NSAlert
            {
                AlertStyle = NSAlertStyle.Informational,
                Icon = NSImage.ImageNamed(NSImageName.Apple),
                MessageText = "Your product activation is successful."
            };
            alert1.RunModal();
            

            RaiseHideActButton();
            DismissViewController(this);

        }

        /// <summary>
        /// "X2" gives two upper-case hex digits per byte, so 0x0A becomes "0A" and the 16-byte
        /// digest becomes 32 characters. Upper case matches the key that applubuttonClick
        /// upper-cases. Any exception is logged and yields "".
        /// </summary>
        public string GetMD5Hash(byte[] byteInput)
        {
            try
            {

                System.Security.Cryptography.MD5 md5Hash = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] hashBytes = md5Hash.ComputeHash(byteInput);
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("X2"));
                }
                return sb.ToString();

            }
            catch (Exception exc)
            {
                string strErrMsg = String.Format("{0} exception caught", exc);
                Log.WriteErrorLog(" " + strErrMsg + " in activateDlg.GetHashByte");
                return "";
            }
        }
        /// <summary>
        /// Gives the same hex MD5 as the byte overload, but the input is ASCII-encoded, so each
        /// non-ASCII character becomes '?' before hashing. Failures return "" without logging.
        /// </summary>
        public string GetMD5Hash(string strInput)
        {
            try
            {
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                byte[] bytTmp = encoding.GetBytes(strInput);


                System.Security.Cryptography.MD5 md5Hash = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] hashBytes = md5Hash.ComputeHash(bytTmp);
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("X2"));
                }
                return sb.ToString();
            }
            catch
            {
                return "";
            }
        }



        /// <summary>
        /// Returns 0 on success and 1 on failure. It creates strFile with its header line, then
        /// appends the encrypted product line. iLicType 1 to 4 gives "ProType:1" to "ProType:4";
        /// any other value appends Security.Encrypt of an empty string.
        /// </summary>
        public int createconfigwithkey(string strFile, int iLicType)
        {
            try
            {
                if (CreateConfigFile(strFile) == 1)
                {
                    NSAlert alert = new NSAlert
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        MessageText = "Error in product activation.",
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                    };
                    alert.RunModal();
                    return 1;
                }
                string strtemp = "";
                // The switch below has no case for 1, so type 1 keeps the value set here.
                if (iLicType == 1)
                {
                    strtemp = "ProType:1";

                }
                switch (iLicType)
                {
                    case 2:
                        {
                            strtemp = "ProType:2";
                            break;
                        }
                    case 3:
                        {
                            strtemp = "ProType:3";
                            break;
                        }
                    case 4:
                        {
                            strtemp = "ProType:4";
                            break;
                        }


                }
                if (AddEntryInToConfigFile(strFile, strtemp) == 1)
                {
                    NSAlert alert = new NSAlert
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        MessageText = "ErrorCode006: Error in product activation.",
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                    };
                    alert.RunModal();
                    return 1;
                }

                return 0;
            }
            catch
            {
                return 1;
            }
        }

        /// <summary>
        /// Creates configfilepath if it is missing. FileMode.Create truncates an existing file, so
        /// on success the file holds only the encrypted header built from variables.configdir.
        /// Returns 1 on any exception.
        /// </summary>
        public int CreateConfigFile(string strFileName)
        {
            try
            {
                {
                    if (Directory.Exists(variables.configfilepath) == false)
                    {
                        Directory.CreateDirectory(variables.configfilepath);
                    }
                    FileStream fs = new FileStream(variables.configfilepath + "/" + strFileName, FileMode.Create, FileAccess.ReadWrite);
                    StreamWriter writer = new StreamWriter(fs);
                    //encrypted value
                    string strEncry = Security.Encrypt(variables.configdir + " config File", variables.encdeckey);
                    writer.WriteLine(strEncry);
                    writer.Close();
                    fs.Close();
                }
            }
            catch
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// FileMode.Append creates the file if it is missing and positions at its end, adding one
        /// encrypted line. Returns 0 on success and 1 on any exception.
        /// </summary>
        public int AddEntryInToConfigFile(string strFileName, string strData)
        {
            try
            {
                {
                    FileStream fs1 = new FileStream(variables.configfilepath + "/" + strFileName, FileMode.Append, FileAccess.Write);
                    StreamWriter writer = new StreamWriter(fs1);
                    //encrypted value
                    string strEncry = Security.Encrypt(strData, variables.encdeckey);
                    writer.WriteLine(strEncry);
                    writer.Close();
                    fs1.Close();
                }
            }
            catch
            {
                return 1;
            }
            return 0;
        }


        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            this.Title = "Activate - BelvoTo PDF Split and Merge for Mac";
        }

        partial void applubuttonClick(NSObject sender)
        {
            string StrPin = "";
            string StrConfm = "";

            string strEmailAdd = emailAddress.StringValue;
            // Only the length is checked, so an email made of spaces passes and is hashed as
            // typed.
            if (strEmailAdd.Length <= 0)
            {
                NSAlert alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = "Email Address is missing.",
                    InformativeText = "Please enter email address and proceed"
                };
                alert.RunModal();
                return;
            }
            string strLicKey = licenseKey.StringValue;
            if (strLicKey.Length <= 0)
            {
                NSAlert alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = "License Key is missing.",
                    InformativeText = "Please enter license key and proceed"
                };
                alert.RunModal();
                return;
            }

            // Upper-casing lets a key typed in lower case still match the upper-case hex from
            // GetMD5Hash.
            string strLicenseKey = strLicKey.ToUpper();

            // The seeds are tried in order, and the first match sets the license type: PIN1 gives
            // 2, PIN2 gives 3, PIN3 gives 4. Type 1 is never requested here.
            StrPin = getencryptedstring(strEmailAdd, variables.PIN1);
            StrConfm = strLicenseKey;

            if (StrPin == StrConfm)
            {
                activate(2);

                return;
            }

            StrPin = getencryptedstring(strEmailAdd, variables.PIN2);
            if (StrPin == StrConfm)
            {
                activate(3);
                return;
            }
            StrPin = getencryptedstring(strEmailAdd, variables.PIN3);
            if (StrPin == StrConfm)
            {
                activate(4);

                return;
            }


            NSAlert alert4 = new NSAlert
            {
                AlertStyle = NSAlertStyle.Warning,
                Icon = NSImage.ImageNamed(NSImageName.Caution),
                MessageText = "Activation Failed",
                InformativeText = "Wrong Email ID or License Key. Please enter correct details"
            };
            alert4.RunModal();
        }

        partial void cancelButtonClick(NSObject sender)
        {
            DismissViewController(this);
        }
    }
}

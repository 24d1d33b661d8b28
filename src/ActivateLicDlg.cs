/*
 * Runs license activation in a dialog. ApplyButtonClick checks that an email and key were entered,
 * derives the expected key from the email with GetEncryptedEmail, and compares it with the
 * uppercased entry. On a match it calls ActivateLic, which writes a config file whose lines are
 * each encrypted with Security.Encrypt. ViewWillAppear computes the config folder and file paths,
 * so it must run before ActivateLic or the config-file helpers; until then those path fields are
 * null. Helpers return 0 for success and 1 for failure and show modal alerts with error codes; on
 * success HideActButton fires and Presentor dismisses the dialog.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;


using Foundation;
using AppKit;
using ObjCRuntime;

namespace MacMBoxExport
{
    public partial class ActivateLicDlg : NSViewController
    {
        /// <summary>
        /// Set in ViewWillAppear as the user's home folder, the product folder under it, and the
        /// config file inside that folder; e.g. home /Users/a gives /Users/a + "/" + PRODUCTNAMEDIR
        /// + "/" + CONFIGFILE.
        /// </summary>
        string strConfigBasePath;
        string CONFIGFILEPATH;
        string CONFIGFILENAMEWITHPATH;

        private NSViewController _presentor;
        public NSViewController Presentor
        {
            get { return _presentor; }
            set { _presentor = value; }
        }

        /// <summary>
        /// Raised after a successful activation so the presenting code can react, for instance by
        /// hiding its activate button; it is a public delegate field, so subscribers add handlers
        /// to it directly.
        /// </summary>
        public EventHandler HideActButton;

        #region Constructors

        // Called when created from unmanaged code
        public ActivateLicDlg(IntPtr handle) : base(handle)
        {
            
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            try
            {
                ProdNameLabelText.StringValue = Constants.PRODUCTNAMEFORIMAGE1;
                if (View.Window != null)
                    View.Window.StandardWindowButton(NSWindowButton.ZoomButton).Hidden = true;
                strConfigBasePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                CONFIGFILEPATH = strConfigBasePath + "/" + Constants.PRODUCTNAMEDIR;
                CONFIGFILENAMEWITHPATH = CONFIGFILEPATH + "/" + Constants.CONFIGFILE;
            }
            catch (Exception exx)
            {
                String strExp = String.Format("{0} exception caught", exx);
                Log.WriteErrorLog(" " + strExp + " in ActivateLicDlg.ViewWillAppear");
            }
        }

        /// <summary>
        /// Invoking a delegate with no handlers would throw, hence the null check; handlers receive
        /// this dialog as sender and empty event arguments.
        /// </summary>
        internal void RaiseHideActButton()
        {
            if (HideActButton != null)
                HideActButton(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hashes the bytes with MD5 and renders each of the 16 result bytes as two uppercase hex
        /// digits, giving 32 characters; e.g. the byte 0x0A becomes "0A". Any exception is logged
        /// and yields an empty string, which GetEncryptedEmail treats as failure.
        /// </summary>
        public String GetMD5Hash(byte[] byteInput)
        {
            try
            {
                MD5 md5Hasher;
                byte[] hashBytes;

                md5Hasher = MD5.Create();

                // Compute the hash of the input bytes.
                hashBytes = md5Hasher.ComputeHash(byteInput);

                // Create a new Stringbuilder to collect the bytes
                // and create a string.
                StringBuilder sBuilder = new StringBuilder();

                // Loop through each byte of the hashed data 
                // and format each one as a hexadecimal string.
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sBuilder.Append(hashBytes[i].ToString("X2"));
                }

                // Return the hexadecimal string.
                return sBuilder.ToString();
            }
            catch (Exception ex)
            {
                string strExp = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strExp + " in ActivateLicDlg.GetHashByte");
                return "";
            }
        }

        /// <summary>
        /// Works like the byte overload but first encodes the text as ASCII, so characters above
        /// 127 become '?' before hashing.
        /// </summary>
        public String GetMD5Hash(String strInput)
        {
            try
            {
                MD5 md5Hasher;
                byte[] hashBytes;
                byte[] inputBytes;

                // Convert the input string to a byte array and compute the hash.
                inputBytes = Encoding.ASCII.GetBytes(strInput);
                md5Hasher = MD5.Create();
                hashBytes = md5Hasher.ComputeHash(inputBytes);

                // Create a new Stringbuilder to collect the bytes
                // and create a string.
                StringBuilder sBuilder = new StringBuilder();

                // Loop through each byte of the hashed data 
                // and format each one as a hexadecimal string.
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sBuilder.Append(hashBytes[i].ToString("X2"));
                }

                // Return the hexadecimal string.
                return sBuilder.ToString();
            }
            catch (Exception ex)
            {
                string strExp = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strExp + " in ActivateLicDlg.GetHashStr");
                return "";
            }
        }

        /// <summary>
        /// Builds the expected license key for an email: each character is XORed with iHashCode,
        /// and the resulting characters are UTF-8 encoded and hashed with GetMD5Hash. For example,
        /// with iHashCode 866 the character 'a' (97) becomes 771, which UTF-8 stores as two bytes,
        /// so the byte count hashed can exceed the email's length.
        /// </summary>
        public string GetEncryptedEmail(string strEmailAdd, int iHashCode)
        {
            // Convert.ToChar throws OverflowException if iHashCode is negative or above 65535;
            // that exception is not caught here and reaches the caller.
            char cHashCode = Convert.ToChar(iHashCode);
            int iAddLen = strEmailAdd.Length;
            char[] cArray = new char[iAddLen];

            for (int i = 0; i < iAddLen; i++)
            {
                // XORing two chars yields an int; it stays within 16 bits because both operands
                // do, so converting it back to char cannot overflow.
                cArray[i] = Convert.ToChar(strEmailAdd[i] ^ cHashCode);
            }

            byte[] byteArray = Encoding.UTF8.GetBytes(cArray);
            string encmail = GetMD5Hash(byteArray);

            // An empty hash means GetMD5Hash failed; the user sees ErrorCode003, and the empty
            // result can never equal the non-empty key that ApplyButtonClick requires.
            if (encmail.Length <= 0)
            {
                NSAlert alertLicErr = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = "Activation",
                    InformativeText = "ErrorCode003: Error in product activation."
                };
                alertLicErr.RunModal();
                return "";
            }

            return encmail;
        }

        /// <summary>
        /// Writes the license type into the config file. With no existing config, it creates
        /// Config.plist directly. Otherwise it builds Config1.plist beside the current file, moves
        /// the current file to a .bkp backup, and renames Config1.plist into its place, so the old
        /// file is kept until the new one is written. The success alert, the HideActButton event
        /// and the dismissal follow on every path that does not return early.
        /// </summary>
        public void ActivateLic(int iLicType)
        {
            if (!File.Exists(CONFIGFILENAMEWITHPATH))
            {
                // A result of 1 means the helper has already shown an error alert, so the method
                // stops without the success message.
                if (CreateNewConfigFileWithLicKey(Constants.CONFIGFILE, iLicType) == 1)
                    return;
            }
            else
            {
                if (CreateNewConfigFileWithLicKey("Config1.plist", iLicType) == 0)
                {
                    try
                    {
                        // File.Move throws if the destination exists, so any earlier backup is
                        // removed first; if that delete fails, the error is logged and activation
                        // stops without an alert.
                        if (File.Exists(CONFIGFILENAMEWITHPATH + ".bkp"))
                            File.Delete(CONFIGFILENAMEWITHPATH + ".bkp");
                    }
                    catch (Exception ex)
                    {
                        String strExp = String.Format("{0} exception caught", ex);
                        Log.WriteErrorLog(" " + strExp + " in ActivateLicDlg.Apply");
                        return;
                    }

                    File.Move(CONFIGFILENAMEWITHPATH, CONFIGFILENAMEWITHPATH + ".bkp");

                    // After the move the original path should be free; if a file is still there,
                    // it is deleted and Config.plist is rebuilt from scratch instead of renaming
                    // Config1.plist.
                    if (!File.Exists(CONFIGFILENAMEWITHPATH))
                    {
                        File.Move(CONFIGFILEPATH + "/Config1.plist", CONFIGFILENAMEWITHPATH);
                    }
                    else
                    {
                        try
                        {
                            File.Delete(CONFIGFILENAMEWITHPATH);
                        }
                        catch (Exception ex)
                        {
                            String strExp1 = String.Format("{0} exception caught", ex);
                            NSAlert alertActErr = new NSAlert()
                            {
                                AlertStyle = NSAlertStyle.Warning,
                                MessageText = "Activation",
                                Icon = NSImage.ImageNamed(NSImageName.Caution),
                                InformativeText = "ErrorCode011: Error in product activation."
                            };
                            alertActErr.RunModal();
                            return;
                        }

                        if (CreateNewConfigFileWithLicKey(Constants.CONFIGFILE, iLicType) != 0)
                        {
                            NSAlert alertActErr = new NSAlert()
                            {
                                AlertStyle = NSAlertStyle.Warning,
                                MessageText = "Activation",
                                Icon = NSImage.ImageNamed(NSImageName.Caution),
                                InformativeText = "ErrorCode007: Error in product activation"
                            };
                            alertActErr.RunModal();
                            return;
                        }
                    }
                }
            }

            NSAlert alertActSuccess = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Informational,
                MessageText = "Activation",
                Icon = NSImage.ImageNamed(NSImageName.InfoTemplate),
                InformativeText = "Your product activation is successful."
            };
            alertActSuccess.RunModal();
            RaiseHideActButton();
            Presentor.DismissViewController(this);
        }

        /// <summary>
        /// Creates strFile with its encrypted header line and appends one encrypted "PType:n" line
        /// for iLicType 1, 2 or 3; any other type appends the encrypted form of an empty string.
        /// Returns 0 on success, and 1 after showing ErrorCode005 or ErrorCode006 or after logging
        /// an exception.
        /// </summary>
        public int CreateNewConfigFileWithLicKey(String strFile, int iLicType)
        {
            try
            {
                if (CreateConfigFile(strFile) == 1)
                {
                    NSAlert alertActErr = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        MessageText = "Activation",
                        InformativeText = "ErrorCode005: Error in product activation."
                    };
                    alertActErr.RunModal();
                    return 1;
                }

                string strAddData = "";

                if (iLicType == 1)
                {
                    strAddData = "PType:1";
                }
                else if (iLicType == 2)
                {
                    strAddData = "PType:2";
                }
                else if (iLicType == 3)
                {
                    strAddData = "PType:3";
                }

                if (AddEntryInToConfigFile(strFile, strAddData) == 1)
                {
                    NSAlert alertActErr = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        MessageText = "Activation",
                        InformativeText = "ErrorCode006: Error in product activation."
                    };
                    alertActErr.RunModal();
                    return 1;
                }
                return 0;
            }
            catch (Exception ex)
            {
                String strExp = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strExp + " in ActivateLicDlg.CreateNewConfigFileWithLicKey");
                return 1;
            }
        }

        /*  0 - Success else Error */
        /*WRITING CONFIG FILE*/
        public int CreateConfigFile(String strFileName)
        {
            // The folder is created first because FileStream does not create missing folders;
            // FileMode.Create truncates any existing file, so the file starts with only the
            // encrypted header built from PRODUCTNAMEDIR plus " config File".
            try
            {
                /*Create Product Directory*/
                if (!Directory.Exists(CONFIGFILEPATH))
                    Directory.CreateDirectory(CONFIGFILEPATH);

                FileStream fs = new FileStream(CONFIGFILEPATH + "/" + strFileName, FileMode.Create, FileAccess.ReadWrite);
                StreamWriter sw = new StreamWriter(fs);
                String strAddData = Security.Encrypt(Constants.PRODUCTNAMEDIR + " config File", Constants.ENC_DEC_KEY);
                sw.WriteLine(strAddData);
                // Closing the writer flushes the buffered line to disk before the method returns
                // 0.
                sw.Close();
                fs.Close();
                return 0;
            }
            catch (Exception ex)
            {
                String strExp = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strExp + " in ActivateLicDlg.CConfig");
                return 1;
            }
        }

        /*  0 - Success else Error */
        /*UPDATE ENTRY IN CONFIG FILE*/
        public int AddEntryInToConfigFile(String strFileName, String strData)
        {
            try
            {
                // FileMode.Append creates the file if it is missing and positions writes at the
                // end, so each call adds one encrypted line after the existing content.
                FileStream fs = new FileStream(CONFIGFILEPATH + "/" + strFileName, FileMode.Append, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);
                String strAddData = Security.Encrypt(strData, Constants.ENC_DEC_KEY);
                sw.WriteLine(strAddData);
                sw.Close();
                fs.Close();
                return 0;
            }
            catch (Exception ex)
            {
                String strExp = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strExp + " in ActivateLicDlg.AConfig");
                return 1;
            }
        }

        /*Read Entry From Config.plist File*/
        public String ReadEntryFromConfigFile(String strFileName, String strDataToRead)
        {
            // Decrypts lines in order and, for the first one containing strDataToRead, returns the
            // text after the first strDataToRead.Length characters; e.g. line "PType:2" with key
            // "PType:" gives "2". Returns "" if no line matches, and "1" after an error alert if
            // the file cannot be read.
            String strReadData = "";
            try
            {
                StreamReader sr = new StreamReader(new FileStream(CONFIGFILEPATH + "/" + strFileName, FileMode.Open, FileAccess.Read));
                String line;

                while ((line = sr.ReadLine()) != null)
                {
                    String strData = Security.Decrypt(line, Constants.ENC_DEC_KEY);

                    if (strData.Contains(strDataToRead))
                    {
                        strReadData = strData.Substring(strDataToRead.Length);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                String strExp = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strExp + " in ActivateLicDlg.RConfig");

                NSAlert configNotFound = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = "Activation",
                    InformativeText = "Product config file is missing. " + strExp
                };
                configNotFound.RunModal();
                strReadData = "1";
            }

            return strReadData;
        }

        #endregion

        /// <summary>
        /// Checks that both fields are filled, then compares the uppercased key with the key
        /// derived from the email; a match activates with license type 2, which is written as
        /// "PType:2". Exceptions from key derivation or file moves end in this catch and are only
        /// logged.
        /// </summary>
        partial void ApplyButtonClick(NSObject sender)
        {
            try
            {
                string email = EmailText.StringValue;

                if (email.Length <= 0)
                {
                    NSAlert alertMEmail = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        MessageText = "Activation",
                        InformativeText = "Email id is missing. Please enter Email id."
                    };

                    alertMEmail.RunModal();
                    return;
                }

                string licKey = LicText.StringValue;

                if (licKey.Length <= 0)
                {
                    NSAlert alertMLicKey = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        MessageText = "Activation",
                        InformativeText = "License key is missing. Please enter License key."
                    };
                    alertMLicKey.RunModal();
                    return;
                }

                // Uppercasing ignores the case the user typed, since GetMD5Hash produces uppercase
                // hex; the email is used exactly as entered, so extra spaces or different letter
                // case change the derived key.
                string strLicKey = licKey.ToUpper();
                string strEncGenLicKey = GetEncryptedEmail(email, Constants.HASHCODE1);

                if (strEncGenLicKey == strLicKey)
                {
                    ActivateLic(2);
                }
                else
                {
                    NSAlert alertWELicKey = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        MessageText = "Activation",
                        InformativeText = "Wrong Email id or License key. Please enter the correct details."
                    };

                    alertWELicKey.RunModal();
                }
            }
            catch(Exception exp)
            {
                String strExp = string.Format("{0} exception caught", exp);
                Log.WriteErrorLog(" " + strExp + " in ActivateLicDlg.Apply1");
            }
        }

        /// <summary>
        /// Closes the dialog without activating; Presentor must already have been assigned by the
        /// presenting code.
        /// </summary>
        partial void OKButtonClick(NSObject sender)
        {
            Presentor.DismissViewController(this);
        }
    }
}

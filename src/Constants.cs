/*
 * Holds application-wide settings as public static fields: product names and labels shown in
 * dialogs, the folder and config file names used to build the config path, web addresses opened by
 * the about dialog, the key passed to Security.Encrypt and Decrypt, and the number used to derive
 * license keys. The fields are writable statics, so any code can change them at runtime.
 */
using System;
using System.Collections.Generic;

namespace MacMBoxExport
{
    public class Constants
    {
        public Constants()
        {
        }

        public static string PRODUCTNAME = "TalsaTix PST Password Remover v1.0.2";
        public static string PRODUCTNAMEDEMO = "TalsaTix PST Password Remover v1.0.2 (Demo)";
        public static string PRODUCTNAMEDIR = "PSTUnlock";
        public static string PRODUCTNAMEFORIMAGE1 = "TalsaTix PST Password Remover";
        public static string PRODUCTNAMEFORIMAGE2 = "Add and remove PST password";
        public static string FILEEXT = "pst";
        public static string CONFIGFILE = "Config.plist";
        public static string WEBSITE = "https://www.vendor.example";
        public static string HELPURL = "https://www.vendor.example/pst/password-recovery";
        public static string SUPPORTURL = "https://www.vendor.example/support.html";
        public static string BUYURL = "https://www.vendor.example/pst/password-recovery";
        public static string ABOUTUS_VERSION = "TalsaTix PST Password Remover Version 1.0.2";
        public static string ABOUTUS_COPYRIGHT = "Copyright (C) 2022 TalsaTix";
        public static string SECURITY_KEY = "PSTUnlock";
        public static int HASHCODE1 = 866;

        public static string STANDARD_PRODUCTNAME = "TalsaTix PST Password Remover v1.0.2 (Standard)";
        public static string PRO_PRODUCTNAME = "TalsaTix PST Password Remover v1.0.2 (PRO)";

        public static string ENC_DEC_KEY = "PSTUnlock";
        /// <summary>
        /// Shared password list indexed like the rows of the first tab's table; Tab1UTableDelegate
        /// writes an edited password to the same index, so the list needs an entry for every row.
        /// </summary>
        public static List<String> inputListUPass = new List<string>();

        public static String TAB3_TB_HELP_TEXT = "Thunderbird is not installed on this system. Converted messages will be stored in your selected destination path. Please select the desired destination.";
    }
}

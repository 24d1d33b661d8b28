/*
 * Serves as a static sink for error text. The folder is the user's profile joined by '/' with
 * Constants.PRODUCTNAMEDIR, and CreateDirectory leaves an existing folder as it is.
 */
using System;
using System.IO;

namespace MacMBoxExport
{
    public class Log
    {
        /*Append a time-stamped line to ErrorLog.txt in the product folder; never throws*/
        public static void WriteErrorLog(String strMessage)
        {
            try
            {
                String strLogPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "/" + Constants.PRODUCTNAMEDIR;
                Directory.CreateDirectory(strLogPath);
                // The timestamp runs straight into the message with no separator, so any spacing
                // must come from the caller.
                File.AppendAllText(strLogPath + "/ErrorLog.txt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + strMessage + Environment.NewLine);
            }
            catch
            {
                return;
            }
        }
    }
}

/*
 * Appends an exception's message and stack trace, tagged with a caller-given label, to a log file.
 * A failure while writing is swallowed, but a failure while opening the file is not.
 */
using System;
using System.Reflection;
using System.IO;

namespace LogicC
{
    class LogicUtil
    {
        public void LogError(Exception exp, string from)
        {
            var path = Assembly.GetCallingAssembly().Location;
            // Cuts the assembly path at its last backslash and adds ".log", so "C:\app\x.dll"
            // gives "C:\app.log".
            var logPath = path.Substring(0, path.LastIndexOf("\\")) + ".log";
            var fs = new StreamWriter(logPath, true);
            try
            {
                fs.WriteLine(string.Format("Error in " + from + ": {0} \r\n StackTrace: {1}", exp.Message, exp.StackTrace));
            }
            catch
            {
            }
            finally
            {
                fs.Close();
            }
        }
    }
}

/*
 * Supports native interop: it puts the native library folder on the process PATH and copies native
 * UTF-16 strings into managed strings, turning a null pointer into null.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace PwApiWrapper
{
    public class Util
    {
        public static void AppendProjectWiseDllPathToEnvironmentPath()
        {
            string pwBin = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? @"C:\Program Files\Bentley\ProjectWise\bin" : "/opt/ProjectWise/bin";
            string path = Environment.GetEnvironmentVariable("PATH") ?? "";
            // Nothing is added when the folder is missing. The check is a substring match, so a
            // second call finds the folder already in PATH and leaves PATH unchanged.
            if (Directory.Exists(pwBin) && !path.Contains(pwBin))
            {
                Environment.SetEnvironmentVariable("PATH", path + Path.PathSeparator + pwBin);
            }
        }

        public static string ConvertIntPtrToStringUnicode(IntPtr pointer)
        {
            return pointer == IntPtr.Zero ? null : Marshal.PtrToStringUni(pointer);
        }
    }
}

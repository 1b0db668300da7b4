/*
 * Raised when a login fails; its message adds the library's last error detail, read when the
 * exception is built.
 */
using System;

namespace PwApiWrapper
{
    public class ProjectWiseLoginFailedException : Exception
    {
        public ProjectWiseLoginFailedException(string datasource, string user) : base("Failed to login to ProjectWise datasource " + datasource + " as user " + user + "\nPW Error: " + dmsgen.aaApi_GetLastErrorDetail())
        {
        }
    }
}

/*
 * Lists three user account kinds as int values 0, 1 and 2, each described by an index, a key and a
 * label.
 */
using System.Management.Automation;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Management.Automation.Runspaces;

namespace Bentley.ProjectWise.PowerShell.Common
{
    public enum UserType : int
    {
        /// <summary>
        /// All three members share one key, so only the index and label tell them apart.
        /// </summary>
        [Helpers.CustomDescription("0;VTD_UainWi32User;Windows User")]
        Windows = 0,

        [Helpers.CustomDescription("1;VTD_UainWi32User;Synchronization User")]
        Synced = 1,

        [Helpers.CustomDescription("2;VTD_UainWi32User;Logical User")]
        Logical = 2
    }
}

/*
 * Writes the members of one ProjectWise group as User objects. ProcessRecord selects the group's
 * user rows into a data buffer and takes the user ID from column 1 of each row. It then looks up
 * the full user for each ID and frees the buffer in finally, whether or not a step fails.
 */
using System;
using System.Management.Automation;
using Bentley.ProjectWise.PowerShell.Common;
using PwApiWrapper;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    [Cmdlet("Get", "PWGroupMember", DefaultParameterSetName = "GroupID")]
    public class GetPWGroupMember : PWCmdlet
    {
        private int _GroupID;
        [Parameter(Position = 0,
            Mandatory = true,
            ValueFromPipelineByPropertyName = true,
            ParameterSetName = "GroupID")]
        [ValidateNotNullOrEmpty]
        public int GroupID
        {
            get { return this._GroupID; }
            set { this._GroupID = value; }
        }

        protected override void ProcessRecord()
        {
            RequireSession();
            IntPtr dataBufferIntPtr = IntPtr.Zero;
            // This check runs before the try block, so its error is raised outside the catch
            // below, and a GroupID of 0 or below never reaches the API.
            if (_GroupID <= 0)
            {
                ThrowPWError("Invalid GroupID", ErrorCategory.InvalidArgument);
            }
            try
            {
                dataBufferIntPtr = dmscli.aaApi_SelectUserDataBufferByGroup(_GroupID);
                int buffCount = dmscli.aaApi_DmsDataBufferGetCount(dataBufferIntPtr);
                if (buffCount < 0)
                    ThrowPWError("Error selecting Group Members");
                else if (buffCount == 0)
                    base.WriteVerbose("0 Group Members found");
                else
                {
                    base.WriteVerbose(buffCount + " Group Members found");
                    for (Int32 index = 0; index < buffCount; index++)
                    {
                        int userID = dmscli.aaApi_DmsDataBufferGetNumericProperty(dataBufferIntPtr, 1, index);
                        // Each member costs a separate Get-PWUser run, so a group of 3 members
                        // means 3 more user selections. getSingleUserById throws unless exactly
                        // one user matches, and the catch below reports that.
                        base.WriteObject(GetPWUser.getSingleUserById(userID));
                    }
                }
            }
            catch (System.Exception ex)
            {
                ThrowPWError(ex, "getting Group Members", ErrorCategory.NotSpecified, false);
            }
            finally
            {
                if (dataBufferIntPtr != IntPtr.Zero)
                    dmscli.aaApi_DmsDataBufferFree(dataBufferIntPtr);
            }
        }
    }
}

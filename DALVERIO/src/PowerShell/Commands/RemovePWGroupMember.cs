/*
 * Removes one user from one ProjectWise group, with each side given by ID or by name, which makes
 * four parameter sets. After requiring a session and admin rights, it resolves the user and then
 * the group through the GetPWUser and GetPWGroup single-item helpers. If either is missing, it
 * warns and stops. Membership is checked by running GetPWGroupMember in-process, and only a
 * current member is removed. On success the removed User object is written to the pipeline so it
 * can feed another command.
 */
using System;
using System.Management.Automation;
using PwApiWrapper;
using Bentley.ProjectWise.PowerShell.Common;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    [Cmdlet(VerbsCommon.Remove, "PWGroupMember")]
    public class RemovePWGroupMember : PWCmdlet
    {
        private int _GroupID;
        private string _GroupName;
        private int _UserID;
        private string _UserName;

        /// <summary>
        /// Can come from a piped object's GroupID property. In the name-based sets, GroupName takes
        /// position 0 instead.
        /// </summary>
        [Parameter(
            Position = 0,
            ValueFromPipelineByPropertyName = true,
            Mandatory = true,
            ParameterSetName = "GroupID UserID")]
        [Parameter(
            Position = 0,
            ValueFromPipelineByPropertyName = true,
            Mandatory = true,
            ParameterSetName = "GroupID UserName")]
        [ValidateNotNullOrEmpty]
        public int GroupID
        {
            get { return _GroupID; }
            set { _GroupID = value; }
        }

        [Parameter(
            Position = 0,
            Mandatory = true,
            ParameterSetName = "GroupName UserID")]
        [Parameter(
            Position = 0,
            Mandatory = true,
            ParameterSetName = "GroupName UserName ")]
        [ValidateNotNullOrEmpty]
        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }
        }

        /// <summary>
        /// Shares position 1 with UserName; which of the two binds depends on the parameter set
        /// PowerShell resolves.
        /// </summary>
        [Parameter(
            Position = 1,
            ValueFromPipelineByPropertyName = true,
            Mandatory = true,
            ParameterSetName = "GroupName UserID")]
        [Parameter(
            Position = 1,
            ValueFromPipelineByPropertyName = true,
            Mandatory = true,
            ParameterSetName = "GroupID UserID")]
        [ValidateNotNullOrEmpty]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        [Parameter(
            Position = 1,
            Mandatory = true,
            ParameterSetName = "GroupID UserName")]
        [Parameter(
            Position = 1,
            Mandatory = true,
            ParameterSetName = "GroupName UserName ")]
        [ValidateNotNullOrEmpty]
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        protected override void ProcessRecord()
        {
            RequireSession();

            RequireAdmin();

            Group group = null;
            User user = null;

            try
            {
                // A non-null name takes precedence over the ID. In the ID sets the name is never
                // bound, so it stays null.
                if (_UserName != null)
                {
                    user = GetPWUser.getSingleUserByName(_UserName);
                }
                else
                {
                    user = GetPWUser.getSingleUserById(_UserID);
                }

                if (_GroupName != null)
                {
                    group = GetPWGroup.getSingleGroupByName(_GroupName);
                }
                else
                {
                    group = GetPWGroup.getSingleGroupById(_GroupID);
                }

                // Both lookups run before either result is checked, so when both are missing only
                // the user warning appears.
                if (user == null)
                {
                    WriteWarning("No matching Users found.");
                    return;
                }

                if (group == null)
                {
                    WriteWarning("No matching Groups found.");
                    return;
                }

                // A user who is not listed is skipped with a warning, so a second run for the same
                // pair ends here.
                if (!isUserInGroup(user.UserID, group.GroupID))
                {
                    WriteWarning("User is already not a member of this Group.");
                    return;
                }

                if (!dmscli.aaApi_RemoveUserFromGroup(group.GroupID, user.UserID))
                {
                    ThrowPWError("Error removing User from Group");
                }

                WriteVerbose("1 Group Member Removed");

                // The User object, not the group, is emitted.
                WriteObject(user);
            }
            catch (Exception e)
            {
                ThrowPWError(e, "trying to remove User from Group");
            }
        }

        /// <summary>
        /// Creates a GetPWGroupMember cmdlet, sets its GroupID, and scans the User objects from
        /// Invoke() one by one for a matching ID. For example, with members 5, 9 and 12, userID 9
        /// returns true on the second comparison and userID 7 returns false after all three.
        /// </summary>
        private static bool isUserInGroup(int userID, int groupID)
        {
            GetPWGroupMember gpg = new GetPWGroupMember();
            gpg.GroupID = groupID;

            foreach (User user in gpg.Invoke())
            {
                if (user.UserID == userID)
                {
                    return true;
                }
            }

            return false;
        }
    }
}

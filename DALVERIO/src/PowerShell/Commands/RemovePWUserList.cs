/*
 * Deletes one ProjectWise user list selected by ID, which may be piped in by property name. After
 * the session and admin checks, it looks the list up with GetPWUserList.getSingleUserListById and
 * warns if nothing matches. The list is deleted only after ShouldProcess passes and either -Force
 * is set or the user accepts a ShouldContinue prompt.
 */
using System;
using System.Management.Automation;
using PwApiWrapper;
using Bentley.ProjectWise.PowerShell.Common;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    [Cmdlet(VerbsCommon.Remove, "PWUserList", SupportsShouldProcess = true)]
    public class RemovePWUserList : PWCmdlet
    {
        private int _UserListID;
        private bool _Force;

        [Parameter(
            Position = 0,
            ValueFromPipelineByPropertyName = true,
            Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public int UserListID
        {
            get { return _UserListID; }
            set { _UserListID = value; }
        }

        [Parameter(Mandatory = false)]
        public SwitchParameter Force
        {
            get { return _Force; }
            set { _Force = value; }
        }

        protected override void ProcessRecord()
        {
            RequireSession();

            RequireAdmin();

            try
            {
                UserList userList = GetPWUserList.getSingleUserListById(_UserListID);

                if (userList == null)
                {
                    WriteWarning("No matching UserLists found.");
                    return;
                }

                // The list's name, not its ID, is shown in -WhatIf and confirmation messages.
                if (ShouldProcess(userList.UserListName))
                {
                    bool confirm = false;

                    if (Force)
                    {
                        confirm = true;
                    }
                    else
                    {
                        confirm = ShouldContinue("Are you sure you want to delete this UserList: \"" + userList.UserListName + "\"?", "Confirm");
                    }

                    if (confirm)
                    {
                        // Uses the ID carried by the resolved list object.
                        dmscli.aaApi_DeleteUserListById(userList.UserListID);
                        WriteVerbose("1 UserList Deleted.");
                    }
                }
            }
            catch (Exception e)
            {
                ThrowPWError(e, "deleting UserList");
            }
        }
    }
}

/*
 * Deletes one ProjectWise user, chosen by numeric ID (the default set, also bindable from a piped
 * UserID property) or by name, after requiring a session and admin rights. The user is resolved
 * through GetPWUser's single-user helpers, and a user that cannot be found yields a warning.
 * Deletion passes ShouldProcess and then a ShouldContinue prompt, which -Force skips.
 */
using System;
using System.Management.Automation;
using PwApiWrapper;
using Bentley.ProjectWise.PowerShell.Common;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    [Cmdlet(VerbsCommon.Remove, "PWUser",
        SupportsShouldProcess = true,
        DefaultParameterSetName = "UserID")]
    public class RemovePWUser : PWCmdlet
    {
        private int _UserID;
        private string _UserName;

        private bool _Force;

        [Parameter(
            Position = 0,
            ValueFromPipelineByPropertyName = true,
            Mandatory = true,
            ParameterSetName = "UserID")]
        [ValidateNotNullOrEmpty]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        [Parameter(
            Mandatory = true,
            ParameterSetName = "UserName")]
        [ValidateNotNullOrEmpty]
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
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

            User user = null;

            try
            {
                // A non-null name means the UserName set was used; in the UserID set the name
                // stays null.
                if (_UserName != null)
                {
                    user = GetPWUser.getSingleUserByName(_UserName);
                }
                else
                {
                    user = GetPWUser.getSingleUserById(_UserID);
                }

                if (user == null)
                {
                    WriteWarning("No matching Users found.");
                    return;
                }

                // The user's name, not the ID, appears in -WhatIf and -Confirm messages.
                if (ShouldProcess(user.UserName))
                {
                    bool confirm = false;

                    if (Force)
                    {
                        confirm = true;
                    }
                    else
                    {
                        confirm = ShouldContinue("Are you sure you want to delete this User: \"" + user.UserName + "\"?", "Confirm");
                    }

                    if (confirm)
                    {
                        // Deletes by the ID of the resolved user, so the name and ID paths reach
                        // the same call.
                        dmscli.aaApi_DeleteUserById(user.UserID);
                        WriteVerbose("1 User Deleted.");
                    }
                }
            }
            catch (Exception e)
            {
                ThrowPWError(e, "deleting User");
            }
        }
    }
}

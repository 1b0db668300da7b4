/*
 * Deletes one ProjectWise group, found either by numeric ID (the default parameter set) or by
 * name, after requiring an active session and admin rights. The lookup goes through GetPWGroup's
 * single-group helpers, and a group that cannot be found produces a warning rather than an error.
 * Deletion must first pass the standard -WhatIf/-Confirm check, then a second ShouldContinue
 * prompt unless -Force is given.
 */
using System;
using System.Management.Automation;
using PwApiWrapper;
using Bentley.ProjectWise.PowerShell.Common;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    [Cmdlet(VerbsCommon.Remove, "PWGroup",
        SupportsShouldProcess = true,
        DefaultParameterSetName = "GroupID")]
    public class RemovePWGroup : PWCmdlet
    {
        private int _GroupID;
        private string _GroupName;

        private bool _Force;

        [Parameter(
            Position = 0,
            ValueFromPipelineByPropertyName = true,
            Mandatory = true,
            ParameterSetName = "GroupID")]
        [ValidateNotNullOrEmpty]
        public int GroupID
        {
            get { return _GroupID; }
            set { _GroupID = value; }
        }

        [Parameter(
            Mandatory = true,
            ParameterSetName = "GroupName")]
        [ValidateNotNullOrEmpty]
        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }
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

            Group group = null;

            try
            {
                // Only the GroupName set binds a name, so a non-null name means that set was
                // chosen; otherwise the ID is used.
                if (_GroupName != null)
                {
                    group = GetPWGroup.getSingleGroupByName(_GroupName);
                }
                else
                {
                    group = GetPWGroup.getSingleGroupById(_GroupID);
                }

                if (group == null)
                {
                    WriteWarning("No matching Groups found.");
                    return;
                }

                // ShouldProcess honours -WhatIf and -Confirm. -Force below skips only the extra
                // ShouldContinue prompt, not this check.
                if (ShouldProcess(group.GroupName))
                {
                    bool confirm = false;

                    if (Force)
                    {
                        confirm = true;
                    }
                    else
                    {
                        confirm = ShouldContinue("Are you sure you want to delete this Group: \"" + group.GroupName + "\"?", "Confirm");
                    }

                    if (confirm)
                    {
                        // Uses the ID of the group that was looked up, so the name path and the ID
                        // path end in the same call.
                        dmscli.aaApi_DeleteGroupById(group.GroupID);
                        WriteVerbose("1 Group Deleted.");
                    }
                }
            }
            catch (Exception e)
            {
                // Lookup and delete failures are reported under the same "deleting Group" context.
                ThrowPWError(e, "deleting Group");
            }
        }
    }
}

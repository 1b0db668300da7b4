using System;
using System.Management.Automation;
using PwApiWrapper;
using Bentley.ProjectWise.PowerShell.Common;

namespace Bentley.ProjectWise.PowerShell.Commands
{
	/// <summary>
	/// Adds one existing user to one existing group. Each side can be given by ID or by name, and
	/// the four parameter sets cover every pairing. Only the ID parameters bind from pipeline
	/// properties.
	/// </summary>
	[Cmdlet(VerbsCommon.Add, "PWGroupMember")]
    public class AddPWGroupMember : PWCmdlet
    {
		private int _GroupID;
		private string _GroupName;
		private int _UserID;
		private string _UserName;

        [ValidateNotNullOrEmpty()]
		[Parameter(Position = 0, ValueFromPipelineByPropertyName = true, Mandatory = true, ParameterSetName = "GroupID UserID")]
		[Parameter(Position = 0, ValueFromPipelineByPropertyName = true, Mandatory = true, ParameterSetName = "GroupID UserName")]
		public int GroupID
		{
			get { return _GroupID; }
			set { _GroupID = value; }
		}

		[ValidateNotNullOrEmpty()]
		[Parameter(Position = 0, Mandatory = true, ParameterSetName = "GroupName UserID")]
		[Parameter(Position = 0, Mandatory = true, ParameterSetName = "GroupName UserName ")]
		public string GroupName
		{
            get { return _GroupName; }
            set { _GroupName = value; }
		}

		[Parameter(Position = 1, ValueFromPipelineByPropertyName = true, Mandatory = true, ParameterSetName = "GroupID UserID")]
		[Parameter(Position = 1, ValueFromPipelineByPropertyName = true, Mandatory = true, ParameterSetName = "GroupName UserID")]
		[ValidateNotNullOrEmpty()]
		public int UserID
		{
			get { return _UserID; }
			set { _UserID = value; }
		}

		[Parameter(Position = 1, Mandatory = true, ParameterSetName = "GroupID UserName")]
		[Parameter(Position = 1, Mandatory = true, ParameterSetName = "GroupName UserName ")]
		[ValidateNotNullOrEmpty()]
		public string UserName
		{
			get { return _UserName; }
			set { _UserName = value; }
		}

		protected override void ProcessRecord()
		{
			this.RequireSession();
			this.RequireAdmin();

			Group group = null;
			User user = null;

			try
			{
				// A name, when bound, wins over the ID. The ID fields are ints, so an ID that was
				// never bound reads as 0.
				if (_UserName != null)
					user = GetPWUser.getSingleUserByName(_UserName); //Get user by user name
				else
					user = GetPWUser.getSingleUserById(_UserID); //Get user by user ID ( by default )
				if (_GroupName != null)
					group = GetPWGroup.getSingleGroupByName(_GroupName);
				else
					group = GetPWGroup.getSingleGroupById(_GroupID); //Get group by group ID ( by default)

				//No reason to continue if we don't have a group and a user
				if (user == null)
				{
					// Warn and stop this record rather than fail. The user is checked first, so
					// only one warning is written even when both lookups come back empty.
					WriteWarning("No matching Users found.");
					return;
				}
				if (group == null)
				{
					WriteWarning("No matching Groups found.");
					return;
				}

				//Add the user to the group
				if (!dmscli.aaApi_AddUserToGroup(group.GroupID, user.UserID))
					this.ThrowPWError("Error adding User to Group");

				//Write a verbose message, always advisable to do so if cmdlet altered PW in some way.
				WriteVerbose("1 Group Member Added");
				
				//Add the user object to the pipeline
				WriteObject(user);
			}
			catch (Exception ex)
			{
				// Exceptions from the lookups or from the add end up here and are reported with
				// this context.
				this.ThrowPWError(ex, "trying to add User to Group");
			}
		}
    }
}

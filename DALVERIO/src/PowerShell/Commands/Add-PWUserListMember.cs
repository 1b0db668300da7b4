/*
 * Adds one user, group or user list to an existing ProjectWise user list and writes the resulting
 * membership to the pipeline. ProcessRecord first requires a session and an administrator login,
 * then loads the target list by ID. It then resolves the member object from whichever member ID is
 * positive, calls aaApi_AddUserListMember with the matching manager type, and wraps the list ID
 * and member in a UserListMember for output.
 */
using System;
using System.Management.Automation;
using PwApiWrapper;
using Bentley.ProjectWise.PowerShell.Common;

namespace Bentley.ProjectWise.PowerShell.Commands
{
	[Cmdlet(VerbsCommon.Add, "PWUserListMember")]
	public class AddPWUserListMember : PWCmdlet
	{
		/// <summary>
		/// ID of the list being added to; it is bound in every parameter set, while exactly one of
		/// the three member IDs is bound and the other two stay 0.
		/// </summary>
		private int _ID;
		private int _UserID;
		private int _GroupID;
		private int _UserListID;

		[ValidateNotNullOrEmpty()]
		[Parameter(Position = 0, Mandatory = true)]
		public int ID
		{
			get { return _ID; }
			set { _ID = value; }
		}

		[Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true, ParameterSetName = "UserID")]
		[ValidateNotNullOrEmpty()]
		public int UserID
		{
			get { return _UserID; }
			set { _UserID = value; }
		}

		[Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true, ParameterSetName = "GroupID")]
		[ValidateNotNullOrEmpty()]
		public int GroupID
		{
			get { return _GroupID; }
			set { _GroupID = value; }
		}

		[ValidateNotNullOrEmpty()]
		[Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true, ParameterSetName = "UserListID")]
		public int UserListID
		{
			get { return _UserListID; }
			set { _UserListID = value; }
		}

		protected override void ProcessRecord()
		{
			this.RequireSession();
			this.RequireAdmin();

			UserList userList = null;
			try
			{
				userList = GetPWUserList.getSingleUserListById(_ID);
			}
			catch (Exception ex)
			{
				this.ThrowPWError(ex, "getting original UserList object");
			}

			try
			{
				IUserListable memberObject = null;

				// Stays None only when no member ID is positive, in which case memberObject also
				// stays null and the check below stops the cmdlet.
				dmscli.ManagerTypes managerType = dmscli.ManagerTypes.None;

				//If a user ID was passed in, get the user.
				if (_UserID > 0)
				{
					memberObject = GetPWUser.getSingleUserById(_UserID);
					managerType = dmscli.ManagerTypes.User;
				}
				else if (_GroupID > 0) //If a group ID was passed in, get the group object
				{
					memberObject = GetPWGroup.getSingleGroupById(_GroupID);
					managerType = dmscli.ManagerTypes.Group;
				}
				else if (_UserListID > 0) //If a user list ID passed in, get the userlist object
				{
					// A nested list must differ from the target list and share its owner and its
					// type; Equals on the nullable owner IDs treats two ownerless lists as
					// matching.
					UserList memberList = GetPWUserList.getSingleUserListById(_UserListID);
					managerType = dmscli.ManagerTypes.UserList;

					if (memberList.ID == userList.ID)
						this.ThrowPWError("Error adding UserList to UserList: Cannot add a UserList to itself.");
					if (!Equals(memberList.Owner?.UserID, userList.Owner?.UserID))
						this.ThrowPWError("Error adding UserList to UserList: Owner must be the same for both lists.");
					if (memberList.Type != userList.Type)
						this.ThrowPWError("Error adding UserList to UserList: Type must be the same for both lists.");

					memberObject = memberList;
				}

				if (memberObject == null)
					this.ThrowPWError("Error selecting UserList member object to add");

				//Add the member object to the UserList
				if (!dmscli.aaApi_AddUserListMember(_ID, managerType, memberObject.ID))
					this.ThrowPWError("Error adding " + memberObject.GetType().Name + " to UserList");

				// GetType().Name yields the class name, e.g. "Group", so the message reads "1
				// Group added to UserList".
				WriteVerbose("1 " + memberObject.GetType().Name + " added to UserList");
				WriteObject(new UserListMember(_ID, memberObject));

			}
			catch (Exception ex)
			{
				this.ThrowPWError(ex, "trying to add member object to UserList");
			}
		}
	}
}

/*
 * Updates a group, a user or a user list from an edited copy of that object. Each cmdlet re-reads
 * the stored record by the piped object's ID and compares it field by field with the piped object.
 * It then passes only the changed fields to the matching aaApi modify call, sending null for
 * fields that stay the same. If nothing differs, it warns and returns without writing. Otherwise
 * it writes the change and outputs the record as read back by ID afterwards.
 */
using System;
using System.Management.Automation;
using Bentley.ProjectWise.PowerShell.Common;
namespace Bentley.ProjectWise.PowerShell.Commands
{
	[Cmdlet(VerbsData.Update, "PWGroup")]
	public class UpdatePWGroup : PWCmdlet
	{
		#region Parameters
		Group _Group;
		[Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
		[ValidateNotNull()]
		public Group Group
		{ get { return _Group; } set { _Group = value; } }
		#endregion

		protected override void ProcessRecord()
		{
			RequireSession();
			RequireAdmin();

			// The record is fetched by GroupID, so the comparison is made against the stored
			// values and not against whatever copy the caller last read.
			Group oldGroupObject = null;
			try
			{ oldGroupObject = GetPWGroup.getSingleGroupById(_Group.GroupID); }
			catch (Exception ex) { ThrowPWError(ex, "getting original Group object"); }

			bool isChanged = false;
			string newName = null;
			if (_Group.GroupName != oldGroupObject.GroupName)
			{
				isChanged = true;
				WriteVerbose("GroupName has been changed. This field will be updated.");

				newName = _Group.GroupName;
			}

			string newDescription = null;
			if (_Group.Description != oldGroupObject.Description)
			{
				isChanged = true;
				WriteVerbose("Description has been changed. This field will be updated.");

				newDescription = _Group.Description;
			}

			string newSecProvider = null;
			if (_Group.SecProvider != oldGroupObject.SecProvider)
			{
				isChanged = true;
				WriteVerbose("SecProvider has been changed. This field will be updated.");

				newSecProvider = _Group.SecProvider;
			}

			string newType = null;
			// Types are compared after mapping to their API codes: Logical maps to "D", while
			// Windows and Synced both map to "W", so switching between Windows and Synced counts
			// as no change.
			if (getGroupType(_Group.Type) != getGroupType(oldGroupObject.Type))
			{
				isChanged = true;
				WriteVerbose("Type has been changed. This field will be updated.");

				newType = getGroupType(_Group.Type);
			}

			if (!isChanged)
			{
				WriteWarning("Nothing to do - given Group object matches current values!");
				return;
			}

			try
			{
				// The argument order is ID, type, security provider, name, description, which
				// differs from the order in which the fields are compared above.
				if (!PwApiWrapper.dmscli.aaApi_ModifyGroupExt(_Group.GroupID, newType, newSecProvider, newName, newDescription))
				{ ThrowPWError("Error modifying Group"); }

				WriteVerbose("1 Group updated.");
			}
			catch (Exception ex)
			{ ThrowPWError(ex, "modifying Group Data"); }

			// Re-reading by ID returns the values as stored after the modify call, rather than
			// echoing the input object back.
			try
			{ WriteObject(GetPWGroup.getSingleGroupById(_Group.GroupID)); }
			catch (Exception ex) { ThrowPWError(ex, "getting updated Group object"); }
		}

		/// <summary>Convert the supported C# enum type to its proper string representation</summary>
		protected static string getGroupType(GroupType enumType)
		{
			// Only Logical has its own code; every other GroupType value returns "W".
			if (enumType == GroupType.Logical) { return "D"; }
			else { return "W"; }
		}
	}

	[Cmdlet(VerbsData.Update, "PWUser")]
	public class UpdatePWUser : PWCmdlet
	{
		#region Parameters
		User _User;
		[Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
		[ValidateNotNull()]
		public User User
		{ get { return _User; } set { _User = value; } }

		string _Password;
		/// <summary>
		/// Using this parameter flags the cmdlet to try to update the user password.
		/// </summary>
		[ValidateNotNullOrEmpty()]
		[Parameter(Mandatory = false)]
		public string Password
		{ get { return _Password; } set { _Password = value; } }
		#endregion

		protected override void ProcessRecord()
		{
			RequireSession();
			RequireAdmin();

			User oldUserObject = null;
			try
			{ oldUserObject = GetPWUser.getSingleUserById(_User.UserID); }
			catch (Exception ex) { ThrowPWError(ex, "getting original User object"); }

			bool isChanged = false;
			string newName = null;
			if (_User.UserName != oldUserObject.UserName)
			{
				isChanged = true;
				WriteVerbose("UserName has been changed. This field will be updated.");

				newName = _User.UserName;
			}

			string newDescription = null;
			if (_User.Description != oldUserObject.Description)
			{
				isChanged = true;
				WriteVerbose("Description has been changed. This field will be updated.");

				newDescription = _User.Description;
			}

			string newEmail = null;
			if (_User.Email != oldUserObject.Email)
			{
				isChanged = true;
				WriteVerbose("Email has been changed. This field will be updated.");

				newEmail = _User.Email;
			}

			string newSecProvider = null;
			if (_User.SecProvider != oldUserObject.SecProvider)
			{
				isChanged = true;
				WriteVerbose("SecProvider has been changed. This field will be updated.");

				newSecProvider = _User.SecProvider;
			}

			string newType = null;
			if (getUserType(_User.Type) != getUserType(oldUserObject.Type))
			{
				isChanged = true;
				WriteVerbose("Type has been changed. This field will be updated.");

				newType = getUserType(_User.Type);
			}

			// The password is never compared with stored data; supplying one always forces the
			// modify call, and it is passed as given while unchanged fields stay null.
			if (_Password != null)
			{
				isChanged = true;
				WriteVerbose("Pasword has been set. This field will be updated.");
			}


			if (!isChanged)
			{
				WriteWarning("Nothing to do - given User object matches current values!");
				return;
			}

			try
			{
				// The argument order is ID, type, security provider, name, password, description,
				// email; the password argument is null when none was given.
				if (!PwApiWrapper.dmscli.aaApi_ModifyUserExt(_User.UserID, newType, newSecProvider, newName, _Password, newDescription, newEmail))
				{ ThrowPWError("Error modifying User"); }

				WriteVerbose("1 User updated.");
			}
			catch (Exception ex)
			{ ThrowPWError(ex, "modifying User Data"); }

			try
			{ WriteObject(GetPWUser.getSingleUserById(_User.UserID)); }
			catch (Exception ex) { ThrowPWError(ex, "getting updated User object"); }
		}

		/// <summary>Convert the supported C# enum type to its proper string representation</summary>
		protected static string getUserType(UserType enumType)
		{
			// As with groups, only Logical gets "D"; all other UserType values map to "W".
			if (enumType == UserType.Logical) { return "D"; }
			else { return "W"; }
		}
	}

	#region ProjectWise Command "Update PWUserList"
	/// <summary>
	/// Update-PWUserList
	/// </summary>
	[Cmdlet(VerbsData.Update, "PWUserList")]
	public class UpdatePWUserList : PWCmdlet
	{
		#region Parameters
		/// <summary>
		/// Selects a UserList object from the pipeline for use.
		/// </summary>
		UserList _UserList;
		[ValidateNotNull()]
		[Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
		public UserList UserList
		{ get { return _UserList; } set { _UserList = value; } }
		#endregion

		protected override void ProcessRecord()
		{
			RequireSession();
			RequireAdmin();

			UserList oldUserListObject = null;
			try
			{ oldUserListObject = GetPWUserList.getSingleUserListById(_UserList.UserListID); }
			catch (Exception ex) { ThrowPWError(ex, "getting original UserList object"); }

			// There is no isChanged flag here; the null test below stands in for it.
			string newName = null;
			if (_UserList.UserListName != oldUserListObject.UserListName)
			{
				WriteVerbose("UserListName has been changed. This field will be updated.");

				newName = _UserList.UserListName;
			}

			string newDescription = null;
			if (_UserList.Description != oldUserListObject.Description)
			{
				WriteVerbose("Description has been changed. This field will be updated.");

				newDescription = _UserList.Description;
			}

			// Only the two values are tested, so a field changed to null counts as unchanged; for
			// example, clearing just the description gives two nulls, and the cmdlet warns and
			// returns.
			if (newName == null && newDescription == null)
			{
				WriteWarning("Nothing to do - given UserList object matches current values!");
				return;
			}

			try
			{
				// This call takes only the name and description, with no type or security
				// provider.
				if (!PwApiWrapper.dmscli.aaApi_ModifyUserList(_UserList.UserListID, newName, newDescription))
				{ ThrowPWError("Error modifying UserList"); }

				WriteVerbose("1 UserList updated.");
			}

			catch (Exception ex)
			{ ThrowPWError(ex, "modifying UserList Data"); }

			// Output is the record re-read by ID, not the piped object.
			try
			{ WriteObject(GetPWUserList.getSingleUserListById(_UserList.UserListID)); }
			catch (Exception ex) { ThrowPWError(ex, "getting updated UserList object"); }

		}
	}
	#endregion
}

using System;

namespace Bentley.ProjectWise.PowerShell.Common
{
	/// <summary>
	/// Represents a ProjectWise UserList object.
	/// </summary>
	public class UserList : IUserListable
	{
		private int _UserListID;
        private string _UserListName;
		private string _Description;
		/// <summary>
		/// Owner holds a User object rather than an ID. It is stored as passed, so it can be null.
		/// </summary>
		private User _Owner;
		private UserListType _Type;

		/// <summary>
		/// Represents the UserListID of the current UserList object.
		/// </summary>
		public int UserListID
		{
			get { return _UserListID; }
			private set { _UserListID = value; }
		}

		/// <summary>
		/// The name of the current UserList object.
		/// </summary>
		public string UserListName
		{
			get { return _UserListName; }
			set { _UserListName = value; }
		}

		/// <summary>
		/// The Owner of the current UserList object
		/// </summary>
		public User Owner
		{
			get { return _Owner; }
			private set { _Owner = value; }
		}

		/// <summary>
		/// The type of the current UserList object
		/// </summary>
		public UserListType Type
		{
			get { return _Type; }
			private set { _Type = value; }
		}
		
		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}

		#region IUserListable Members

		/// <summary>
		/// ID and Name share fields with UserListID and UserListName, so the public UserListName
		/// setter also changes Name.
		/// </summary>
		public int ID
		{
			get { return _UserListID; }
			private set { _UserListID = value; }
		}

		public string Name
		{
			get { return _UserListName; }
			private set { _UserListName = value; }
		}

		#endregion

		/// <summary>
		/// The default constructor for the UserList object.  
		/// </summary>
		/// <param name="userListID">UserList ID</param>
		/// <param name="userListName">Name of the UserList.</param>
		/// <param name="description">UserList description.</param>
		/// <param name="owner">Owner of the UserList.</param>
		/// <param name="type">UserList Type.</param>
		public UserList(int userListID, string userListName, string description, User owner, UserListType type)
		{
			// No argument is checked; each value is stored as given.
			_UserListID = userListID;
			_UserListName = userListName;
			_Description = description;
			_Owner = owner;
			_Type = type;
		}

		~UserList()
		{ 
		}
	}
}

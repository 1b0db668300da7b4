/*
 * Models a ProjectWise user for cmdlet output and as an IUserListable member of user lists.
 * Identity and descriptive fields are always set by a constructor. Connection state, disabled
 * state and the two dates are nullable, so a user built without them can be told apart from one
 * that reports false or has no date.
 */
using System;

namespace Bentley.ProjectWise.PowerShell.Common
{
	/// <summary>
	/// Represents a ProjectWise User
	/// </summary>
	public class User : IUserListable
	{
		private int _UserID;
		private string _UserName;
		private string _Description;
		private string _Email;
		private string _SecProvider;
		private UserType _Type;
		/// <summary>
		/// Nullable so the short constructor can leave them unset; the long constructor always
		/// gives them a value, since it takes plain bools.
		/// </summary>
		private bool? _IsConnected;
		private bool? _IsDisabled;
		private DateTime? _CreationDate;
		private DateTime? _LastLogin;

		public int UserID
		{
			get { return _UserID; }
			private set { _UserID = value; }
		}

		public string UserName
		{
			get { return _UserName; }
			set { _UserName = value; }
		}
		
		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}
		
		public string Email
		{
			get { return _Email; }
			set { _Email = value; }
		}
		
		public string SecProvider
		{
			get { return _SecProvider; }
			set { _SecProvider = value; }
		}
		
		public UserType Type
		{
			get { return _Type; }
			set { _Type = value; }
		}

		public bool? IsConnected
		{
			get { return _IsConnected; }
			private set { _IsConnected = value; }
		}
		
		/// <summary>
		/// Exposes _IsDisabled under a shorter name; only the constructors set it.
		/// </summary>
		public bool? Disabled
		{
			get { return _IsDisabled; }
			private set { _IsDisabled = value; }
		}
		
		public DateTime? CreationDate
		{
			get { return _CreationDate; }
			private set { _CreationDate = value; }
		}
		
		public DateTime? LastLogin
		{
			get { return _LastLogin; }
			private set { _LastLogin = value; }
		}

		#region IUserListable Members

		/// <summary>
		/// ID and Name read the same fields as UserID and UserName, so assigning UserName also
		/// changes Name, e.g. setting UserName to "x" makes Name return "x".
		/// </summary>
		public int ID
		{
			get { return _UserID; }
			private set { _UserID = value; }
		}

		public string Name
		{
			get { return _UserName; }
			private set { _UserName = value; }
		}

		#endregion

		/// <summary>
		/// Default User constructor with optional parameters.
		/// </summary>
		/// <param name="userID">UserID</param>
		/// <param name="userName">Username</param>
		/// <param name="description">A description of the user.</param>
		/// <param name="email">User's email address.</param>
		/// <param name="secProvider">User's security provider</param>
		/// <param name="isConnected">Whether or not the user is connected.</param>
		/// <param name="isDisabled">Whether or not the user is disabled.</param>
		/// <param name="creationDate">User's creation date.</param>
		/// <param name="lastLogin">User's last login.</param>
		public User(int userID, string userName, string description, string email, string secProvider, UserType type, bool isConnected, bool isDisabled, DateTime? creationDate, DateTime? lastLogin)
		{
			_UserID = userID;
			_UserName = userName;
			_Description = description;
			_Email = email;
			_SecProvider = secProvider;
			_Type = type;
			_IsConnected = isConnected;
			_IsDisabled = isDisabled;
			_CreationDate = creationDate;
			_LastLogin = lastLogin;
		}

		/// <summary>
		/// Builds a user whose connection state, disabled state and dates are all null, for cases
		/// where only the identity and descriptive fields are known.
		/// </summary>
		public User(int userID, string userName, string description, string email, string secProvider, UserType type)
		{
			_UserID = userID;
			_UserName = userName;
			_Description = description;
			_Email = email;
			_SecProvider = secProvider;
			_Type = type;
			_IsConnected = null;
			_IsDisabled = null;
			_CreationDate = null;
			_LastLogin = null;
		}

		~User()
		{ 
		}
	}
}

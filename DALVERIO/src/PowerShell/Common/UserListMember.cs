/*
 * Pairs a user list ID with one member object, forwards the member's ID, name and description, and
 * adds its runtime class name as MemberType.
 */
namespace Bentley.ProjectWise.PowerShell.Common
{
	/// <summary>
	/// A user or group object that is a member of a UserList object.
	/// </summary>
	public class UserListMember
	{
		private int _UserListID;
		private IUserListable _MemberObject;

		public int UserListID
		{
			get { return _UserListID; }
			private set { _UserListID = value; }
		}

		public IUserListable MemberObject
		{
			get { return _MemberObject; }
			private set { _MemberObject = value; }
		}

		public int MemberID
		{
			get { return _MemberObject.ID; }
		}

		public string Name
		{
			get { return _MemberObject.Name; }
		}
		
		public string Description
		{
			get { return _MemberObject.Description; }
		}

		/// <summary>
		/// Runtime class name, e.g. "Group" for a Group member.
		/// </summary>
		public string MemberType
		{
			get { return _MemberObject.GetType().Name; }
		}

		/// <summary>
		/// A null member is stored as is, and the forwarding getters then throw.
		/// </summary>
		public UserListMember(int userListID, IUserListable memberObject)
		{
			_UserListID = userListID;
			_MemberObject = memberObject;
		}

		~UserListMember()
		{
		}
	}
}

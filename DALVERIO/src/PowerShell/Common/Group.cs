using System;

namespace Bentley.ProjectWise.PowerShell.Common
{
    /// <summary>
    /// Represents a group object in ProjectWise
    /// </summary>
    public class Group : IUserListable
    {
		private int _GroupID;
		private string _GroupName;
		private string _Description;
		private string _SecProvider;
        private GroupType _Type;

		/// <summary>
		/// The GroupID for this group
		/// </summary>
		public int GroupID
		{
			// GroupID and ID read the same field.
			get { return _GroupID; }
			private set { _GroupID = value; }
		}
		
		/// <summary>
		/// The Group Name for this group
		/// </summary>
		public string GroupName
		{
			get { return _GroupName; }
			set { _GroupName = value; }
		}
		
		/// <summary>
		/// The Group Description for this group
		/// </summary>
		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}
		
		/// <summary>
		/// The Security Provider for this group
		/// </summary>
		public string SecProvider
		{
			get { return _SecProvider; }
			set { _SecProvider = value; }
		}

		/// <summary>
		/// The GroupType for this group
		/// </summary>
        public GroupType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

		#region IUserListable Members

		/// <summary>
		/// ID and Name are the IUserListable view of GroupID and GroupName. They share fields, so
		/// setting GroupName also changes Name.
		/// </summary>
		public int ID
		{
			get { return _GroupID; }
			private set { _GroupID = value; }
		}

		public string Name
		{
			get { return _GroupName; }
			private set { _GroupName = value; }
		}

		#endregion

        /// <summary>
        /// No argument is checked; each value is stored as given, including null.
        /// </summary>
        public Group(int groupID, string groupName, string description, string secProvider, GroupType type)
        {
			_GroupID = groupID;
			_GroupName = groupName;
            _Description = description;
			_SecProvider = secProvider;
			_Type = type;
        }

        ~Group()
        {
        }
    }
}

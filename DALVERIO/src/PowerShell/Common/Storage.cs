namespace Bentley.ProjectWise.PowerShell.Common
{
    /// <summary>
    /// Represents a storage object in ProjectWise
    /// </summary>
    public class Storage
    {
		/// <summary>
		/// Only the constructor assigns these fields. All setters are private, so a Storage does
		/// not change once built.
		/// </summary>
		private int _StorageID;
        private string _Name;
        private string _Description;
		private string _Host;
		private string _Path;
		private string _Protocol;

		/// <summary>
		/// The StorageID for this storage
		/// </summary>
		public int StorageID
		{
			get { return _StorageID; }
			private set { _StorageID = value; }
		}
		
		/// <summary>
		/// The Storage Name for this storage
		/// </summary>
		public string Name
		{
			get { return _Name; }
			private set { _Name = value; }
		}
		
		/// <summary>
		/// The Storage Description for this storage
		/// </summary>
		public string Description
		{
			get { return _Description; }
			private set { _Description = value; }
		}
		
		/// <summary>
		/// The Host Name for this storage
		/// </summary>
		public string Host
		{
			get { return _Host; }
			private set { _Host = value; }
		}
		
		/// <summary>
		/// The Path for this storage
		/// </summary>
		public string Path
		{
			get { return _Path; }
			private set { _Path = value; }
		}

		/// <summary>
		/// The Protocol for this storage
		/// </summary>
		public string Protocol
		{
			get { return _Protocol; }
			private set { _Protocol = value; }
		}

		/// <summary>
		/// The ID for this storage
		/// </summary>
		public int ID
		{
			get { return _StorageID; }
			private set { _StorageID = value; }
		}

        /// <summary>
        /// Host, Path and Protocol are stored as separate strings as given. Nothing joins, checks
        /// or normalizes them.
        /// </summary>
        public Storage(int storageID, string name, string description, string host, string path, string protocol)
        {
			_StorageID = storageID;
            _Name = name;
            _Description = description;
			_Host = host;
			_Path = path;
			_Protocol = protocol;
        }

        ~Storage()
        {
        }
    }
}

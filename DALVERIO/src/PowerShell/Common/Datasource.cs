/*
 * Holds the connection details of one ProjectWise datasource as a read-only record. Every value is
 * supplied to the constructor and exposed through properties with private setters, so code outside
 * the class can read the values but not change them.
 */
using System.Management.Automation;
using System.Runtime.InteropServices;

namespace Bentley.ProjectWise.PowerShell.Common
{
	public class Datasource
	{
		/// <summary>
		/// These backing fields are written only by the constructor and the private setters.
		/// </summary>
		private string _InternalName;
		private string _HostName;
		private string _FullName;
		private string _ServerAddress;
		private bool _IsSecure;
		private bool _IsSSO;
		private bool _IsPublishedByGateway;
		private bool _IsVersionMismatched;
		private DatasourceInterfaceType _InterfaceType;
		private DatasourceDatabaseType _DatabaseType;

		public string InternalName
		{
			get { return _InternalName; }
			private set { _InternalName = value; }
		}
		public string HostName
		{
			get { return _HostName; }
			private set { _HostName = value; }
		}
		public string FullName
		{
			get { return _FullName; }
			private set { _FullName = value; }
		}
		public string ServerAddress
		{
			get { return _ServerAddress; }
			private set { _ServerAddress = value; }
		}
		public bool IsSecure
		{
			get { return _IsSecure; }
			private set { _IsSecure = value; }
		}
		public bool IsSSO
		{
			get { return _IsSSO; }
			private set { _IsSSO = value; }
		}
		public bool IsPublishedByGateway
		{
			get { return _IsPublishedByGateway; }
			private set { _IsPublishedByGateway = value; }
		}
		public bool IsVersionMismatched
		{
			get { return _IsVersionMismatched; }
			private set { _IsVersionMismatched = value; }
		}
		public DatasourceInterfaceType InterfaceType
		{
			get { return _InterfaceType; }
			private set { _InterfaceType = value; }
		}
		public DatasourceDatabaseType DatabaseType
		{
			get { return _DatabaseType; }
			private set { _DatabaseType = value; }
		}

		/// <summary>
		/// Arguments map one to one onto the fields: secure, sso, pubByGateway and
		/// versionMismatched feed IsSecure, IsSSO, IsPublishedByGateway and IsVersionMismatched,
		/// type feeds InterfaceType and dbType feeds DatabaseType.
		/// </summary>
		public Datasource(string internalName, string hostName, string fullName, string serverAddress, bool secure, bool sso, bool pubByGateway, bool versionMismatched, DatasourceInterfaceType type, DatasourceDatabaseType dbType)
		{
			this._HostName = hostName;
			this._InternalName = internalName;
			this._FullName = fullName;
			this._ServerAddress = serverAddress;
			this._IsSecure = secure;
			this._IsSSO = sso;
			this._IsPublishedByGateway = pubByGateway;
			this._IsVersionMismatched = versionMismatched;
			this._InterfaceType = type;
			this._DatabaseType = dbType;
		}

		/// <summary>
		/// The finalizer releases nothing.
		/// </summary>
		~Datasource()
		{
		}
	}
}

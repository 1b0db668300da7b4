using System;
using System.Collections.Generic;


namespace Bentley.ProjectWise.PowerShell.Common
{
	#region User objects
	/*************************
	* User List (Permissions)
	*************************/
	#region ProjectWise User List Listable Interface
	/// <summary>
	/// Common members of objects that can be listed by ID, name and description
	/// </summary>
	public interface IUserListable
	{
		/// <summary>
		/// The same ID is used both to test membership and to pass to the API when removing a
		/// member.
		/// </summary>
		int ID { get; }
		string Name { get; }
		string Description { get; }
	}
	#endregion


	#region ProjectWise User List (Permissions) Parameter Marker Type
	/// <summary>
	/// A readily candidate-matchable type for Cmdlet parameters
	/// </summary>
	public enum UserListType
	{
		#region enum members: UserListType
		/// <summary>
		/// Represents the Access Control (not Address Book) type of user list
		/// </summary>
		AccessControl = 1,
		/// <summary>
		/// Represents the Address Book (not Access Control) type of user list
		/// </summary>
		AddressBook = 2
		#endregion
	}
	#endregion
	#endregion

	#region Group objects
	/****************
	* Group
	****************/

	#region ProjectWise Group Parameter Marker Type
	public enum GroupType
	{
		#region enum members: GroupType
		/// <summary>
		/// Translates to the aaApi's GROUP_TYPE_WINDOWS number (not provided in the aaApi)
		/// </summary>
		Windows = 0,

		/// <summary>
		/// Translates to the aaApi's GROUP_TYPE_SYNC number (not provided in the aaApi)
		/// </summary>
		Synced = 1,

		/// <summary>
		/// Translates to the aaApi's GROUP_TYPE_DYNAMIC number (not provided in the aaApi)
		/// </summary>
		Logical = 2
		#endregion
	}
	#endregion
	#endregion

	#region Datasource Settings related objects
	/*********************
	* DataSource Setting
	*********************/

	/// <summary>
	/// A friendlier representation of the C# object model for the aaApiSetting entries in the ProjectWise DataSource
	/// Corresponds to the Bentley.ProjectWise.SDK.Framework.aaApiSetting object type/class.
	/// </summary>
	public enum DataSourceSetting
	{
		#region enum members: DataSourceSetting
		#region UI Setting group
		#region Show message on state change
		/// <summary>
		/// Each member's number is the value handed to the API for that setting, so members must
		/// never be renumbered.
		/// </summary>
		AADMS_GEN = 100,

		#endregion

		#region ...
		AADMS_GEN_CREATE_ON_FIRST_STATE = 102,
		AADMS_GEN_CAN_CHANGE_VERSION_STATE = 103,
		AADMS_GEN_USE_RECYCLE_BIN = 104,
		AADMS_GEN_CREATE_DOC_ON_STATE = 105,
		AADMS_GEN_GDR = 106,
		AADMS_GEN_COMMON_ENVIRONMENT = 107,
		AADMS_GEN_VERSION_FLAGS = 108,
		AADMS_GEN_FIRST_VERSION_NO = 109,
		AADMS_GEN_DOC_STATE_CHANGE_FLAGS = 110,
		AADMS_GEN_NOTIFY_ABOUT_EVENT_SUCCESS = 111,
		AADMS_GEN_AUDT_TRUNCATE_USE_TABLE = 118,
		AADMS_GEN_AUDT_TRUNCATE_TABLE_NAME = 119,
		AADMS_GEN_FORCE_CASE_INSENS_FIND_DOCS = 120,
		AADMS_GEN_CAN_MOVE_VERSIONS = 121,
		AADMS_GEN_ENG_COMP_ENABLED = 122,
		AADMS_GEN_SAVED_SEARCH_FOLDER = 123,
		AADMS_GEN_IMAGES_FOLDER = 124,
		AADMS_GEN_MRU_ITEMS_TO_SHOW = 125,
		AADMS_GEN_MRU_TRUNCATE_VALUE = 126,
		AADMS_GEN_MRU_TRUNCATE_UNITS = 127,
		AADMS_GEN_DATASOURCE_GUID = 128,
		AADMS_GEN_DEFAULT_RIGHTS_ADD_EVERYONE = 129,
		AADMS_GEN_DEFAULT_RIGHTS_CLASS_MASK = 130,
		AADMS_GEN_DEFAULT_RIGHTS_ATTRIBUTE_MASK = 131,
		AADMS_GEN_DEFAULT_RIGHTS_METHOD_MASK = 132,
		AADMS_GEN_SPATIAL_NEW_FOLDER_INHERIT = 138,
		AADMS_GEN_SPATIAL_NEW_DOC_INHERIT = 139,
		AADMS_GEN_WEB_DEFAULT_SERVER = 140,
		AADMS_GEN_USE_UNION_BASED_FIND_DOCS = 141,
		AADMS_GEN_SHAREPOINT_DEFAULT_SERVER = 142,
		AADMS_GEN_PUBLISHER_DEFAULT_SERVER = 143,
		AADMS_GEN_TEMPLATES_FOLDER = 144,
		AADMS_GEN_SHAREABLE_DOCUMENTS = 145,
		AADMS_GEN_DEFAULT_WEB_VIEWER = 146,
		/// <summary>
		/// Not used
		/// </summary>
		AADMS_GEN_ENABLE_DELTA_FILE_XFER = 148,
		/// <summary>
		/// The numbers are not contiguous. Gaps such as 147 and 151 are left empty, and new members
		/// keep the API's own value.
		/// </summary>
		AADMS_GEN_ENABLE_REQUEST_COMPRESSION = 149,
		AADMS_GEN_DESIGN_COMPARE_ADDRESS = 150,
		AADMS_GEN_ALLOW_SAME_WORKING_DIR = 152,
		AADMS_GEN_UPDATE_ACC_ON_DOC_DEL = 153,
		AADMS_GEN_VERSIONING_RULES = 156,
		AADMS_GEN_COPY_AUDIT_TRAIL = 157,
		/// <summary>
		/// Title is confusing. If value==1, options to copy DMS Events to new projects load/check box to checked,
		/// if value==0, options unchecked.
		/// </summary>
		AADMS_GEN_PROJ_COPY_EVENTS = 159,
		/// <summary>
		/// see AADMS_GEN_PROJ_COPY_EVENTS, except enables the option to Copy Document Events
		/// </summary>
		AADMS_GEN_DOC_COPY_EVENTS = 160,
		/// <summary>
		/// Not used
		/// </summary>
		AADMS_GEN_ENABLE_FT_CONNECTION_CACHE = 161,
		/// <summary>
		/// Members marked "Not used" keep their slot so that the values around them stay unchanged.
		/// </summary>
		AADMS_GEN_RESTRICTED_ADMIN_GROUP = 162,
		AADMS_GEN_ENABLE_ACL_EDITOR = 163,
		AADMS_GEN_FORCE_DOC_NAME_LOCKING = 164,
		/// <summary>
		/// The last member has no trailing comma; append new members after it with their API value.
		/// </summary>
		AADMS_GEN_GRANT_IMPLICIT_OWNER_ACL = 165
		#endregion
		#endregion
		#endregion
	}

	/// <summary>
	/// The kind of database that backs a datasource
	/// </summary>
	public enum DatasourceDatabaseType
	{
		/// <summary>
		/// 0 is both the default and the value for any database not listed.
		/// </summary>
		Unknown = 0,
		Oracle = 1,
		SQLServer = 2
	}

	/// <summary>
	/// The interface through which a datasource reaches its database
	/// </summary>
	public enum DatasourceInterfaceType
	{
		/// <summary>
		/// ODBC is the only named interface; anything else maps to Unknown.
		/// </summary>
		Unknown = 0,
		ODBC = 1
	}
	#endregion

	#region CustomModuleMask Enumeration
	/// <summary>
	/// This enumeration provides access to the ProjectWise SDK const integers controlling the DataSourceSetting
	/// gen_CMaskName. The DataSourceSetting stores the sum of the values of these flags.
	/// </summary>
	/// <remarks>The add-on policy model in ProjectWise, although centered around CustomModuleMask, is too complicated for this interface.
	/// Therefore, the Cmdlet AddPWAddOnApplicationRestrictions should not allow input from the policy parameter
	/// anything not either CustomModuleMask.ALL or CustomModuleMask.ADMINISTRATOR (at the time of writing).</remarks>
	[Flags()]
	public enum CustomModuleMask
	{
		/// <summary>No module mask given; the API is initialized as it is.</summary>
		None = 0,
		/// <summary>Represents all modules, including the Administrator.</summary>
		ALL = 0,
		/// <summary>Corresponds to the Explorer, or the product "ProjectWise Explorer Server"</summary>
		MANAGER = 1,
		/// <summary>Corresponds to the Explorer side of ProjectWise, or the product "ProjectWise Explorer Server"</summary>
		EXPLORER = 1,
		/// <summary>Corresponds to the Planner (formerly, Batch Manager) in ProjectWise</summary>
		PLANNER = 2,
		/// <summary>Corresponds to the Analyst in ProjectWise</summary>
		ANALYST = 4,
		/// <summary>Corresponds to the Administrator module in ProjectWise</summary>
		ADMINISTRATOR = 8,
		/// <summary>Corresponds to the Class Editor in ProjectWise</summary>
		CLASS_EDITOR = 16,
		/// <summary>Corresponds to the Viewer (Web Viewer) in ProjectWise</summary>
		VIEWER = 32,
		/// <summary>Corresponds to the MicroStation plugin</summary>
		MICROSTATION = 64,
		/// <summary>Represents the DataMiner for iDesktop</summary>
		IDESKTOP = 128,
		/// <summary>Corresponds to the Tools menu in ProjectWise</summary>
		TOOLS = 256
	}
	#endregion
}

/*
 * Provides ProjectWise administration cmdlets: listing user list members, reading user settings,
 * writing a datasource config entry, creating datasource tables, and creating groups, storages,
 * users and user lists. Most cmdlets bind parameters to private fields and, in ProcessRecord, call
 * RequireSession (and usually RequireAdmin) before calling native dmscli functions. Native
 * failures show up as false or negative results and are passed to ThrowPWError. Each try block
 * hands caught exceptions to ThrowPWError with a context phrase. New users, storages and user
 * lists are read back from the datasource after creation, while new groups are built from the
 * input values. The datasource config entry cmdlet checks Windows administrator rights instead of
 * a session and uninitializes the API in EndProcessing.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

using System.Management.Automation;
using System.Management.Automation.Runspaces;

using System.Diagnostics;
using System.Security.Principal;

using Bentley.ProjectWise.PowerShell.Common;
using PwApiWrapper;
using dmscli = PwApiWrapper.dmscli;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    #region "Class Implementations"

    #region "Get-PWUserListMember"

    /// <summary>
    /// Writes one UserListMember per member of the given user list, resolving each member to a
    /// user, group or nested user list object.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "PWUserListMember", DefaultParameterSetName = "UserListID")]
    public class GetPWUserListMember : PWCmdlet
    {
        #region Parameters

        /// <summary>
        /// Backing field for UserListID; zero or negative values are rejected in ProcessRecord.
        /// </summary>
        private int _UserListID;

        [Parameter(Mandatory = true, Position = 0,
            ValueFromPipelineByPropertyName = true, ParameterSetName = "UserListID")]
        [ValidateNotNullOrEmpty]
        public int UserListID
        {
            get { return _UserListID; }
            set { _UserListID = value; }
        }

        #endregion

        protected override void ProcessRecord()
        {
            // initialize Api
            RequireSession();

            // Starts as IntPtr.Zero so the finally block frees the buffer only when the select
            // call actually returned one.
            IntPtr dmsData = IntPtr.Zero;
            // Parameter validation does not reject a non-positive int, so it is checked here
            // before any native buffer is allocated.
            if (_UserListID <= 0)
            {
                ThrowPWError("Invalid UserListID", ErrorCategory.InvalidArgument);
            }

            try
            {
                // Selects member rows into a native data buffer owned by this method; it is
                // released with aaApi_DmsDataBufferFree in the finally block.
                dmsData = dmscli.aaApi_SelectUserListMemberDataBuffer();

                // Narrows the buffer on property 1 against the requested list ID before the rows
                // are counted.
                FilterDmsDataBufferByNumericValue(dmsData, 1, _UserListID);

                // A negative count is the native error signal; zero means the list has no members,
                // so only a verbose message is written and the method returns.
                int count = dmscli.aaApi_DmsDataBufferGetCount(dmsData);
                if (count < 0)
                {
                    ThrowPWError("Error selecting UserList Members");
                }
                if (count == 0)
                {
                    WriteVerbose("0 UserList Members found");
                    return;
                }
                else
                {
                    WriteVerbose(count + " UserList Members found");
                }

                // Process the pw UserList Membe results
                for (int item = 0; item < count; item++)
                {
                    IUserListable userListUser = null;

                    // Property 3 of a row is the ID handed to the lookup chosen by property 2, so
                    // both must be read with the same row index.
                    int managerID = dmscli.aaApi_DmsDataBufferGetNumericProperty(dmsData, 3, item);
                    int managerType = dmscli.aaApi_DmsDataBufferGetNumericProperty(dmsData, 2, item);

                    // The member type decides which lookup runs; for example a row of type
                    // ManagerTypes.Group with ID 12 yields the object from
                    // GetPWGroup.getSingleGroupById(12).
                    switch ((dmscli.ManagerTypes)managerType)
                    {
                        case dmscli.ManagerTypes.User:
                            userListUser = GetPWUser.getSingleUserById(managerID);
                            break;

                        case dmscli.ManagerTypes.Group:
                            userListUser = GetPWGroup.getSingleGroupById(managerID);
                            break;

                        case dmscli.ManagerTypes.UserList:
                            userListUser = GetPWUserList.getSingleUserListById(managerID);
                            break;

                        // Any type other than user, group or user list is reported, with the raw
                        // type number written to the debug stream first.
                        default:
                            WriteDebug(managerType.ToString());
                            ThrowPWError("Error selecting UserList Member objects: invalid Manager Type");
                            break;
                    }

                    // Each resolved member is paired with the list ID it was selected for.
                    WriteObject(new UserListMember(_UserListID, userListUser));
                } // for all user list members in the result set

            } // outermost try
            catch (Exception e) // something bad happened, clean up & rethrow
            {
                // Errors from the selection or the lookups are reported with this context phrase;
                // the buffer is still freed in finally.
                ThrowPWError(e, "getting Group Members", ErrorCategory.NotSpecified, false);
            }
            finally // whatever happens, clean up & exit
            {
                // Runs on success, after the early return for zero members, and after errors, so
                // the buffer is freed on every path once allocated.
                if (dmsData != IntPtr.Zero)
                    dmscli.aaApi_DmsDataBufferFree(dmsData); // free resources
            }// finally
        } //endmethod
    } // end cmdlet

    #endregion

    #region "Get-PWUserSetting"

    /// <summary>
    /// Reads one user setting for a given user, the current user, or the default (-Default),
    /// writing a string or a number depending on the setting.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "PWUserSetting", DefaultParameterSetName = "user")]
    public class GetPWUserSetting : PWCmdlet
    {
        #region Parameters

        UserSetting _SettingID;

        /// <summary>
        /// SettingID can come from the pipeline, so one invocation can read several settings in
        /// turn, one per record.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public UserSetting SettingID
        {
            get { return _SettingID; }
            set { _SettingID = value; }
        }

        /// <summary>
        /// Left at 0 when UserID is not bound, which ProcessRecord takes to mean the current user.
        /// </summary>
        int _UserID;

        [Parameter(ValueFromPipelineByPropertyName = true, ParameterSetName = "user")]
        [ValidateNotNullOrEmpty]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        bool _Default;

        /// <summary>
        /// The "default" parameter set is chosen by this switch; UserID is not in that set and
        /// cannot be combined with it.
        /// </summary>
        [Parameter(Mandatory = true, ParameterSetName = "default")]
        [ValidateNotNullOrEmpty]
        public SwitchParameter Default
        {
            get { return _Default; }
            set { _Default = value; }
        }

        #endregion

        protected override void ProcessRecord()
        {
            // initialize Api
            RequireSession();
            // Admin rights are required as well as a session, even when reading the caller's own
            // settings.
            RequireAdmin();

            try
            {
                //
                // if we were called for the Workspace default, set the 
                // UserID appropriately
                //
                if (_Default)
                {
                    // -1 is passed to the native calls in place of a user ID when the default
                    // value is requested.
                    _UserID = -1;
                }
                //
                // if we weren't passed a UserID parameter,
                // get the curent user's User ID
                //
                else if (_UserID == 0)
                {
                    // With no UserID bound the field is still 0, so it is replaced by the session
                    // user's ID; the field keeps that value for later pipeline records in the same
                    // invocation.
                    _UserID = dmscli.aaApi_GetCurrentUserId();
                }

                // Settings are split by value type: the listed cases are read as strings, every
                // other SettingID as a number.
                switch (_SettingID)
                {
                    // The base AADMS_PAR value is refused instead of being queried.
                    case UserSetting.AADMS_PAR:
                        ThrowPWError("Error getting User Setting: Invalid SettingID", ErrorCategory.InvalidData);
                        break;
                    case UserSetting.AADMS_PAR_WRK_WORKING_DIRECTORY:
                    case UserSetting.AADMS_PAR_WRK_WEB_CLIENT_WORKING_DIRECTORY:
                    case UserSetting.AADMS_PAR_CNF_VER_FORMAT:
                    case UserSetting.AADMS_PAR_CNF_DOC_NAME_FORMAT:
                    case UserSetting.AADMS_PAR_CNF_DOC_FNAME_FORMAT:

                        // Capacity and the length argument come from the same function, so the
                        // native call is told the StringBuilder's real capacity.
                        StringBuilder returnValue = new StringBuilder(dmscli.aaApi_GenSettingGetStringPropertyLength());
                        if (!dmscli.aaApi_GetUserStringSettingByUser(_UserID, (int)_SettingID, returnValue, dmscli.aaApi_GenSettingGetStringPropertyLength()))
                        {
                            ThrowPWError("Error getting String User Setting Value");
                        }
                        WriteObject(returnValue.ToString());

                        break;
                    default:
                        // A negative result is the native error signal; zero and positive values
                        // are written as the setting value.
                        int numericReturnValue = dmscli.aaApi_GetUserNumericSettingByUser(_UserID, (int)_SettingID);
                        if (numericReturnValue < 0)
                        {
                            ThrowPWError("Error getting Numeric User Setting Value");
                        }
                        WriteObject(numericReturnValue);

                        break;
                }
            } // outermost try
            catch (Exception e) // something bad happened, clean up & rethrow
            {
                // Errors, including those raised inside the switch, are reported with this context
                // phrase.
                ThrowPWError(e, "getting User Setting");
            }
        } //endmethod
    } // end cmdlet

    #endregion

    #region "Initialize-PWCustomTables"

    /// <summary>
    /// Creates the custom tables in the current datasource, relaying native progress notifications
    /// as verbose output and writing true or false.
    /// </summary>
    [Cmdlet(VerbsData.Initialize, "PWCustomTables")]
    public class InitializePWCustomTables : PWCmdlet
    {
        /// <summary>
        /// The struct is a field, so the callback delegate stored in it stays reachable from this
        /// cmdlet for the whole native call.
        /// </summary>
        dmscli.DmsConvertData lpDmsConvert;

        protected override void ProcessRecord()
        {
            // initialize Api
            RequireSession();
            RequireAdmin();

            try
            {
                // The native call reports each progress step through this callback.
                lpDmsConvert.fnDmsConvert = ReportTableCreationStatus;
                // No window handle and no data buffer are passed.
                lpDmsConvert.hMsgWnd = IntPtr.Zero;
                lpDmsConvert.lpDmsData = IntPtr.Zero;
                lpDmsConvert.ulFlags = 1;

                WriteVerbose("Initializing Custom Tables in Datasource...");

                // The struct goes by reference; the boolean result decides whether true or false
                // is written.
                if (dmscli.aaApi_DatasourceCreateCustomTables(ref lpDmsConvert))
                {
                    WriteVerbose("Finished Initializing Custom Tables in Datasource.");
                    WriteObject(true);
                }
                else
                {
                    // false is written to the pipeline before the exception is raised, so the
                    // outcome is emitted even though an error follows.
                    WriteObject(false);
                    throw new Exception("Error creating Custom Tables");
                }
            } // outermost try
            catch (Exception e) // something bad happened, clean up & rethrow
            {
                ThrowPWError(e, "Creating Custom Tables", ErrorCategory.NotSpecified);
            }
        } //endmethod

        /// <summary>
        /// Native progress callback: converts the notification pointer to a Unicode string, writes
        /// it indented by three spaces, and returns 0. Its signature must match the delegate type
        /// of fnDmsConvert.
        /// </summary>
        public int ReportTableCreationStatus(uint ulNotifyId, uint ulFlags,
                                             IntPtr lpNotifyData, IntPtr lpDmsData)
        {
            WriteVerbose("   " + Util.ConvertIntPtrToStringUnicode(lpNotifyData));
            return 0;
        }
    } // end cmdlet

    #endregion

    #region "Initialize-PWDatasourceConfigEntry"

    /// <summary>
    /// Writes a datasource configuration entry for a SQL Server or Oracle database; it needs no
    /// ProjectWise session but requires Windows administrator rights.
    /// </summary>
    [Cmdlet(VerbsData.Initialize, "PWDatasourceConfigEntry")]
    public class InitializePWDatasourceConfigEntry : PWCmdlet
    {
        #region Parameters

        /// <summary>
        /// The two switches are mandatory in separate parameter sets, so exactly one of them is set
        /// in any call.
        /// </summary>
        private bool _SqlServer;

        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "SQLSERVER")]
        public SwitchParameter SqlServer
        {
            get { return _SqlServer; }

            set { _SqlServer = value; }
        }

        private bool _Oracle;

        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "ORACLE")]
        public SwitchParameter Oracle
        {
            get { return _Oracle; }

            set { _Oracle = value; }
        }

        /// <summary>
        /// HostName and Description also appear in the verbose message written after the entry is
        /// created.
        /// </summary>
        private string _HostName;

        [Parameter(Mandatory = true, Position = 1)]
        [ValidateNotNullOrEmpty]
        public string HostName
        {
            get { return _HostName; }

            set { _HostName = value; }
        }

        private string _Description;

        [Parameter(Mandatory = true, Position = 2)]
        [ValidateNotNullOrEmpty]
        public string Description
        {
            get { return _Description; }

            set { _Description = value; }
        }

        private string _Name;
        
        [Parameter(Mandatory = true, Position = 3)]
        [ValidateNotNullOrEmpty]
        public string Name
        {
            get { return _Name; }

            set { _Name = value; }
        }
                
        private string _DBUserName;

        [Parameter(Mandatory = true, Position = 4)]
        [ValidateNotNullOrEmpty]
        public string DBUserName
        {
            get { return _DBUserName; }

            set { _DBUserName = value; }
        }

        /// <summary>
        /// Passed as plain text to the native call together with DBUserName.
        /// </summary>
        private string _DBPassword;

        [Parameter(Mandatory = true, Position = 5)]
        [ValidateNotNullOrEmpty]
        public string DBPassword
        {
            get { return _DBPassword; }

            set { _DBPassword = value; }
        }

        #endregion

        protected override void ProcessRecord()
        {
            // Checks the Windows token of the current process, since no ProjectWise login is
            // required here.
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            if (!principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                ThrowPWError("This cmdlet must be run as Administrator");
            }

            // -1 is only a starting value; the switch checks below replace it or report an invalid
            // type.
            int DBType = -1;
            if (_SqlServer)
                DBType = (int)DatasourceDatabaseType.SQLServer;
            else if (_Oracle)
                DBType = (int)DatasourceDatabaseType.Oracle;
            else
            {
                ThrowPWError("Invalid Datasource Type");
            }

            try
            {
                // The native call returns false on failure, which is reported as an error.
                if (!dmscli.aaApi_CreateDatasourceConfigEntry(_HostName, _Description, DBType, _Name, _DBUserName, _DBPassword))
                {
                    ThrowPWError("Failed to create Datasource Config Entry.");
                }
            } // outermost try
            catch (Exception e) // something bad happened, clean up & rethrow
            {
                ThrowPWError(e, "getting available Datasources", ErrorCategory.NotSpecified, false);
                return;
            }

            // Reached only when the try block completes, because the catch returns.
            WriteVerbose("Datasource Config Entry for " + _HostName + ":" + _Description + " created in dmskrnl.cfg");
        } //endmethod

        /// <summary>
        /// Runs once after all records: clears the shared initialized flag, then shuts down the ODS
        /// API before the main API.
        /// </summary>
        protected override void EndProcessing()
        {
            base.EndProcessing();
            try
            {
                // The shared flag is cleared before the uninitialize calls, so it reads false even
                // if one of them fails.
                PWCmdlet.aaApiInitialized = false;

                // Only the ODS result is checked; the result of the dmscli uninitialize call is
                // not.
                if (!aaodsapi.aaOApi_Uninitialize())
                {
                    ThrowPWError("Failed to uninitialize ProjectWise ODS API");
                }

                dmscli.aaApi_Uninitialize();

                WriteDebug("PW API Uninitialized");
            }
            catch (Exception e)
            {
                // Failures during shutdown are reported with this context phrase.
                ThrowPWError(e, "uninitializing ProjectWise API", ErrorCategory.NotSpecified, false);
            }

        }
    } // end cmdlet

    #endregion

    #region "Initialize-PWDmsTables"

    /// <summary>
    /// Creates the document management tables in the current datasource, with the same callback and
    /// true/false output as Initialize-PWCustomTables.
    /// </summary>
    [Cmdlet(VerbsData.Initialize, "PWDmsTables")]
    public class InitializePWDmsTables : PWCmdlet
    {
        /// <summary>
        /// Kept as a field so the callback delegate stays reachable while the native call runs.
        /// </summary>
        dmscli.DmsConvertData lpDmsConvert;

        protected override void ProcessRecord()
        {
            // initialize Api
            RequireSession();
            RequireAdmin();

            try
            {
                lpDmsConvert.fnDmsConvert = ReportTableCreationStatus;
                lpDmsConvert.hMsgWnd = IntPtr.Zero;
                lpDmsConvert.lpDmsData = IntPtr.Zero;
                lpDmsConvert.ulFlags = 1;

                WriteVerbose("Initializing Document Management Tables in Datasource...");

                // The boolean result decides the output; false is written before the exception
                // below.
                if (dmscli.aaApi_DatasourceCreateTables(ref lpDmsConvert))
                {
                    WriteVerbose("Finished Initializing Document Management Tables in Datasource.");
                    WriteObject(true);
                }
                else
                {
                    WriteObject(false);
                    throw new Exception("Error creating Document Management Tables");
                }
            } // outermost try
            catch (Exception e) // something bad happened, clean up & rethrow
            {
                ThrowPWError(e, "Creating Document Management Tables", ErrorCategory.NotSpecified);
            }
        } //endmethod

        /// <summary>
        /// Progress callback: writes each native notification string as indented verbose text and
        /// returns 0.
        /// </summary>
        public int ReportTableCreationStatus(uint ulNotifyId, uint ulFlags,
                                             IntPtr lpNotifyData, IntPtr lpDmsData)
        {
            WriteVerbose("   " + Util.ConvertIntPtrToStringUnicode(lpNotifyData));
            return 0;
        }
    } // end cmdlet

    #endregion

    #region "Initialize-PWOdsTables"

    /// <summary>
    /// Creates the ODS tables in the current datasource, with the same callback and true/false
    /// output as the other table cmdlets.
    /// </summary>
    [Cmdlet(VerbsData.Initialize, "PWOdsTables")]
    public class InitializePWOdsTables : PWCmdlet
    {
        /// <summary>
        /// Kept as a field so the callback delegate stays reachable while the native call runs.
        /// </summary>
        dmscli.DmsConvertData lpDmsConvert;

        protected override void ProcessRecord()
        {
            // initialize Api
            RequireSession();
            RequireAdmin();

            try
            {
                lpDmsConvert.fnDmsConvert = ReportTableCreationStatus;
                lpDmsConvert.hMsgWnd = IntPtr.Zero;
                lpDmsConvert.lpDmsData = IntPtr.Zero;
                lpDmsConvert.ulFlags = 1;

                WriteVerbose("Initializing ODS Tables in Datasource...");

                // The boolean result decides the output; false is written before the exception
                // below.
                if (dmscli.aaApi_DatasourceCreateOdsTables(ref lpDmsConvert))
                {
                    WriteVerbose("Finished Initializing ODS Tables in Datasource.");
                    WriteObject(true);
                }
                else
                {
                    WriteObject(false);
                    throw new Exception("Error creating ODS Tables");
                }
            } // outermost try
            catch (Exception e) // something bad happened, clean up & rethrow
            {
                ThrowPWError(e, "Creating ODS Tables", ErrorCategory.NotSpecified);
            }
        } //endmethod

        /// <summary>
        /// Progress callback: writes each native notification string as indented verbose text and
        /// returns 0.
        /// </summary>
        public int ReportTableCreationStatus(uint ulNotifyId, uint ulFlags,
                                             IntPtr lpNotifyData, IntPtr lpDmsData)
        {
            WriteVerbose("   " + Util.ConvertIntPtrToStringUnicode(lpNotifyData));
            return 0;
        }
    } // end cmdlet

    #endregion

    #region "New-PWGroup"

    /// <summary>
    /// Creates a logical group, or with -DomainGroup a Windows domain group, optionally asking for
    /// the admin group ID with -Admin.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "PWGroup", DefaultParameterSetName = "logical")]
    public class NewPWGroup : PWCmdlet
    {
        #region Parameters

        string _GroupName;

        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        [Alias("Name")]
        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }
        }

        /// <summary>
        /// Only bindable in the "domain" set, so logical groups pass null as the security provider.
        /// </summary>
        string _SecProvider;

        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true,
            Position = 2, ParameterSetName = "domain")]
        [ValidateNotNullOrEmpty]
        [Alias("DomainName")]
        public string SecProvider
        {
            get { return _SecProvider; }
            set { _SecProvider = value; }
        }

        bool _DomainGroup;

        [Parameter(Mandatory = true, ParameterSetName = "domain")]
        public SwitchParameter DomainGroup
        {
            get { return _DomainGroup; }
            set { _DomainGroup = value; }
        }

        string _Description;

        [Parameter(ValueFromPipelineByPropertyName = true, Position = 1)]
        [ValidateNotNullOrEmpty]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        bool _Admin;

        [Parameter(Mandatory = false)]
        public SwitchParameter Admin
        {
            get { return _Admin; }
            set { _Admin = value; }
        }

        #endregion

        protected override void ProcessRecord()
        {
            // initialize Api
            RequireSession();
            RequireAdmin();

            try
            {
                bool ret = false;
                int groupID = -1;
                // With -Admin, ID 1 is passed in as the requested ID; otherwise -1 is passed. The
                // native call writes the new ID back through the ref argument.
                if (_Admin)
                {
                    groupID = 1;
                }

                GroupType type;
                // The "D" code is paired with GroupType.Logical and the "W" code with
                // GroupType.Windows.
                if (!_DomainGroup)
                {
                    ret = dmscli.aaApi_CreateGroup(ref groupID, "D", _SecProvider, _GroupName, _Description);
                    type = GroupType.Logical;
                }
                else
                {
                    ret = dmscli.aaApi_CreateGroup(ref groupID, "W", _SecProvider, _GroupName, _Description);
                    type = GroupType.Windows;
                }

                if (!ret)
                {
                    ThrowPWError("Error creating Group");
                }

                // Example: with -Admin the datasource returns ID 7 instead of 1; only a warning is
                // written and the group is still returned with ID 7.
                if (_Admin && groupID != 1)
                {
                    WriteWarning("Failed to Create Admin Group");
                }

                // create return object
                Group newGroup = new Group(groupID, _GroupName, _Description, _SecProvider, type);

                // The returned Group is built from the input values and the new ID, not read back
                // from the datasource.
                WriteVerbose("Created 1 Group");
                WriteObject(newGroup, true);
            } // outermost try
            catch (Exception e) // something bad happened, clean up & rethrow
            {
                ThrowPWError(e, "creating Group");
            }
        } //endmethod
    } // end cmdlet

    #endregion

    #region "New-PWStorage"

    /// <summary>
    /// Creates a storage area on a host and path, then reads it back by name and writes the stored
    /// object.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "PWStorage")]
    public class NewPWStorage : PWCmdlet
    {
        #region Parameters

        private string _Name;

        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _HostName;

        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true, Position = 1)]
        [ValidateNotNullOrEmpty]
        [Alias("Node")]
        public string HostName
        {
            get { return _HostName; }
            set { _HostName = value; }
        }

        private string _Path;

        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true, Position = 2)]
        [ValidateNotNullOrEmpty]
        public string Path
        {
            get { return _Path; }
            // The path is converted to DMS format at binding time, so the field never holds the
            // raw PowerShell path.
            set { _Path = PSFilePathToDmsFormat(value); }
        }

        private string _Description;

        [Parameter(ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        #endregion

        protected override void ProcessRecord()
        {
            // initialize Api
            RequireSession();
            RequireAdmin();

            try
            {
                // variable to store count of items found
                int count = 0;
                // Filled from the read-back query below; stays null if no storage matches.
                Storage theStorage = null;

                // try to create
                if (!dmscli.aaApi_CreateStorage(0, _Name, _Description, _HostName, _Path, "TCPIP"))
                {
                    // The create call is given ID 0 and the fixed protocol string "TCPIP"; a false
                    // result is reported before any read-back.
                    ThrowPWError("Error creating Storage");
                }

                WriteVerbose("Created 1 Storage");

                // getPW object to query the newly created storage object
                GetPWStorage query = new GetPWStorage();
                // A separate GetPWStorage cmdlet is run in-process with only Name set.
                query.Name = _Name;

                // write results to the command response
                foreach (Storage storage in query.Invoke())
                {
                    // Every match is counted and the last one is kept.
                    count++;
                    theStorage = storage;
                }

                // if we didn't find the new object, something is wrong
                if (theStorage == null || count != 1)
                {
                    // Exactly one match is required: a name matching two storages gives count 2
                    // and is reported as an error even though creation succeeded.
                    ThrowPWError("Error selecting new Storage");
                }
                
                WriteObject(theStorage, true);
            } // outermost try
            catch (Exception e) // something bad happened, clean up & rethrow
            {
                ThrowPWError(e, "creating Storage");
            }
        } //endmethod
    } // end cmdlet

    #endregion

    #region "New-PWUser"

    /// <summary>
    /// Creates a logical user with a password, or with -DomainUser a Windows user under a security
    /// provider, then writes the user read back by the new ID.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "PWUser", DefaultParameterSetName = "logical")]
    public class NewPWUser : PWCmdlet
    {
        #region Parameters

        bool _DomainUser;

        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "domain")]
        public SwitchParameter DomainUser
        {
            get { return _DomainUser; }
            set { _DomainUser = value; }
        }

        string _UserName;

        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true, Position = 1, ParameterSetName = "domain")]
        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true, Position = 0, ParameterSetName = "logical")]
        [ValidateNotNullOrEmpty]
        [Alias("Name")]
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        /// <summary>
        /// Domain users cannot bind Password, so this single space is what gets passed for them.
        /// </summary>
        string _Password = " ";

        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true, Position = 1, ParameterSetName = "logical")]
        [ValidateNotNullOrEmpty]
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        string _SecProvider;

        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true,
            Position = 2, ParameterSetName = "domain")]
        [ValidateNotNullOrEmpty]
        [Alias("DomainName")]
        public string SecProvider
        {
            // Only bound in the domain set; logical users pass null as the security provider.
            get { return _SecProvider; }
            set { _SecProvider = value; }
        }

        string _Description;

        [Parameter(ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        string _Email;

        [Parameter(ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }

        #endregion

        protected override void ProcessRecord()
        {
            // initialize Api
            RequireSession();
            RequireAdmin();

            try
            {
                bool ret = false;
                // -1 is passed in and replaced through the ref argument with the new user's ID.
                int userID = -1;
                if (!_DomainUser)
                {
                    ret = dmscli.aaApi_CreateUser(ref userID, "D", _SecProvider, _UserName,
                        _Password, _Description, _Email);
                }
                else
                {
                    ret = dmscli.aaApi_CreateUser(ref userID, "W", _SecProvider,
                         _UserName, _Password, _Description, _Email);
                }

                if (!ret)
                {
                    ThrowPWError("Error creating User");
                }

                WriteVerbose("Created 1 User");
                // The user is re-read by ID so the output shows the values the datasource stored.
                WriteObject(GetPWUser.getSingleUserById(userID));
            } // outermost try
            catch (Exception e) // something bad happened, clean up & rethrow
            {
                ThrowPWError(e, "creating User");
            }

        } //endmethod
    } // end cmdlet

    #endregion

    #region "New-PWUserList"

    /// <summary>
    /// Creates a global access-control user list or an address-book list with an optional owner,
    /// then writes the list read back by its ID.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "PWUserList")]
    public class NewPWUserList : PWCmdlet
    {
        #region Parameters

        private string _UserListName;

        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public string UserListName
        {
            get { return _UserListName; }
            set { _UserListName = value; }
        }

        private UserListType _Type;

        [Parameter(ValueFromPipelineByPropertyName = true, Mandatory = true, Position = 1)]
        public UserListType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private string _Description;

        [Parameter(ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private User _Owner;

        /// <summary>
        /// Owner can come from the pipeline as a User object; only its UserID is used.
        /// </summary>
        [Parameter(ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public User Owner
        {
            get { return _Owner; }
            set { _Owner = value; }
        }

        #endregion

        protected override void ProcessRecord()
        {
            // initialize Api
            RequireSession();

            try
            {
                bool ret = false;
                int userListID = -1;

                // if we're creating an Access Control list
                if (_Type == UserListType.AccessControl)
                {
                    // Check to make sure they didn't mean to create a User or a Workflow UserList instead
                    if (_Owner != null)
                    {
                        // The owner is ignored for access-control lists and 0 is passed as the
                        // owner ID.
                        WriteWarning("AccessControl UserLists must be global; they cannot have an Owner");
                    }
                    ret = dmscli.aaApi_CreateUserList(ref userListID, (int)UserListType.AccessControl, 0, _UserListName, _Description);
                }
                // if we're assigning a owner
                else
                {
                    // get owner ID
                    int ownerId = 0;
                    // Any Type other than AccessControl is created as AddressBook; with no Owner
                    // the owner ID stays 0.
                    if (_Owner != null)
                    {
                        // get user id from User object
                        ownerId = _Owner.UserID;
                    }

                    // create Userlist
                    ret = dmscli.aaApi_CreateUserList(ref userListID, (int)UserListType.AddressBook, ownerId, _UserListName, _Description);
                }// end if not access control list

                if (!ret)
                {
                    ThrowPWError("Error creating User");
                }

                WriteVerbose("Created 1 UserList");
                try
                {
                    // The read-back has its own try so a lookup failure carries the retrieval
                    // context; the list already exists at this point.
                    WriteObject(GetPWUserList.getSingleUserListById(userListID));
                }
                catch (Exception e)
                {
                    ThrowPWError(e, "retrieving new UserList Object");
                }
            } // outermost try
            catch (Exception e) // something bad happened, clean up & rethrow
            {
                ThrowPWError(e, "creating UserList");
            }

        } //endmethod
    } // end cmdlet

    #endregion
    #endregion
}

using System;
using System.Management.Automation;
using PwApiWrapper;
using Bentley.ProjectWise.PowerShell.Common;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    /// <summary>
    /// The Get-PWUser command exposes the functionality to get details about
    /// Users within ProjectWise based on different parameter sets.  When you use
    /// this Cmdlet without a parameter set all Users are returned, so the command
    /// might generate quite a bit of output and should only be used intentionally.
    /// </summary>
    /// <example>
    /// <code title="Description">This example shows how to get a specific User by his/her username</code> 
    /// <code>C:\PS> Get-PWUser -Username "pwadmin"</code>
    /// </example>
    /// <example>
    /// <code title="Description">This example is similar to the previous example, except that the name passed contains wild cards for most letters.</code>
    /// <code>PS C:\> Get-PWUser "bob%"</code>
    /// <code title="Description">This second example should return more User then the first example and start to show the power of wildcard searching in ProjectWise.  In ProjectWise 8.11 you can use any ANSI-89 pattern matching but in this example "_" denotes a single character wild card and "%" multiple character wild cards.</code> 
    /// </example>
    /// <example>
    /// <code title="Description">This example shows how to get a User object for later reference</code>
    /// <code>PS C:\> $pwAdminUser = Get-PWUser -Username "pwAdmin"</code>
    /// <code title="Description">This can be very useful with with New-PWDocument type cmdlets where you wish to use alternate users.</code>
    /// </example>
    [Cmdlet(VerbsCommon.Get, "PWUser" , DefaultParameterSetName = "stringSearch" )]
    public class GetPWUser : PWCmdlet

    {
        /// <summary>
        /// An empty string means "not given", and the filters below are skipped for "".
        /// ValidateNotNullOrEmpty keeps a bound parameter from ever being empty.
        /// </summary>
        private string _UserName="";
        /// <summary>
        /// You can specify part of or full UserName for which you want to find matches.  
        /// Wild Cards can match upto 255 characters and are denoted with a "%", it is also possible to issue 
        /// queries with single character wild cards and these are denoted with a "_"   
        /// </summary>
        /// <value>The name of the user.</value>
        [ValidateNotNullOrEmpty]
        [Parameter(Position = 0, ParameterSetName = "stringSearch")]
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        private string _Email = "";
        /// <summary>
        /// Part of or full E-Mail address for which you want to find matches, wild cards can match upto 255 characters and denoted with a "%", you can also issue 
        /// queries with single character wild cards and these are denoted with a "_"
        /// </summary>
        /// <value>The E-mail.</value>
        [Parameter(Position = 1, ParameterSetName = "stringSearch")]
        [ValidateNotNullOrEmpty]
        public string EMail
        {
            get { return _Email; }
            set { _Email = value; }
        }

        private string _Description="";
        /// <summary>
        /// Part of or full Description for which you want to find matches, wild cards can match upto 255 characters and are denoted with a "%", you can also issue 
        /// queries with single character wild cards and these are denoted with a "_"
        /// </summary>
        /// <value>The description.</value>
        [Parameter(Position = 2, ParameterSetName = "stringSearch")]
        [ValidateNotNullOrEmpty]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private int _UserID;
        /// <summary>
        /// Gets or sets a specific UserID to retrieve the details for.  
        /// </summary>
        /// <value>The user ID.</value>
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipelineByPropertyName = true, ParameterSetName = "idSearch")]
        public int UserID
        {
            get { return this._UserID; }
            set { this._UserID = value; }
        }

        

        /// <summary>
        /// Processes the record.
        /// </summary>
        protected override void ProcessRecord()
        {
            RequireSession();
            IntPtr intPtrDB = IntPtr.Zero;
            try
            {
                // With admin setup, the login-data select is used. buildUserObjectFromDataBuffer
                // reads columns 8 to 10 only in that case.
                if (dmscli.aaApi_HasAdminSetup())
                    intPtrDB = dmscli.aaApi_SelectUserWithLoginDataBuffer();
                else
                    intPtrDB = dmscli.aaApi_DmsDataBufferSelect(27);
                
                // Each filter runs on the buffer left by the previous one, so a user must match
                // every criterion given. For example, UserName "bob%" together with an EMail
                // pattern keeps only rows that pass both.
                if (_UserName != "")
                    FilterDmsDataBufferByWildcardString(intPtrDB, 2, _UserName);
                
                if (_Description != "")
                    FilterDmsDataBufferByWildcardString(intPtrDB, 3, _Description);
                
                if (_Email != "")
                    FilterDmsDataBufferByWildcardString(intPtrDB, 5, _Email);
                
                // A UserID does not select a single row: all users are fetched first and then
                // filtered on column 1.
                if (_UserID != 0)
                    FilterDmsDataBufferByNumericValue(intPtrDB, 1, _UserID);
                


                int buffCount = dmscli.aaApi_DmsDataBufferGetCount(intPtrDB);

                if (buffCount < 0)
                    ThrowPWError("Error selecting Users");
                else if (buffCount == 0)
                    base.WriteVerbose("0 Users found");
                else
                {
                    base.WriteVerbose(buffCount + " Users found");
                    for (Int32 index = 0; index < buffCount; index++)
                    {
                        base.WriteObject(buildUserObjectFromDataBuffer(intPtrDB, index));
                    }
                }

                
            }
            catch (System.Exception ex)
            {
                ThrowPWError(ex, "getting User Data", ErrorCategory.NotSpecified, false);
            }
            finally
            {
                if (intPtrDB != IntPtr.Zero)
                    dmscli.aaApi_DmsDataBufferFree(intPtrDB);
            }

        }

        /// <summary>
        /// Maps one buffer row to a User. Column 6 holds the base type code, which getUserType
        /// resolves.
        /// </summary>
        private static User buildUserObjectFromDataBuffer(IntPtr dataBuffer, int index)
        {

            int iD = dmscli.aaApi_DmsDataBufferGetNumericProperty(dataBuffer, 1, index);
            string name = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 2, index);
            string description = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 3, index);

            string email = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 5, index);
            string secProvider = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 7, index);
            UserType userType = getUserType(iD, dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 6, index));

            // The extended fields are read only when admin setup exists and the buffer reports
            // type 94. Otherwise the short constructor is used and those fields stay unset.
            if (dmscli.aaApi_HasAdminSetup() && dmscli.aaApi_DmsDataBufferGetType(dataBuffer) == 94)
            {
                // Connection state is queried once per user, so writing N users makes N extra
                // calls.
                bool isConnected = dmscli.aaApi_IsUserConnected(iD);

                bool isActive = dmscli.aaApi_DmsDataBufferGetNumericProperty(dataBuffer, 8, index) == 1;

                // Empty strings leave the dates null. Any other text goes through DateTime.Parse,
                // which uses the current culture and throws on text it cannot parse.
                string GracePeriodExpirationDate = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 9, index);
                string LicenseExpirationDate = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 10, index);

                System.Nullable<DateTime> GracePeriodExpirationDate_dt = new System.Nullable<DateTime>();
                if (GracePeriodExpirationDate != "")
                    GracePeriodExpirationDate_dt = DateTime.Parse(GracePeriodExpirationDate);

                System.Nullable<DateTime> LicenseExpirationDate_dt = new System.Nullable<DateTime>();
                if (LicenseExpirationDate != "")
                    LicenseExpirationDate_dt = DateTime.Parse(LicenseExpirationDate);

                // The constructor receives the negation of isActive.
                return new User(iD, name, description, email, secProvider, userType, isConnected, !isActive, GracePeriodExpirationDate_dt, LicenseExpirationDate_dt);
            }
            return new User(iD, name, description, email, secProvider, userType);
        }

        /// <summary>
        /// Same rule as getGroupType in Get-PWGroup, keyed on the User manager type: "W" with
        /// mappings is Synced, "W" without is Windows, anything else is Logical.
        /// </summary>
        private static UserType getUserType(int userID, string baseType)
        {
            if (baseType == "W")
            {
                string getUserAuthStatus_SQL = "select o_sidno,o_itemtype,o_itemno,o_status from ds_mapping where o_itemtype=" + (int)dmscli.ManagerTypes.User + " AND o_itemno=" + userID.ToString();

                IntPtr UserMapResultBuffIntPtr = dmscli.aaApi_SqlSelectDataBuffer(getUserAuthStatus_SQL, null);

                int mappingCount = dmscli.aaApi_DmsDataBufferGetCount(UserMapResultBuffIntPtr);
                dmscli.aaApi_DmsDataBufferFree(UserMapResultBuffIntPtr);

                if (mappingCount == 0)
                    return UserType.Windows;
                else
                    return UserType.Synced;
            }
            
            return UserType.Logical ;

        }

        /// <summary>
        /// Unlike getSingleUserByName, this throws when no user matches as well as when several do.
        /// </summary>
        internal static User getSingleUserById(int userID)
        {
            User returnValue = null;
            int objectsGenerated = 0;
            GetPWUser gu = new GetPWUser();
            gu.UserID = userID;

            foreach (User u in gu.Invoke())
            {
                objectsGenerated++;
                returnValue = u;
            }

            if (returnValue == null || objectsGenerated != 1)
                throw new Exception("Error selecting single User by UserID");
                

            return returnValue;
        }

        /// <summary>
        /// Returns null when nothing matches. Wildcard characters in the name can produce several
        /// matches, which throws.
        /// </summary>
        internal static User getSingleUserByName(string userName)
        {

            User returnValue = null;
            int objectsGenerated = 0;
            GetPWUser gu = new GetPWUser();
            gu.UserName = userName;

            foreach (User u in gu.Invoke())
            {
                objectsGenerated++;
                returnValue = u;
            }

            if (objectsGenerated > 1)
                throw new Exception ("More than one User returned for UserName, this is not supported");
                

            return returnValue;

        }

    }
}

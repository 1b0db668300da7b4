/*
 * Finds ProjectWise user lists by list ID, by owner, by user or group membership or
 * non-membership, or by name, and writes each one as a UserList object. ProcessRecord makes one
 * selection call into a data buffer and may narrow it by a wildcard name on column 2. It then
 * builds one object per row, and building an object may look up its owner with a separate
 * Get-PWUser run. getSingleUserListById reuses the cmdlet to fetch exactly one list.
 */
using System;
using System.Management.Automation;
using Bentley.ProjectWise.PowerShell.Common;
using PwApiWrapper;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    [Cmdlet(VerbsCommon.Get, "PWUserList", DefaultParameterSetName = "UserListID")]
    public class GetPWUserList : PWCmdlet
    {
        private int _UserListID;
        [Parameter(Position = 0, ValueFromPipelineByPropertyName = true, ParameterSetName = "UserListID")]
        [ValidateNotNullOrEmpty]
        public int UserListID
        {
            get { return this._UserListID; }
            set { this._UserListID = value; }
        }
        
        private int _GroupID;
        [Parameter(Mandatory = true, ParameterSetName = "ListsByGroupID")]
        [ValidateNotNullOrEmpty]
        public int GroupID
        {
            get { return this._GroupID; }
            set { this._GroupID = value; }
        }

        private int _UserID;
        [Parameter(Mandatory = true, ParameterSetName = "ListsByUserID")]
        [ValidateNotNullOrEmpty]
        public int UserID
        {
            get { return this._UserID; }
            set { this._UserID = value; }
        }

        private bool _Exclude;
        [Parameter(ParameterSetName = "ListsByUserID")]
        [Parameter(ParameterSetName = "ListsByGroupID")]
        public SwitchParameter Exclude
        {
            get { return this._Exclude; }
            set { this._Exclude = value; }
        }

        private string _UserListName;
        [Parameter(Position = 0, ParameterSetName = "ListsByName")]
        [ValidateNotNullOrEmpty]
        public string UserListName
        {
            get { return _UserListName; }
            set { _UserListName = value; }
        }

        private User _Owner;
        [Parameter(ValueFromPipeline = true, ParameterSetName = "ListsByOwner")]
        [ValidateNotNullOrEmpty]
        public User Owner
        {
            get { return _Owner; }
            set { _Owner = value; }
        }


        protected override void ProcessRecord()
        {
            RequireSession();
            IntPtr dataBufferIntPtr = IntPtr.Zero;

            try
            {
                // The branches are tested in this order and the first match wins: list ID, owner,
                // user ID, group ID, then all lists. Exclude is shared by the user and group
                // parameter sets and switches from the members lookup to the not-in lookup. When
                // no ID is given, Exclude has no effect.
                if (_UserListID > 0)
                {
                    // Only the first slot carries a value here. The owner lookup below passes -1
                    // in the first two slots and the owner's UserID in the third.
                    dataBufferIntPtr = dmscli.aaApi_SelectUserListDataBufferByProp(_UserListID, -1, -1);
                }
                else if (_Owner != null)
                {
                    dataBufferIntPtr = dmscli.aaApi_SelectUserListDataBufferByProp(-1, -1, _Owner.UserID);
                }
                else if (_UserID > 0 && Exclude == false)
                {
                    dataBufferIntPtr = dmscli.aaApi_SelectUserListDataBufferByMembers(-1, -1, (int)dmscli.ManagerTypes.User, _UserID);
                }
                else if (_UserID > 0 && Exclude == true)
                {
                    dataBufferIntPtr = dmscli.aaApi_SelectUserListDataBufferUserNotIn(-1, -1, (int)dmscli.ManagerTypes.User, _UserID);
                }
                else if (_GroupID > 0 && Exclude == false)
                {
                    dataBufferIntPtr = dmscli.aaApi_SelectUserListDataBufferByMembers(-1, -1, (int)dmscli.ManagerTypes.Group, _GroupID);
                }
                else if (_GroupID > 0 && Exclude == true)
                {
                    dataBufferIntPtr = dmscli.aaApi_SelectUserListDataBufferUserNotIn(-1, -1, (int)dmscli.ManagerTypes.Group, _GroupID);
                }
                else
                {
                    dataBufferIntPtr = dmscli.aaApi_SelectUserListDataBuffer();
                }
                int buffCount = dmscli.aaApi_DmsDataBufferGetCount(dataBufferIntPtr);
                // The name filter runs after whichever selection was made, so the count is read
                // again from the filtered buffer before the loop uses it.
                if (_UserListName != null)
                {
                    FilterDmsDataBufferByWildcardString(dataBufferIntPtr, 2, _UserListName);
                    buffCount = dmscli.aaApi_DmsDataBufferGetCount(dataBufferIntPtr);
                }

                if (buffCount < 0)
                    ThrowPWError("Error selecting User Lists");
                else if (buffCount == 0)
                    base.WriteVerbose("0 User Lists found");
                else
                {
                    base.WriteVerbose(buffCount + " User Lists found");
                    for (Int32 index = 0; index < buffCount; index++)
                    {
                        // Passing true asks PowerShell to enumerate the object if it is
                        // enumerable.
                        base.WriteObject(buildUserListObjectFromDataBuffer(dataBufferIntPtr, index), true);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ThrowPWError(ex, "getting User List Data", ErrorCategory.NotSpecified, false);
            }
            finally
            {
                if (dataBufferIntPtr != IntPtr.Zero)
                    dmscli.aaApi_DmsDataBufferFree(dataBufferIntPtr);
            }
        }

        /// <summary>
        /// Reads columns 1 to 5 of one row: ID, name, description, a numeric type code cast to
        /// UserListType, and the owner's user ID. An owner ID of 0 or below leaves owner null.
        /// Otherwise the full User is fetched, which runs a separate user selection for every such
        /// row.
        /// </summary>
        protected UserList buildUserListObjectFromDataBuffer(IntPtr dataBuffer, int index)
        {
            int userListID = dmscli.aaApi_DmsDataBufferGetNumericProperty(dataBuffer, 1, index);
            string userListName = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 2, index);
            string userListDescription = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 3, index);
            UserListType userListType = (UserListType)dmscli.aaApi_DmsDataBufferGetNumericProperty(dataBuffer, 4, index);
            User owner = null;
            int ownerID = dmscli.aaApi_DmsDataBufferGetNumericProperty(dataBuffer, 5, index);
            if (ownerID > 0)
            {
                try
                {
                    owner = GetPWUser.getSingleUserById(ownerID);
                }
                catch (Exception ex)
                {
                    // A failed owner lookup is reported here, including when the ID matches no
                    // user or more than one.
                    ThrowPWError(ex, "getting UserList owner user object.", ErrorCategory.NotSpecified, false);
                }
            }
            return new UserList(userListID, userListName, userListDescription, owner, userListType);
        }

        /// <summary>
        /// Runs a fresh GetPWUserList through Invoke with only UserListID set and counts what it
        /// yields. One list is returned, while zero or more than one throws. For example, an ID
        /// matching no list leaves objectsGenerated at 0 and returnValue null, so the exception is
        /// raised.
        /// </summary>
        internal static UserList getSingleUserListById(int userListID)
        {
            UserList returnValue = null;
            int objectsGenerated = 0;
            GetPWUserList gl = new GetPWUserList();
            gl.UserListID = userListID;

            foreach (UserList u in gl.Invoke())
            {
                objectsGenerated++;
                returnValue = u;
            }

            if (returnValue == null || objectsGenerated != 1)
                throw new Exception("Error selecting single UserList by UserListID");


            return returnValue;
        }

    }
}

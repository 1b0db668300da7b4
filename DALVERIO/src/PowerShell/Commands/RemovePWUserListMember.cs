/*
 * Removes a single member (a user, a group or another user list) from the ProjectWise user list
 * named by ID, after requiring a session and admin rights. The target list is resolved first. The
 * member is then resolved by whichever member ID is positive and tagged with a matching API member
 * type. Membership is checked by running GetPWUserListMember in-process; a non-member gets a
 * warning, and a member is removed through aaApi_RemoveUserListMember.
 */
using System;
using System.Management.Automation;
using PwApiWrapper;
using Bentley.ProjectWise.PowerShell.Common;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    [Cmdlet(VerbsCommon.Remove, "PWUserListMember")]
    public class RemovePWUserListMember : PWCmdlet
    {
        /// <summary>
        /// ID names the user list being edited. UserID, GroupID and UserListID name the member,
        /// with one per parameter set.
        /// </summary>
        private int _ID;
        private int _UserID;
        private int _GroupID;
        private int _UserListID;

        /// <summary>
        /// Mandatory in every parameter set; only the member parameter varies between sets.
        /// </summary>
        [Parameter(
            Position = 0,
            Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        [Parameter(
            ValueFromPipelineByPropertyName = true,
            Mandatory = true,
            ParameterSetName = "UserID")]
        [ValidateNotNullOrEmpty]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        [Parameter(
            ValueFromPipelineByPropertyName = true,
            Mandatory = true,
            ParameterSetName = "GroupID")]
        [ValidateNotNullOrEmpty]
        public int GroupID
        {
            get { return _GroupID; }
            set { _GroupID = value; }
        }

        [Parameter(
            ValueFromPipelineByPropertyName = true,
            Mandatory = true,
            ParameterSetName = "UserListID")]
        [ValidateNotNullOrEmpty]
        public int UserListID
        {
            get { return _UserListID; }
            set { _UserListID = value; }
        }

        protected override void ProcessRecord()
        {
            RequireSession();

            RequireAdmin();

            // Looked up in its own try so that a failure here is reported as a problem fetching
            // the target list, not as a removal error.
            UserList originalList = null;

            try
            {
                originalList = GetPWUserList.getSingleUserListById(_ID);
            }
            catch (Exception e)
            {
                ThrowPWError(e, "getting original UserList object");
            }

            try
            {
                IUserListable member = null;
                PwApiWrapper.dmscli.ManagerTypes memberType = PwApiWrapper.dmscli.ManagerTypes.None;

                // The first positive ID decides the member type. Unbound int parameters stay 0, so
                // only the one from the chosen set passes.
                if (_UserID > 0)
                {
                    member = GetPWUser.getSingleUserById(_UserID);
                    memberType = PwApiWrapper.dmscli.ManagerTypes.User;
                }
                else if (_GroupID > 0)
                {
                    member = GetPWGroup.getSingleGroupById(_GroupID);
                    memberType = PwApiWrapper.dmscli.ManagerTypes.Group;
                }
                else if (_UserListID > 0)
                {
                    UserList userlist = GetPWUserList.getSingleUserListById(_UserListID);
                    memberType = PwApiWrapper.dmscli.ManagerTypes.UserList;

                    // Refuses to remove a list from itself, for example -ID 7 with -UserListID 7.
                    if (userlist.ID == originalList.ID)
                    {
                        ThrowPWError("Error removing UserList from UserList: Cannot remove a UserList from itself.");
                    }

                    member = userlist;
                }

                if (member == null)
                {
                    ThrowPWError("Error selecting UserList member object to remove");
                }

                // Matches on both the ID and the runtime type name, so a user and a group that
                // share a numeric ID are not confused.
                if (!isMemberOfUserList(member.ID, _ID, member.GetType().Name))
                {
                    WriteWarning(member.GetType().Name + " is already not a member of this UserList.");
                    return;
                }

                // memberType tells the API which kind of object member.ID refers to.
                if (!dmscli.aaApi_RemoveUserListMember(_ID, memberType, member.ID))
                {
                    ThrowPWError("Error removing " + member.GetType().Name + " from UserList");
                }

                WriteVerbose("1 " + member.GetType().Name + " removed from UserList");
            }
            catch (Exception e)
            {
                ThrowPWError(e, "removing member object from UserList");
            }
        }

        /// <summary>
        /// Runs GetPWUserListMember in-process for the list and scans its UserListMember results.
        /// Both MemberID and MemberType must match, and memberType is compared as a plain string.
        /// </summary>
        private static bool isMemberOfUserList(int memberID, int listID, string memberType)
        {
            GetPWUserListMember gpulm = new GetPWUserListMember();
            gpulm.UserListID = listID;

            foreach (UserListMember member in gpulm.Invoke())
            {
                if (member.MemberID == memberID && member.MemberType == memberType)
                {
                    return true;
                }
            }

            return false;
        }
    }
}

/*
 * Exercises the user-list cmdlets: listing and filtering lists, creating, renaming and deleting
 * them, and adding and removing members that can be users, groups or other lists. The expectations
 * assume two starting lists, Project Team as ID 1 with no owner and Contacts as ID 2 owned by
 * jdoe, and that lists created in a test take IDs 3 and then 4. Error checks read the last record
 * on the error stream, so a command raising several errors is judged by its final one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using Bentley.ProjectWise.PowerShell.Common;
using Xunit;

namespace DALVERIO.Tests
{
    public class UserListTests : PWTestBase
    {
        public UserListTests()
        {
            Run("$null = Open-PWConnection demo admin pwadmin -Admin");
        }

        private static IEnumerable<string> Names(IEnumerable<PSObject> objects)
        {
            // Lists and members both reduce to their names; any other object throws
            // InvalidCastException.
            return objects.Select(o => o.BaseObject is UserList l ? l.UserListName : ((UserListMember)o.BaseObject).Name);
        }

        /// <summary>
        /// Last() throws if the command raised no error, which fails the test.
        /// </summary>
        private string ErrorId => Last.Streams.Error.Last().FullyQualifiedErrorId;

        [Fact]
        public void GetPWUserListSelectsByIDNameOwnerAndMembers()
        {
            List<UserList> all = Run("Get-PWUserList").Select(o => (UserList)o.BaseObject).ToList();
            Assert.Equal(new[] { "Project Team", "Contacts" }, all.Select(l => l.UserListName));
            // Project Team has no owner, so Owner is null rather than an empty user.
            Assert.Null(all[0].Owner);
            Assert.Equal("jdoe", all[1].Owner.UserName);

            Assert.Equal(new[] { "Contacts" }, Names(Run("Get-PWUserList -UserListID 2")));
            // '*te?m' matches Team in Project Team only if matching ignores case, since the name
            // has a capital T; Contacts has no such run of letters.
            Assert.Equal(new[] { "Project Team" }, Names(Run("Get-PWUserList -UserListName '*te?m'")));
            // A piped user selects the lists that user owns.
            Assert.Equal(new[] { "Contacts" }, Names(Run("Get-PWUser -UserName jdoe | Get-PWUserList")));
            // -UserID and -GroupID select lists holding that member; -Exclude returns the rest.
            Assert.Equal(new[] { "Project Team" }, Names(Run("Get-PWUserList -UserID 2")));
            Assert.Equal(new[] { "Contacts" }, Names(Run("Get-PWUserList -UserID 2 -Exclude")));
            Assert.Equal(new[] { "Project Team" }, Names(Run("Get-PWUserList -GroupID 3")));
            Assert.Equal(new[] { "Contacts" }, Names(Run("Get-PWUserList -GroupID 3 -Exclude")));
        }

        [Fact]
        public void NewPWUserListCreatesAccessControlWithoutOwnerAndAddressBookWithOwner()
        {
            // An AccessControl list drops the Owner with a warning instead of failing.
            UserList reviewers = (UserList)Run("New-PWUserList Checkers -Type AccessControl -Owner (Get-PWUser -UserName jdoe)").Single().BaseObject;
            Assert.Contains("cannot have an Owner", Warnings);
            Assert.Null(reviewers.Owner);

            // The piped user becomes the owner of the AddressBook list.
            UserList friends = (UserList)Run("Get-PWUser -UserName asmith | New-PWUserList Friends -Type AddressBook -Description Mine").Single().BaseObject;
            Assert.Equal(UserListType.AddressBook, friends.Type);
            Assert.Equal("asmith", friends.Owner.UserName);
            Assert.Equal(new[] { "Friends" }, Names(Run("Get-PWUser -UserName asmith | Get-PWUserList")));
        }

        [Fact]
        public void UpdatePWUserListChangesNameAndDescription()
        {
            UserList changed = (UserList)Run("$l = Get-PWUserList -UserListID 1; $l.UserListName = 'Bridge Team'; $l.Description = 'All'; Update-PWUserList $l").Single().BaseObject;
            Assert.Equal("Bridge Team", changed.UserListName);
            Assert.Equal("All", changed.Description);

            Run("Update-PWUserList (Get-PWUserList -UserListID 1)");
            Assert.Contains("Nothing to do", Warnings);
        }

        [Fact]
        public void RemovePWUserListDeletes()
        {
            Run("Remove-PWUserList -UserListID 1 -Force");

            Assert.Equal(new[] { "Contacts" }, Names(Run("Get-PWUserList")));
        }

        [Fact]
        public void GetPWUserListMemberNamesEachKindAndRefusesListZero()
        {
            // Sub gets ID 3 and is nested in list 1, which already holds jdoe and the Reviewers
            // group.
            Run("$null = New-PWUserList Sub -Type AccessControl; $null = Add-PWUserListMember -ID 1 -UserListID 3");

            List<UserListMember> members = Run("Get-PWUserListMember -UserListID 1").Select(o => (UserListMember)o.BaseObject).ToList();
            Assert.Equal(new[] { "jdoe", "Reviewers", "Sub" }, members.Select(m => m.Name));
            // MemberType is a plain string naming the kind of member.
            Assert.Equal(new[] { "User", "Group", "UserList" }, members.Select(m => m.MemberType));

            Run("Get-PWUserListMember 0");
            Assert.StartsWith("Invalid UserListID", ErrorId);
        }

        [Fact]
        public void AddPWUserListMemberAddsUsersGroupsAndListsOfTheSameOwnerAndType()
        {
            // List 2 is the AddressBook owned by jdoe, so Close, made the same way, matches it in
            // both owner and type.
            Assert.Equal(new[] { "bwilson" }, Names(Run("Add-PWUserListMember -ID 2 -UserID 4")));
            Assert.Equal(new[] { "Engineers" }, Names(Run("Add-PWUserListMember -ID 2 -GroupID 2")));
            Run("$null = Get-PWUser -UserName jdoe | New-PWUserList Close -Type AddressBook");
            Assert.Equal(new[] { "Close" }, Names(Run("Add-PWUserListMember -ID 2 -UserListID 3")));
            Assert.Equal(new[] { "bwilson", "Engineers", "Close" }, Names(Run("Get-PWUserListMember 2")));

            Run("Add-PWUserListMember -ID 2 -UserListID 2");
            Assert.StartsWith("Error adding UserList to UserList: Cannot add a UserList to itself.", ErrorId);
            // List 1 has no owner, unlike jdoe's list 2, so the owner check fails.
            Run("Add-PWUserListMember -ID 2 -UserListID 1");
            Assert.StartsWith("Error adding UserList to UserList: Owner must be the same", ErrorId);
            // Book gets ID 4 and, like list 1, has no owner, so only its AddressBook type clashes
            // with the AccessControl list 1.
            Run("$null = New-PWUserList Book -Type AddressBook; Add-PWUserListMember -ID 1 -UserListID 4");
            Assert.StartsWith("Error adding UserList to UserList: Type must be the same", ErrorId);
        }

        [Fact]
        public void RemovePWUserListMemberRemovesEachKindAndWarnsForNonMembers()
        {
            Run("$null = New-PWUserList Sub -Type AccessControl; $null = Add-PWUserListMember -ID 1 -UserListID 3");

            // One removal per kind empties list 1, so its starting members were exactly user 2 and
            // group 3, plus the nested Sub.
            Run("Remove-PWUserListMember -ID 1 -UserID 2; Remove-PWUserListMember -ID 1 -GroupID 3; Remove-PWUserListMember -ID 1 -UserListID 3");
            Assert.Empty(Run("Get-PWUserListMember 1"));

            Run("Remove-PWUserListMember -ID 1 -UserID 2");
            Assert.Equal("User is already not a member of this UserList.", Warnings);
            // Removing a list from itself is an error, not a non-member warning.
            Run("Remove-PWUserListMember -ID 1 -UserListID 1");
            Assert.StartsWith("Error removing UserList from UserList: Cannot remove a UserList from itself.", ErrorId);
        }
    }
}

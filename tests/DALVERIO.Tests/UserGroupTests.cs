/*
 * Exercises the user, group and group-membership cmdlets and reads results back as User and Group
 * objects. The expectations assume fixed starting data: users admin, jdoe, asmith and bwilson,
 * with admin, asmith and bwilson as IDs 1, 3 and 4; groups Administrators, Engineers and
 * Reviewers, with Engineers and Reviewers as IDs 2 and 3; Engineers holding jdoe and asmith, and
 * Reviewers holding asmith and bwilson. Each test starts in the admin session opened by the
 * constructor, and several tests change that data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using Bentley.ProjectWise.PowerShell.Common;
using Xunit;

namespace DALVERIO.Tests
{
    public class UserGroupTests : PWTestBase
    {
        public UserGroupTests()
        {
            Run("$null = Open-PWConnection demo admin pwadmin -Admin");
        }

        private static IEnumerable<string> Names(IEnumerable<PSObject> objects)
        {
            // Results may be User or Group objects; anything else throws InvalidCastException.
            return objects.Select(o => o.BaseObject is User u ? u.UserName : ((Group)o.BaseObject).GroupName);
        }

        private User UserNamed(string name)
        {
            // Single throws unless the name matches exactly one user.
            return (User)Run("Get-PWUser -UserName " + name).Single().BaseObject;
        }

        [Fact]
        public void GetPWUserFiltersAndTellsTypesAndLoginData()
        {
            Assert.Equal(new[] { "admin", "jdoe", "asmith", "bwilson" }, Names(Run("Get-PWUser")));
            // '*s?i*' picks asmith (s, any one character, then i) and the Description filter adds
            // bwilson, in that order.
            Assert.Equal(new[] { "asmith", "bwilson" }, Names(Run("Get-PWUser -UserName '*s?i*'; Get-PWUser -Description 'Bob*'")));
            Assert.Equal(new[] { "jdoe" }, Names(Run("Get-PWUser -EMail 'jdoe@*'")));

            User asmith = (User)Run("Get-PWUser -UserID 3").Single().BaseObject;
            Assert.Equal(UserType.Windows, asmith.Type);
            Assert.False(asmith.IsConnected);
            Assert.False(asmith.Disabled);
            Assert.Equal(new DateTime(2024, 3, 10, 14, 0, 0), asmith.CreationDate);
            Assert.Equal(UserType.Synced, UserNamed("jdoe").Type);
            Assert.Equal(UserType.Logical, UserNamed("admin").Type);
            Assert.True(UserNamed("admin").IsConnected);

            // Switching to the non-admin jdoe session makes admin's IsConnected come back null
            // instead of true.
            Run("$null = Open-PWConnection demo jdoe jdoe1");
            Assert.Null(UserNamed("admin").IsConnected);
        }

        [Fact]
        public void NewPWUserCreatesLogicalAndDomainUsersOnceEach()
        {
            User carol = (User)Run("New-PWUser carol secret -Description Carol -Email carol@example.com").Single().BaseObject;
            Assert.Equal(UserType.Logical, carol.Type);
            Assert.Equal("carol@example.com", UserNamed("carol").Email);
            // With -DomainUser the second value becomes SecProvider and the user is typed Windows.
            User dave = (User)Run("New-PWUser -DomainUser dave EXAMPLE").Single().BaseObject;
            Assert.Equal("EXAMPLE", dave.SecProvider);
            Assert.Equal(UserType.Windows, dave.Type);

            // A second carol must fail with the duplicate-name error ID in the warning text plus
            // an error record.
            Run("New-PWUser carol other");
            Assert.Contains("PW Error ID#: 58093", Warnings);
            Assert.NotEmpty(Last.Streams.Error);

            // The logical user can log in with the password given at creation.
            Assert.True((bool)Run("Open-PWConnection demo carol secret").Single().BaseObject);
        }

        [Fact]
        public void UpdatePWUserChangesFieldsAndPassword()
        {
            // Properties edited on the fetched object are written back by Update-PWUser; the
            // re-read below checks they were stored, not just set on the object.
            User changed = (User)Run("$u = Get-PWUser -UserName jdoe; $u.Description = 'Lead'; $u.Email = 'lead@example.com'; Update-PWUser $u").Single().BaseObject;
            Assert.Equal("Lead", changed.Description);
            Assert.Equal("lead@example.com", UserNamed("jdoe").Email);

            Run("Update-PWUser (Get-PWUser -UserName jdoe) -Password fresh");
            // The old password now yields no output at all rather than false.
            Assert.Empty(Run("Open-PWConnection demo jdoe jdoe1"));
            Assert.True((bool)Run("Open-PWConnection demo jdoe fresh").Single().BaseObject);

            // The admin session is reopened first, since the logins above left jdoe connected; an
            // unchanged user then only warns.
            Run("$null = Open-PWConnection demo admin pwadmin -Admin; Update-PWUser (Get-PWUser -UserName jdoe)");
            Assert.Contains("Nothing to do", Warnings);
        }

        [Fact]
        public void RemovePWUserDeletesByNameAndByID()
        {
            // Removing asmith also drops that user from Engineers, which Get-PWGroupMember 2
            // confirms.
            Run("Remove-PWUser -UserName asmith -Force; Remove-PWUser -UserID 4 -Force");
            Assert.Equal(new[] { "admin", "jdoe" }, Names(Run("Get-PWUser")));
            Assert.Equal(new[] { "jdoe" }, Names(Run("Get-PWGroupMember 2")));

            Run("Remove-PWUser -UserName nobody -Force");
            // Equal, not Contains, so this must be the whole warning text.
            Assert.Equal("No matching Users found.", Warnings);
        }

        [Fact]
        public void GetPWGroupSelectsByIDNameAndUser()
        {
            Assert.Equal(new[] { "Administrators", "Engineers", "Reviewers" }, Names(Run("Get-PWGroup")));
            Assert.Equal(new[] { "Engineers" }, Names(Run("Get-PWGroup -GroupID 2")));
            // '*er?' needs er plus one final character, so Engineers and Reviewers match but
            // Administrators, ending in ors, does not.
            Assert.Equal(new[] { "Engineers", "Reviewers" }, Names(Run("Get-PWGroup -GroupName '*er?'")));
            Assert.Equal(new[] { "Engineers", "Reviewers" }, Names(Run("Get-PWGroup -UserID 3")));
            // -Exclude turns the filter around to the groups user 3 is not in.
            Assert.Equal(new[] { "Administrators" }, Names(Run("Get-PWGroup -UserID 3 -Exclude")));
            Assert.Equal(GroupType.Windows, ((Group)Run("Get-PWGroup -GroupID 2").Single().BaseObject).Type);
        }

        [Fact]
        public void NewPWGroupCreatesLogicalDomainAndRefusedAdminGroups()
        {
            Group designers = (Group)Run("New-PWGroup Designers 'Design team'").Single().BaseObject;
            Assert.Equal(GroupType.Logical, designers.Type);
            Group surveyors = (Group)Run("New-PWGroup -DomainGroup Surveyors -SecProvider EXAMPLE").Single().BaseObject;
            Assert.Equal("EXAMPLE", ((Group)Run("Get-PWGroup -GroupID " + surveyors.GroupID).Single().BaseObject).SecProvider);

            // -Admin fails with this warning yet still returns a group, which must not be the
            // existing group 1.
            Group admins = (Group)Run("New-PWGroup Admins2 -Admin").Single().BaseObject;
            Assert.Equal("Failed to Create Admin Group", Warnings);
            Assert.NotEqual(1, admins.GroupID);
        }

        [Fact]
        public void UpdatePWGroupChangesNameDescriptionAndType()
        {
            // The string 'Windows' is converted to GroupType on assignment, and all three changes
            // go through one Update-PWGroup call.
            Group changed = (Group)Run("$g = Get-PWGroup -GroupID 3; $g.GroupName = 'Checkers'; $g.Description = 'Check'; $g.Type = 'Windows'; Update-PWGroup $g").Single().BaseObject;
            Assert.Equal("Checkers", changed.GroupName);
            Assert.Equal("Check", changed.Description);
            Assert.Equal(GroupType.Windows, changed.Type);

            Run("Update-PWGroup (Get-PWGroup -GroupID 3)");
            Assert.Contains("Nothing to do", Warnings);
        }

        [Fact]
        public void RemovePWGroupDeletesByNameAndByID()
        {
            Run("Remove-PWGroup -GroupName Reviewers -Force; Remove-PWGroup -GroupID 2 -Force");

            Assert.Equal(new[] { "Administrators" }, Names(Run("Get-PWGroup")));
        }

        [Fact]
        public void GetPWGroupMemberGivesUsersAndRefusesGroupZero()
        {
            Assert.Equal(new[] { "jdoe", "asmith" }, Names(Run("Get-PWGroupMember -GroupID 2")));

            // Group ID 0 is refused with an error record rather than an empty result.
            Run("Get-PWGroupMember -GroupID 0");
            Assert.StartsWith("Invalid GroupID", Last.Streams.Error.Single().FullyQualifiedErrorId);
        }

        [Fact]
        public void AddPWGroupMemberAddsByIDsAndByNames()
        {
            // Positional arguments are group then user, and only the added user is returned.
            Assert.Equal(new[] { "admin" }, Names(Run("Add-PWGroupMember 3 1")));
            Assert.Equal(new[] { "bwilson" }, Names(Run("Add-PWGroupMember -GroupName Engineers -UserName bwilson")));

            // Reviewers already held asmith and bwilson, so admin joins them.
            Assert.Equal(new[] { "admin", "asmith", "bwilson" }, Names(Run("Get-PWGroupMember 3")));
            Assert.Contains("bwilson", Names(Run("Get-PWGroupMember 2")));
        }

        [Fact]
        public void RemovePWGroupMemberRemovesAndWarnsForNonMembers()
        {
            // The removed user is returned; a second removal below only warns.
            Assert.Equal(new[] { "asmith" }, Names(Run("Remove-PWGroupMember -GroupID 3 -UserID 3")));
            Assert.Equal(new[] { "bwilson" }, Names(Run("Get-PWGroupMember 3")));

            Run("Remove-PWGroupMember -GroupID 3 -UserID 3");
            Assert.Equal("User is already not a member of this Group.", Warnings);
        }
    }
}

/*
 * Drives the storage and table-setup cmdlets through Run and checks their output, the Warnings and
 * Verbose text, the error stream of Last and, through dmscli SQL calls, the rows left in the
 * database. xUnit builds a new instance for each test, so the constructor reopens the admin
 * session before every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using Bentley.ProjectWise.PowerShell.Common;
using PwApiWrapper;
using Xunit;

namespace DALVERIO.Tests
{
    public class SetupTests : PWTestBase
    {
        public SetupTests()
        {
            Run("$null = Open-PWConnection demo admin pwadmin -Admin");
        }

        /// <summary>
        /// Casts each result to Storage, so any other object in the output throws
        /// InvalidCastException instead of being skipped.
        /// </summary>
        private static IEnumerable<string> Names(IEnumerable<PSObject> storages) => storages.Select(s => ((Storage)s.BaseObject).Name);

        /// <summary>
        /// True only when sqlite_master holds exactly one entry with that exact name; the name is
        /// pasted into the SQL text as given.
        /// </summary>
        private static bool TableExists(string table)
        {
            return dmscli.aaApi_DmsDataBufferGetCount(dmscli.aaApi_SqlSelectDataBuffer("select name from sqlite_master where name = '" + table + "'", null)) == 1;
        }

        [Fact]
        public void GetPWStorageSelectsByIDNameAndProjectWithBackslashPaths()
        {
            List<Storage> all = Run("Get-PWStorage").Select(s => (Storage)s.BaseObject).ToList();
            Assert.Equal(new[] { "Main", "Archive", "Legacy" }, all.Select(s => s.Name));
            Assert.Equal(@"D:\PWStorage\Main", all[0].Path);
            Assert.Equal("localhost", all[0].Host);
            // Listing storages whose paths hold backslashes must leave this warning.
            Assert.Contains("The \\ character was found", Warnings);

            Assert.Equal(new[] { "Archive" }, Names(Run("Get-PWStorage -StorageID 2")));
            // Both commands run in one script and their results are joined in order: '*a?n*'
            // matches only Main (a, any one character, then n), and L* adds Legacy.
            Assert.Equal(new[] { "Main", "Legacy" }, Names(Run("Get-PWStorage -Name '*a?n*'; Get-PWStorage -Name L*")));
            Assert.Equal(new[] { "Archive" }, Names(Run("Get-PWStorage -ProjectID 2")));
        }

        [Fact]
        public void NewPWStorageStoresSlashesAndRefusesATakenName()
        {
            // Forward slashes given on creation come back as backslashes on the returned object,
            // while the dms_stor row read below keeps them as typed.
            Storage extra = (Storage)Run("New-PWStorage Extra srv2 F:/Store/Extra -Description More").Single().BaseObject;
            Assert.Equal(@"F:\Store\Extra", extra.Path);
            Assert.Equal("More", ((Storage)Run("Get-PWStorage -Name Extra").Single().BaseObject).Description);
            IntPtr stored = dmscli.aaApi_SqlSelectDataBuffer("select o_path from dms_stor where o_storname = 'Extra'", null);
            Assert.Equal("F:/Store/Extra", dmscli.aaApi_DmsDataBufferGetStringProperty(stored, 1, 0));

            // Reusing the name Main must fail with both a warning carrying the error ID and a
            // record on the error stream.
            Run("New-PWStorage Main srv2 F:/x");
            Assert.Contains("PW Error ID#: 58093", Warnings);
            Assert.NotEmpty(Last.Streams.Error);
        }

        [Theory]
        [InlineData("Initialize-PWDmsTables", "dms_audt")]
        [InlineData("Initialize-PWCustomTables", "dms_cust_link")]
        [InlineData("Initialize-PWOdsTables", "dms_ods_class")]
        public void InitializeTablesCreatesMissingTablesInAnAdminSession(string cmdlet, string table)
        {
            // Run twice: the first call creates the table, the second finds it and still returns
            // true, so the cmdlet can be repeated.
            Assert.True((bool)Run(cmdlet + " -Verbose").Single().BaseObject);
            Assert.Contains("Table " + table + " created", Verbose);
            Assert.True(TableExists(table));
            Assert.True((bool)Run(cmdlet + " -Verbose").Single().BaseObject);
            Assert.Contains("Table " + table + " exists", Verbose);

            // After switching to the non-admin jdoe session, the same cmdlet must refuse with this
            // error ID.
            Run("$null = Open-PWConnection demo jdoe jdoe1; " + cmdlet);
            Assert.StartsWith("ProjectWise administrator session required", Last.Streams.Error.Single().FullyQualifiedErrorId);
        }

        [Fact]
        public void InitializePWDatasourceConfigEntryKeepsItsWindowsAdministratorCheck()
        {
            // Expected to fail with PlatformNotSupportedException and leave the datasource count
            // at two.
            Run("Initialize-PWDatasourceConfigEntry -SqlServer host9 'New DS' newds sa pw");

            Assert.IsType<PlatformNotSupportedException>(Last.Streams.Error.Single().Exception);
            Assert.Equal(2, Run("Get-PWDatasource").Count);
        }
    }
}

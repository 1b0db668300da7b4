/*
 * Exercises the connection cmdlets in the shared runspace. Where a console or a different library
 * path is needed, it runs them in a separate pwsh process instead. It also drives
 * ConnectionManager and the last-error calls directly, checking results against the seeded users
 * and datasources.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Bentley.ProjectWise.PowerShell.Commands;
using PwApiWrapper;
using Xunit;

namespace DALVERIO.Tests
{
    public class SessionTests : PWTestBase
    {
        [Fact]
        public void OpenPWConnectionLogsInAsUserAsAdminAndAfterLoadingModules()
        {
            // The cmdlet returns one boolean; Single fails the test on any other count.
            Assert.True((bool)Run("Open-PWConnection demo jdoe jdoe1 -Verbose").Single().BaseObject);
            Assert.Contains("connected to localhost:demo", Verbose);
            Assert.Contains("demo.db", Verbose);
            Assert.Contains("using username: jdoe", Verbose);
            // A plain user login must not report an admin session.
            Assert.DoesNotContain("Admin session", Verbose);

            Run("Open-PWConnection demo admin pwadmin -Admin -Verbose");
            Assert.Contains("logged in as Admin session", Verbose);

            // A normal user login with -LoadModules still returns true.
            Assert.True((bool)Run("Open-PWConnection demo bwilson bwilson1 -LoadModules ADMINISTRATOR -Verbose").Single().BaseObject);
            Assert.Contains("using username: bwilson", Verbose);
        }

        [Fact]
        public void OpenPWConnectionGivesThePWErrorForWrongPasswordRefusedAdminAndUnknownDatasource()
        {
            // A wrong password shows up twice: the native reason as a warning and the failure as
            // an error record.
            Run("Open-PWConnection demo jdoe wrong");
            Assert.Contains("Wrong password for user 'jdoe'", Warnings);
            Assert.Contains("Error logging in", Errors);

            Run("Open-PWConnection demo jdoe jdoe1 -Admin");
            // A refused admin login puts the native error id and the reason into the warning text.
            Assert.Contains("PW Error ID#: 58502", Warnings);
            Assert.Contains("not a member of the administrators' group", Warnings);

            Run("Open-PWConnection nosuch jdoe jdoe1");
            Assert.Contains("'nosuch' is not in the datasource list", Warnings);
            // An unknown datasource gives exactly one error record.
            Assert.Single(Last.Streams.Error);
        }

        [Fact]
        public void OpenPWConnectionGuiLogsInWithWhatIsTypedAtThePrompts()
        {
            using Process pwsh = StartPwsh("Open-PWConnection -GUI -Verbose", null);
            pwsh.StandardInput.Write("demo\nasmith\nasmith1\n");
            // Closing input ends the stream, so no prompt waits on input that never comes.
            pwsh.StandardInput.Close();
            string output = pwsh.StandardOutput.ReadToEnd();
            pwsh.WaitForExit();

            // The prompts print without newlines, and the answers come from redirected input and
            // are not echoed, so the three prompt texts run together.
            Assert.Contains("Datasource: User name: Password: ", output);
            Assert.Contains("using username: asmith", output);
            Assert.Contains("True", output);
        }

        [Fact]
        public void ClosePWConnectionLogsOut()
        {
            Run("Open-PWConnection demo jdoe jdoe1; Close-PWConnection; Get-PWUser");

            // After Close-PWConnection, the next cmdlet finds no session, and its error id starts
            // with that message.
            Assert.StartsWith("ProjectWise session not found", Last.Streams.Error.Single().FullyQualifiedErrorId);
        }

        [Fact]
        public void GetPWDatasourceListsTheDatasourcesWithTheirFields()
        {
            var datasources = Run("Get-PWDatasource").Select(d => (dynamic)d).ToList();

            // The two datasources come back in this order, with their fields filled in.
            Assert.Equal(new[] { "localhost:demo", "localhost:archive" }, datasources.Select(d => (string)d.InternalName));
            Assert.Equal("Demo Datasource", (string)datasources[0].FullName);
            Assert.Equal("SQLServer", datasources[0].DatabaseType.ToString());
            Assert.Equal("ODBC", datasources[0].InterfaceType.ToString());
            Assert.True((bool)datasources[0].IsPublishedByGateway);
            Assert.True((bool)datasources[1].IsSecure);
            Assert.Equal("Oracle", datasources[1].DatabaseType.ToString());

            // A temporary folder holds only a link under the dmsgen library's file name and is put
            // on LD_LIBRARY_PATH for a child pwsh. With the error and warning streams silenced,
            // $Error still counts the one failure.
            string onlyDmsgen = Directory.CreateTempSubdirectory().FullName;
            File.CreateSymbolicLink(Path.Combine(onlyDmsgen, "dmsgen.dll.so"), Path.Combine(RepositoryRoot, "stubs", "ProjectWise", "bin", "libpwstandin.so"));
            using Process pwsh = StartPwsh("Get-PWDatasource 2>$null 3>$null; 'errors: ' + $Error.Count", onlyDmsgen);
            pwsh.StandardInput.Close();
            string output = pwsh.StandardOutput.ReadToEnd();
            pwsh.WaitForExit();
            // The folder is removed before the assertion, so a failing check does not leave it
            // behind.
            Directory.Delete(onlyDmsgen, true);
            Assert.Contains("errors: 1", output);
        }

        [Fact]
        public void ConnectionManagerAdoptsOpensClosesAndReactivates()
        {
            // A login made outside the manager, as user id 2. The test later checks that disposing
            // the manager brings this session back.
            dmscli.aaApi_Initialize(0);
            Assert.True(dmscli.aaApi_Login(dmawin.DataSourceType.aaDTyp_DataSource, "demo", "jdoe", "jdoe1", null));

            ConnectionManager manager = new ConnectionManager();
            manager.OpenConnection(dmawin.DataSourceType.aaDTyp_DataSource, "demo", "asmith", "asmith1", null);
            // The manager's own login is now active, with user id 3.
            Assert.Equal(3, dmscli.aaApi_GetCurrentUserId());
            manager.CloseConnection();
            // Closing the manager's connection leaves no datasource active.
            Assert.Equal(IntPtr.Zero, dmscli.aaApi_GetActiveDatasource());
            manager.Dispose();
            // Dispose restores the session that was active before the manager opened its own.
            Assert.Equal(2, dmscli.aaApi_GetCurrentUserId());

            // A failed login throws ProjectWiseLoginFailedException, and its message carries the
            // native error text.
            ProjectWiseLoginFailedException failed = Assert.Throws<ProjectWiseLoginFailedException>(() =>
                new ConnectionManager().OpenConnection(dmawin.DataSourceType.aaDTyp_DataSource, "demo", "bwilson", "nope", null));
            Assert.Contains("PW Error: Wrong password for user 'bwilson'", failed.Message);

            // After the undisposed manager is collected and finalizers have run, no datasource is
            // active any more.
            OpenWithoutDispose();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Equal(IntPtr.Zero, dmscli.aaApi_GetActiveDatasource());
        }

        /// <summary>
        /// NoInlining keeps the manager in this method's own frame, so no reference to it can
        /// linger in the test method when GC.Collect runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OpenWithoutDispose()
        {
            new ConnectionManager().OpenConnection(dmawin.DataSourceType.aaDTyp_DataSource, "demo", "asmith", "asmith1", null);
        }

        [Fact]
        public void ErrorTextSaysWhatFailedUntilRemoved()
        {
            // An unknown user fails login and leaves a last-error record that can be read by id,
            // message and detail. aaApi_RemoveLastError clears it, after which the id reads 0.
            Assert.False(dmscli.aaApi_Login(dmawin.DataSourceType.aaDTyp_DataSource, "demo", "nobody", "x", null));

            int id = dmsgen.aaApi_GetLastErrorId();
            Assert.Equal((int)dmsgen.ErrorCode.AAERR_DMS_ERR_INVALID_USERNAME, id);
            Assert.Equal("Invalid user name.", dmsgen.aaApi_GetLastErrorMessage());
            Assert.Equal(dmsgen.aaApi_GetLastErrorMessage(), dmsgen.aaApi_GetMessageByErrorId(id));
            Assert.Contains("'nobody' does not exist", dmsgen.aaApi_GetLastErrorDetail());
            Assert.True(dmsgen.aaApi_RemoveLastError());
            Assert.Equal(0, dmsgen.aaApi_GetLastErrorId());
        }

        /// <summary>
        /// Runs pwsh as a dotnet local tool from the repository root and imports the built module
        /// before the command. Standard input and output are redirected so the caller can feed
        /// answers and read everything printed.
        /// </summary>
        private static Process StartPwsh(string command, string libraryPath)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = RepositoryRoot,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            // LD_LIBRARY_PATH is set only when a folder is given; otherwise the child gets this
            // process's environment.
            if (libraryPath != null)
                start.Environment["LD_LIBRARY_PATH"] = libraryPath;
            // ArgumentList passes each item as one argument, so the command text needs no extra
            // quoting for the process.
            foreach (string argument in new[] { "tool", "run", "pwsh", "-NoProfile", "-NonInteractive", "-Command",
                "Import-Module '" + typeof(OpenPWConnection).Assembly.Location + "'; " + command })
                start.ArgumentList.Add(argument);
            return Process.Start(start);
        }
    }
}

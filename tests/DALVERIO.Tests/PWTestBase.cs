/*
 * Gives each test a clean data folder copied from the repository's seed files and a PowerShell
 * runspace with the built module imported. Tests run scripts through Run and read the most recent
 * run's streams through Last and the string properties. Parallel runs are turned off for the
 * assembly, since every test resets the same data folder and native library state.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using Bentley.ProjectWise.PowerShell.Commands;
using PwApiWrapper;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DALVERIO.Tests
{
    /// <summary>
    /// Starts each test on a fresh copy of the ProjectWise stand-in's seed, in a runspace that has
    /// imported the module as pwsh does.
    /// </summary>
    public abstract class PWTestBase : IDisposable
    {
        /// <summary>
        /// Found once, by walking up from the test binaries.
        /// </summary>
        protected static readonly string RepositoryRoot = FindRepositoryRoot();
        /// <summary>
        /// Must be set in the environment; Directory.CreateDirectory throws on a null path.
        /// </summary>
        protected static readonly string DataFolder = Environment.GetEnvironmentVariable("PW_STANDIN_DIR");
        private readonly Runspace _Runspace;

        protected PowerShell Last { get; private set; }

        protected PWTestBase()
        {
            // The native library is reset before its data files are deleted and replaced.
            dmscli.aaApi_Uninitialize();
            Directory.CreateDirectory(DataFolder);
            // Deletes only top-level files, then copies every seed file in, so each test starts
            // from the seed exactly.
            foreach (string file in Directory.GetFiles(DataFolder))
                File.Delete(file);
            foreach (string file in Directory.GetFiles(Path.Combine(RepositoryRoot, "stubs", "ProjectWise", "bin", "seed")))
                File.Copy(file, Path.Combine(DataFolder, Path.GetFileName(file)));

            InitialSessionState state = InitialSessionState.CreateDefault2();
            state.ImportPSModule(new[] { typeof(OpenPWConnection).Assembly.Location });
            _Runspace = RunspaceFactory.CreateRunspace(state);
            _Runspace.Open();
        }

        protected Collection<PSObject> Run(string script)
        {
            // A new PowerShell per call keeps Last's streams to this script alone. The shared
            // runspace keeps session state, such as an open connection, from one call to the next.
            Last = PowerShell.Create();
            Last.Runspace = _Runspace;
            return Last.AddScript(script).Invoke();
        }

        protected string Warnings => string.Join("\n", Last.Streams.Warning.Select(w => w.Message));
        protected string Verbose => string.Join("\n", Last.Streams.Verbose.Select(v => v.Message));
        protected string Errors => string.Join("\n", Last.Streams.Error.Select(e => e.FullyQualifiedErrorId + ": " + e.Exception.Message));

        public void Dispose()
        {
            // xUnit calls Dispose after each test; it closes the runspace and resets the native
            // library.
            _Runspace.Dispose();
            dmscli.aaApi_Uninitialize();
        }

        private static string FindRepositoryRoot()
        {
            string folder = AppContext.BaseDirectory;
            // Walks up one folder at a time. If no DALVERIO.sln is found, GetDirectoryName reaches
            // null above the root and Path.Combine throws.
            while (!File.Exists(Path.Combine(folder, "DALVERIO.sln")))
                folder = Path.GetDirectoryName(folder);
            return folder;
        }
    }
}

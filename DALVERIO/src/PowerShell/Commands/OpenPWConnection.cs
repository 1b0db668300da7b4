/*
 * Opens a ProjectWise datasource session from PowerShell, either through the login dialog or with
 * a datasource name and optional credentials, and optionally as an admin session. BeginProcessing
 * runs once before any pipeline input. When LoadModules is given, it shuts down and restarts the
 * native API with that module mask and skips the base class setup. ProcessRecord then logs in once
 * per record, so each piped datasource name triggers its own login attempt. On success it writes
 * connection details to the verbose stream and emits true, and failures in either stage are routed
 * through ThrowPWError.
 */
using System;
using System.Management.Automation;
using System.Text;
using Bentley.ProjectWise.PowerShell.Common;
using PwApiWrapper;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    [Cmdlet(VerbsCommon.Open, "PWConnection")]
    public class OpenPWConnection : PWCmdlet
    {
        private string _DatasourceName;
        private string _UserName;
        private string _Password;
        private bool _GUI;
        private bool _Admin;
        private CustomModuleMask _LoadModules;

        /// <summary>
        /// Bound by position, straight from the pipeline, or from a piped object's Name or
        /// DatasourceName property. It belongs only to the NoGUI set, so it cannot be combined with
        /// -GUI.
        /// </summary>
        [Alias("Name")]
        [Parameter(
            Position = 0,
            ValueFromPipeline=true,
            ValueFromPipelineByPropertyName = true,
            Mandatory = true,
            HelpMessage = "The name of the Datasource to connect to.",
            ParameterSetName = "NoGUI")]
        [ValidateNotNullOrEmpty]
        public string DatasourceName
        {
            get { return _DatasourceName; }
            set { _DatasourceName = value; }
        }

        /// <summary>
        /// Not mandatory even in NoGUI. Leaving it null makes ProcessRecord announce a Single
        /// Sign-On attempt and pass null to the login call.
        /// </summary>
        [Parameter(
            Position = 1,
            ValueFromPipelineByPropertyName = true,
            HelpMessage = "The UserName to use when logging in to the DataSource (not needed for Single-Sign-On).",
            ParameterSetName = "NoGUI")]
        [ValidateNotNullOrEmpty]
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        [Parameter(
            Position = 2,
            ValueFromPipelineByPropertyName = true,
            HelpMessage = "The Password to use when logging in to the DataSource (not needed for Single-Sign-On).",
            ParameterSetName = "NoGUI")]
        [ValidateNotNullOrEmpty]
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        /// <summary>
        /// Mandatory within its own GUI set, so supplying it is what selects the dialog path.
        /// DatasourceName, UserName and Password are then unavailable.
        /// </summary>
        [Parameter(
            Mandatory = true,
            HelpMessage = "If set, the DataSource Login dialog will be used.",
            ParameterSetName = "GUI")]
        public SwitchParameter GUI
        {
            get { return _GUI; }
            set { _GUI = value; }
        }

        /// <summary>
        /// Belongs to no named set, so it applies to both paths and picks the admin variant of
        /// either the dialog or the direct login.
        /// </summary>
        [Parameter(
            HelpMessage = "If set, attempt to open this connection with admin rights.")]
        public SwitchParameter Admin
        {
            get { return _Admin; }
            set { _Admin = value; }
        }

        /// <summary>
        /// Cast to int and passed to aaApi_Initialize in BeginProcessing. A value of None keeps
        /// whatever initialization the base class performs.
        /// </summary>
        [Parameter(Mandatory=false)]
        public CustomModuleMask LoadModules
        {
            get { return _LoadModules; }
            set { _LoadModules = value; }
        }

        protected override void BeginProcessing()
        {
            // Only a mask other than None forces a re-initialization; otherwise control falls
            // through to base.BeginProcessing.
            if (CustomModuleMask.None != LoadModules)
            {
                // An API that is already running is shut down first so it can be restarted with
                // the requested modules. The ODS layer is stopped before the core API, the reverse
                // of the start order below.
                if (aaApiInitialized)
                {
                    try
                    {
                        if (!aaodsapi.aaOApi_Uninitialize())
                        {
                            ThrowPWError("Failed to uninitialize ProjectWise ODS API");
                        }

                        dmscli.aaApi_Uninitialize();

                        aaApiInitialized = false;
                        WriteDebug("PW API Uninitialized");
                    }
                    catch (Exception e)
                    {
                        ThrowPWError(e, "uninitializing ProjectWise API", ErrorCategory.NotSpecified, false);
                    }
                }
                
                try
                {
                    // The core API is started with the module mask before the ODS layer is
                    // initialized.
                    dmscli.aaApi_Initialize((int)LoadModules);
                    
                    if (!aaodsapi.aaOApi_Initialize())
                    {
                        ThrowPWError("Failed to Initialize ProjectWise ODS API");
                    }

                    // Records the restart in the same flag that the shutdown branch above checks
                    // on a later run.
                    aaApiInitialized = true;
                    
                    WriteDebug("PW API Initialized");
                }
                catch (Exception e)
                {
                    ThrowPWError(e, "initializing ProjectWise API", ErrorCategory.NotSpecified, false);
                }

                // Returning here skips base.BeginProcessing, so the custom-mask path replaces the
                // default setup rather than adding to it.
                return;
            }

            base.BeginProcessing();
        }

        protected override void ProcessRecord()
        {
            bool result = false;

            try
            {
                // The dialog functions return an int, and only a return of 1 counts as a
                // successful login.
                if (_GUI)
                {
                    if (_Admin)
                    {
                        result = (1 == dmawin.aaApi_AdminLoginDlg(dmawin.DataSourceType.aaDTyp_DataSource, null, 0, null, null));
                    }
                    else
                    {
                        result = (1 == dmawin.aaApi_LoginDlg(dmawin.DataSourceType.aaDTyp_DataSource, null, 0, null, null, null));
                    }
                }
                else
                {
                    // A null UserName is passed through unchanged, so the login call below
                    // receives null credentials.
                    if (_UserName == null)
                    {
                        WriteVerbose("No username give. Attempting Single Sign-On login.");
                    }

                    if (_Admin)
                    {
                        result = dmscli.aaApi_AdminLogin(dmawin.DataSourceType.aaDTyp_DataSource, _DatasourceName, _UserName, _Password);
                    }
                    else
                    {
                        result = dmscli.aaApi_Login(dmawin.DataSourceType.aaDTyp_DataSource, _DatasourceName, _UserName, _Password, null);
                    }
                }

                if (!result)
                {
                    // A false result is turned into an exception so that the single catch below
                    // reports API failures and thrown errors the same way, as a SecurityError.
                    throw new Exception("Error logging in");
                }

                // Connection details are read back from the active datasource rather than from the
                // parameters, so the verbose output describes the session that was actually
                // opened.
                printConnectionInfo();
                
                WriteObject(true);
            }
            catch (Exception e)
            {
                ThrowPWError(e, "logging in", ErrorCategory.SecurityError, false);
            }

        }

        private void printConnectionInfo()
        {
            // Each buffer is created with capacity 256, and the same 256 is passed to the API as
            // that buffer's length.
            StringBuilder userName = new StringBuilder(256);
            StringBuilder schemaName = new StringBuilder(256);
            StringBuilder connectionProperties = new StringBuilder(256);

            bool isODBC = false;
            int connectionType = 0;
            int dopStatus = 0;
            // Fills the three buffers and the three by-ref values for whichever datasource is
            // active after the login.
            dmscli.aaApi_GetConnectionInfo2(dmscli.aaApi_GetActiveDatasource(), ref isODBC, ref dopStatus, ref connectionType, connectionProperties, 256, userName, 256, schemaName, 256);

            WriteVerbose("Successfully connected to " + connectionProperties.ToString());
            WriteVerbose("\t(schema at: " + schemaName.ToString() + ")");
            WriteVerbose("\tusing username: " + userName.ToString());

            if (isODBC)
            {
                WriteVerbose("\tdatasource is ODBC");
            }

            // The admin note is written only when the returned connection type equals 2.
            if (connectionType == 2)
            {
                WriteVerbose("\tlogged in as Admin session");
            }
        }
    }
}

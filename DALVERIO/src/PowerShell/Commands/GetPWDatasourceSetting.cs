using System;
using System.Management.Automation;
using System.Text;
using Bentley.ProjectWise.PowerShell.Common;
using PwApiWrapper;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    /// <summary>
    /// The Get-PWDatasourceSetting command exposes the functionality to get
    /// Datasource settings within ProjectWise.  This command requires the user
    /// to have administrative privleges for a ProjectWise Datasource and is
    /// only supported in ODBC Database mode.  As ProjectWise Datasource Settings
    /// are only applicable in ODBC mode you do not have to specify a Datasource
    /// to get the Setting you require.
    /// </summary>
    /// <example>
    /// <code title="Description">This example shows how to get the value for a string settings</code> 
    /// <code>C:\PS> Get-PWDatasourceSetting DHD_DataSource -String</code>
    /// </example>
    /// <example>
    /// <code title="Description">This example shows how to get the value for a numeric setting</code>
    /// <code>PS C:\> $UseUIDSetting = $projectWiseSession.getDatasourceSetting | Get-PWSettingDetail -WhereNameIs "UseUIDToDeterminePWUser"</code>
    /// <code>C:\PS> Get-PWDatasourceSetting $UseUIDSetting.SettingID -Numeric</code></example>
    [Cmdlet(VerbsCommon.Get, "PWDatasourceSetting" , DefaultParameterSetName="numeric"  )]
    public class GetPWDatasourceSetting : PWCmdlet

    {
        private DataSourceSetting _SettingID;
        /// <summary>
        /// Gets or sets the setting ID.
        /// </summary>
        /// <example>
        /// <code>C:\PS> $DefaultCurveNameSetting = $projectWiseSession.GetDatasourceSettings | Get-PWSettingDetail -WhereNameIs DefaultCuveName
        /// C:\PS> $DefaultCurveNameSetting | Get-PWDatasourceSetting -String </code>
        /// </example>
        /// <value>The setting ID.</value>
        [Parameter(Position = 0, 
                   ValueFromPipeline = true,                   
                   Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public DataSourceSetting SettingID
        {
            get { return _SettingID; }
            set { _SettingID = value; }
        }

        /// <summary>
        /// Numeric is optional in the default "numeric" parameter set, so calling with neither
        /// switch reads a numeric setting. Supplying both switches names two parameter sets at
        /// once, and PowerShell rejects the call before ProcessRecord runs.
        /// </summary>
        private bool _Numeric;
        /// <summary>
        /// Gets or sets a switch value to indicate whether a numeric setting is
        /// the one required.  You must specify either this parameter or the <see cref="String"></see>
        /// parameter, specifing both results in an error and the cmdlet will exit.
        /// </summary>
        /// <value><c>true</c> if numeric; otherwise, <c>false</c>.</value>
        [Parameter(ParameterSetName="numeric")]        
        public SwitchParameter Numeric
        {
            get { return _Numeric; }
            set { _Numeric = value; }
        }

        private bool _String;
        /// <summary>
        /// Gets or sets a switch value to indicate if a string setting is the one 
        /// required.  You must specify either this parameter or the <see cref="Numeric"></see>
        /// parameter, specifing both results in an error and the cmdlet will exit.
        /// </summary>
        /// <value><c>true</c> if string; otherwise, <c>false</c>.</value>
        [Parameter(Mandatory=true, ParameterSetName="string")]        
        public SwitchParameter String
        {
            get { return _String; }
            set { _String = value; }
        }


        /// <summary>
        /// Processes the record.
        /// </summary>
        protected override void ProcessRecord()
        {

            // Session and admin checks run outside the try, so their errors are not rewrapped by
            // the catch below.
            RequireSession();
            RequireAdmin();
            try
            {
                if (_SettingID == DataSourceSetting.AADMS_GEN)
                    ThrowPWError("Error getting Datasource Setting: Invalid SettingID",ErrorCategory.InvalidArgument);

                // Only the String switch selects the string path, and every other case falls
                // through to the numeric read.
                if (this._String == true)
                {
                    // The buffer is sized from the reported property length. pLen is passed by ref
                    // and may be changed by the call, but it is not read afterwards.
                    int pLen = PwApiWrapper.dmscli.aaApi_GenSettingGetStringPropertyLength();
                    StringBuilder sb = new StringBuilder(pLen);

                    //Get the setting
                    if (!PwApiWrapper.dmscli.aaApi_GetStringSetting((int)_SettingID, sb, ref pLen))
                        ThrowPWError("Error getting String Datasource Setting Value");

                    //Return setting string
                    base.WriteObject(sb.ToString());
                }
                else
                {
                    int numSetting = PwApiWrapper.dmscli.aaApi_GetNumericSetting((int)_SettingID);
                    // Any negative result is treated as failure, so a setting whose stored value
                    // is negative cannot be returned by this command.
                    if (numSetting < 0)
                        ThrowPWError("Error getting Numeric Datasource Setting Value");

                    base.WriteObject(numSetting);
                }
            }

            catch (Exception ex)
            {
                ThrowPWError(ex, "getting Datasource Setting");
            }
        }
    }
}

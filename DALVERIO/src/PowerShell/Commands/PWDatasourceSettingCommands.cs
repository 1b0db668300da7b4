/*
 * Writes one datasource-wide setting, chosen from the DataSourceSetting enum, as either a number
 * or a string, then outputs true on success, or false before reporting an error.
 */
using System;
using System.Management.Automation;
using Bentley.ProjectWise.PowerShell.Common;
namespace Bentley.ProjectWise.PowerShell.Commands
{
	#region ProjectWise Command "Set PWDatasourceSetting"
	[Cmdlet(VerbsCommon.Set, "PWDatasourceSetting", DefaultParameterSetName = "numeric")]
	public class SetPWDatasourceSetting : PWCmdlet
	{
		#region Parameters - mandatory
		DataSourceSetting _SettingID;
		[ValidateNotNullOrEmpty()]
		[Parameter(Position = 0, ValueFromPipeline = true, Mandatory = true)]
		public DataSourceSetting SettingID
		{ get { return _SettingID; } set { _SettingID = value; } }
		#endregion

		#region Parameters - Optional
		int _NumericValue;
		[Parameter(Mandatory = true, ParameterSetName = "numeric")]
		public int NumericValue
		{ get { return _NumericValue; } set { _NumericValue = value; } }

		/// <summary>
		/// Its null check decides the path in ProcessRecord: null means the numeric set was used,
		/// so only the numeric value is written.
		/// </summary>
		string _StringValue;
		[ValidateNotNull()]
		[Parameter(ParameterSetName = "string")]
		public string StringValue
		{ get { return _StringValue; } set { _StringValue = value; } }
		#endregion

		protected override void ProcessRecord()
		{
			RequireSession();
			RequireAdmin();

			bool result = false;
			try
			{
				// AADMS_GEN (100) is refused as a setting ID before any write takes place.
				if (_SettingID == DataSourceSetting.AADMS_GEN)
				{
					ThrowPWError("Error getting Datasource Setting: Invalid SettingID", ErrorCategory.InvalidData);
				}

				if (_StringValue == null)
				{
					result = PwApiWrapper.dmscli.aaApi_SetNumericSetting((int)_SettingID, _NumericValue);
				}
				else
				{
					// The limit comes from aaApi_GenSettingGetStringPropertyLength; a string
					// exactly that long is still accepted.
					if (_StringValue.Length > PwApiWrapper.dmscli.aaApi_GenSettingGetStringPropertyLength())
					{ ThrowPWError("Error setting Datasource Setting: StringValue exceeds maximum length"); }

					result = PwApiWrapper.dmscli.aaApi_SetStringSetting((int)_SettingID, _StringValue);
				}

				if (!result)
				{
					ThrowPWError("Error setting Datasource Setting");
				}

				WriteVerbose("Modified 1 Datasource Setting");

				WriteObject(true);
			}
			catch (Exception ex)
			{
				// false reaches the pipeline before the error is reported, so callers collecting
				// output see false for a failed record.
				WriteObject(false);
				ThrowPWError(ex, "setting Datasource Setting");
			}
		}
	}
	#endregion
}

/*
 * Writes one per-user setting, or with Default the setting stored under user ID -1, as a number or
 * a string depending on the setting ID, then outputs true on success, or false before reporting an
 * error.
 */
using System;
using System.Management.Automation;
using Bentley.ProjectWise.PowerShell.Common;
namespace Bentley.ProjectWise.PowerShell.Commands
{
	#region ProjectWise Command "Set PWUserSetting"
	[Cmdlet(VerbsCommon.Set, "PWUserSetting", DefaultParameterSetName = "numeric")]
	public class SetPWUserSetting : PWCmdlet
	{
		#region Parameters - mandatory
		UserSetting _SettingID;
		[ValidateNotNullOrEmpty()]
		[Parameter(Position = 0, ValueFromPipeline = true, Mandatory = true)]
		public UserSetting SettingID
		{ get { return _SettingID; } set { _SettingID = value; } }

		string _StringValue;
		[Parameter(ParameterSetName = "string")]
		[ValidateNotNull()]
		public string StringValue
		{ get { return _StringValue; } set { _StringValue = value; } }
		#endregion

		#region Parameters - Optional
		/// <summary>
		/// Nullable so that ProcessRecord can tell whether a number was supplied; in the string
		/// parameter set it stays null.
		/// </summary>
		int? _NumericValue = null;
		[Parameter(Mandatory = true, ParameterSetName = "numeric")]
		[ValidateNotNullOrEmpty()]
		public int? NumericValue
		{ get { return _NumericValue; } set { _NumericValue = value; } }

		/// <summary>
		/// 0, the unset default of int, is replaced by the current user's ID in ProcessRecord.
		/// </summary>
		int _UserID;
		[ValidateNotNullOrEmpty()]
		[Parameter(ValueFromPipelineByPropertyName = true)]
		public int UserID
		{ get { return _UserID; } set { _UserID = value; } }

		bool _Default;
		[ValidateNotNullOrEmpty()]
		[Parameter(Mandatory = false)]
		public SwitchParameter Default
		{ get { return _Default; } set { _Default = value; } }
		#endregion

		protected override void ProcessRecord()
		{
			RequireSession();
			RequireAdmin();

			bool result = false;
			try
			{
				// Default takes precedence over UserID: when both are given, -1 is used.
				if (_Default)
				{
					_UserID = -1;
				}
				else if (_UserID == 0)
				{
					_UserID = PwApiWrapper.dmscli.aaApi_GetCurrentUserId();
				}

				switch (_SettingID)
				{
					case UserSetting.AADMS_PAR:
						{
							ThrowPWError("Error setting User Setting: Invalid SettingID", ErrorCategory.InvalidData);
							break;
						}
					// These five IDs hold strings and need StringValue, and every other ID except
					// AADMS_PAR is treated as numeric; for example, passing StringValue with a
					// numeric ID leaves NumericValue null and raises the String Value error.
					case UserSetting.AADMS_PAR_WRK_WORKING_DIRECTORY:
					case UserSetting.AADMS_PAR_WRK_WEB_CLIENT_WORKING_DIRECTORY:
					case UserSetting.AADMS_PAR_CNF_VER_FORMAT:
					case UserSetting.AADMS_PAR_CNF_DOC_NAME_FORMAT:
					case UserSetting.AADMS_PAR_CNF_DOC_FNAME_FORMAT:
						{
							if (_StringValue == null)
							{
								ThrowPWError("Error setting User Setting: Attempting to set String Setting with Numeric Value", ErrorCategory.InvalidType);
							}
							else
							{
								result = PwApiWrapper.dmscli.aaApi_SetUserStringSettingByUser(_UserID, (int)_SettingID, _StringValue);
							}
							break;
						}
					default:
						{
							if (_NumericValue == null)
							{
								ThrowPWError("Error setting User Setting: Attempting to set Numeric Setting with String Value", ErrorCategory.InvalidType);
							}
							else
							{
								result = PwApiWrapper.dmscli.aaApi_SetUserNumericSettingByUser(_UserID, (int)_SettingID, (int)_NumericValue);
							}
							break;
						}
				}

				if (!result)
				{
					ThrowPWError("Error setting User Setting");
				}

				WriteVerbose("Modified 1 User Setting");

				WriteObject(true);
			}
			catch (Exception ex)
			{
				// false reaches the pipeline before the error is reported.
				WriteObject(false);
				ThrowPWError(ex, "setting User Setting");
			}
		}
	}
	#endregion
}

/*
 * Turns one asynchronous extraction component (file properties, full-text indexing or thumbnails)
 * on or off in the datasource. When turning a component on, it can also store the account the
 * component runs as, a document limit, a retry interval and, for full-text indexing, a schedule
 * flag. ProcessRecord maps whichever component switch was bound to its API GUID, then writes each
 * value through aaApi_GenSettingSetNumericValue keyed by that GUID and a numeric setting ID. The
 * parameter sets pair each component switch with either On or Off, so each call names one
 * component, and the optional settings exist only in the On sets. Turning off is a single write
 * followed by a return. Turning on writes the enable value first and then each optional setting in
 * a fixed order, stopping at the first failure.
 */
using System;
using System.Management.Automation;
using Bentley.ProjectWise.PowerShell.Common;
namespace Bentley.ProjectWise.PowerShell.Commands
{
	#region ProjectWise Command "Set PWAsyncExtractionSetting"
	[Cmdlet(VerbsCommon.Set, "PWAsyncExtractionSetting")]
	public class SetPWAsyncExtractionSetting : PWCmdlet
	{
		/// <summary>
		/// Each component switch belongs to one On set and one Off set; which of the three is set
		/// decides the GUID chosen in ProcessRecord.
		/// </summary>
		bool _FilePropertyExtraction;
		[Parameter(Mandatory = true, ParameterSetName = "FilePropertyExtraction")]
		[Parameter(Mandatory = true, ParameterSetName = "FilePropertyExtraction Off")]
		public SwitchParameter FilePropertyExtraction
		{ get { return _FilePropertyExtraction; } set { _FilePropertyExtraction = value; } }

		bool _FullTextIndexing;
		[Parameter(Mandatory = true, ParameterSetName = "FullTextIndexing Off")]
		[Parameter(Mandatory = true, ParameterSetName = "FullTextIndexing")]
		public SwitchParameter FullTextIndexing
		{ get { return _FullTextIndexing; } set { _FullTextIndexing = value; } }

		bool _ThumbnailExtraction;
		[Parameter(Mandatory = true, ParameterSetName = "ThumbnailExtraction")]
		[Parameter(Mandatory = true, ParameterSetName = "ThumbnailExtraction Off")]
		public SwitchParameter ThumbnailExtraction
		{ get { return _ThumbnailExtraction; } set { _ThumbnailExtraction = value; } }

		/// <summary>
		/// Off shares parameter sets only with the component switches, so an Off call cannot carry
		/// UserName, MaxDocuments or any other action option.
		/// </summary>
		bool _Off;
		[Parameter(Mandatory = true, ParameterSetName = "ThumbnailExtraction Off")]
		[Parameter(Mandatory = true, ParameterSetName = "FilePropertyExtraction Off")]
		[Parameter(Mandatory = true, ParameterSetName = "FullTextIndexing Off")]
		public SwitchParameter Off
		{ get { return _Off; } set { _Off = value; } }

		/// <summary>
		/// Only allowed in the FullTextIndexing set; it adds bit 2 to the enable value written
		/// under setting 400.
		/// </summary>
		bool _Live;
		[Parameter(Mandatory = false, ParameterSetName = "FullTextIndexing")]
		public SwitchParameter Live
		{ get { return _Live; } set { _Live = value; } }

		/// <summary>
		/// On is mandatory in the On sets but never read; binding it only selects the parameter set
		/// in which the action options are allowed.
		/// </summary>
		bool _On;
		[Parameter(Mandatory = true, ParameterSetName = "FullTextIndexing")]
		[Parameter(Mandatory = true, ParameterSetName = "FilePropertyExtraction")]
		[Parameter(Mandatory = true, ParameterSetName = "ThumbnailExtraction")]
		public SwitchParameter On
		{ get { return _On; } set { _On = value; } }


		#region Action Options

		string _UserName;
		[Parameter(Mandatory = false, ParameterSetName = "ThumbnailExtraction")]
		[Parameter(Mandatory = false, ParameterSetName = "FilePropertyExtraction")]
		[Parameter(Mandatory = false, ParameterSetName = "FullTextIndexing")]
		public string UserName
		{ get { return _UserName; } set { _UserName = value; } }

		/// <summary>
		/// Read only when UserName is also given; a Password supplied without UserName is ignored.
		/// </summary>
		string _Password;
		[Parameter(Mandatory = false, ParameterSetName = "FilePropertyExtraction")]
		[Parameter(Mandatory = false, ParameterSetName = "FullTextIndexing")]
		[Parameter(Mandatory = false, ParameterSetName = "ThumbnailExtraction")]
		public string Password
		{ get { return _Password; } set { _Password = value; } }


		/// <summary>
		/// -1 marks the value as not given; any other value must be at least 1, or ProcessRecord
		/// fails before writing it.
		/// </summary>
		int _MaxDocuments = -1;
		[Parameter(Mandatory = false, ParameterSetName = "FilePropertyExtraction")]
		[Parameter(Mandatory = false, ParameterSetName = "ThumbnailExtraction")]
		[Parameter(Mandatory = false, ParameterSetName = "FullTextIndexing")]
		public int MaxDocuments
		{ get { return _MaxDocuments; } set { _MaxDocuments = value; } }

		/// <summary>
		/// -1 marks the value as not given; any other value must fall within 10 to 1440 inclusive.
		/// </summary>
		int _RetryTime = -1;
		[Parameter(Mandatory = false, ParameterSetName = "ThumbnailExtraction")]
		[Parameter(Mandatory = false, ParameterSetName = "FilePropertyExtraction")]
		[Parameter(Mandatory = false, ParameterSetName = "FullTextIndexing")]
		public int RetryTime
		{ get { return _RetryTime; } set { _RetryTime = value; } }

		/// <summary>
		/// Whenever full-text indexing is turned on, setting 801 is written either way, so leaving
		/// this switch off stores 0 rather than keeping the earlier value.
		/// </summary>
		bool _SkipSchedule;
		[Parameter(Mandatory = false, ParameterSetName = "FullTextIndexing")]
		public SwitchParameter SkipSchedule
		{ get { return _SkipSchedule; } set { _SkipSchedule = value; } }

		#endregion

		protected override void ProcessRecord()
		{
			RequireSession();
			RequireAdmin();

			try
			{
				// Guid.Empty remains only if no component switch is set; the check below rejects
				// that case before any write.
				Guid AsyncExtractionComponent = Guid.Empty;
				if (_FilePropertyExtraction)
				{ AsyncExtractionComponent = PwApiWrapper.dmscli.AsynchExtractComponent.FILEPROP; }
				else if (_FullTextIndexing)
				{ AsyncExtractionComponent = PwApiWrapper.dmscli.AsynchExtractComponent.FTR; }
				else if (_ThumbnailExtraction)
				{ AsyncExtractionComponent = PwApiWrapper.dmscli.AsynchExtractComponent.THUMBNAIL; }

				if (AsyncExtractionComponent == Guid.Empty)
				{ ThrowPWError("Invalid File Processor Component"); }

				#region Turn off early
				// Disabling writes 0 under setting 400 and returns, so the stored user context,
				// limits and schedule values are left as they were.
				if (_Off)
				{
					if (!PwApiWrapper.dmscli.aaApi_GenSettingSetNumericValue(ref AsyncExtractionComponent, 400, 0))
					{ ThrowPWError("Error saving AsyncExtraction setting in Datasource"); }

					WriteVerbose("Disabled AsyncExtraction component " + AsyncExtractionComponent);

					return;
				}
				#endregion

				// Bit 1 enables the component and bit 2 marks it live: full-text indexing with
				// Live writes 1 | 2 = 3, and every other On call writes 1.
				int DataSourceValue = 1;
				if (_FullTextIndexing && _Live)
				{ DataSourceValue |= 2; }

				if (!PwApiWrapper.dmscli.aaApi_GenSettingSetNumericValue(ref AsyncExtractionComponent, 400, DataSourceValue))
				{ ThrowPWError("Error saving AsyncExtraction Enabled/Live setting in Datasource"); }

				WriteVerbose("Enabled AsyncExtraction component " + AsyncExtractionComponent);

				#region Set User Context
				// The credentials are checked with aaApi_VerifyUser first; a negative ID counts as
				// a failed check, and only a verified ID is passed on together with the password.
				if (_UserName != null)
				{
					if (_Password == null)
					{ ThrowPWError("Error setting AsyncExtraction User Context: A password is required"); }

					int UserID = PwApiWrapper.dmscli.aaApi_VerifyUser(_UserName, _Password);
					if (UserID < 0)
					{ ThrowPWError("Error setting AsyncExtraction User Context: Invalid password for user " + _UserName); }

					if (!PwApiWrapper.dmscli.aaApi_SetAsyncExtractionConfiguration(ref AsyncExtractionComponent, UserID, _Password, null, null))
					{ ThrowPWError("Error saving AsyncExtraction User Context in Datasource"); }

					WriteVerbose("Set AsyncExtraction component " + AsyncExtractionComponent
						+ " to run as " + _UserName);
				}
				#endregion

				// Examples: 50 is written under setting 403; 0 or -5 raises an error; -1 skips
				// this block.
				if (_MaxDocuments != -1)
				{
					if (_MaxDocuments <= 0)
					{ ThrowPWError("Error setting AsyncExtraction MaxDocuments setting: MaxDocuments must be greater than 0"); }

					if (!PwApiWrapper.dmscli.aaApi_GenSettingSetNumericValue(ref AsyncExtractionComponent, 403, _MaxDocuments))
					{ ThrowPWError("Error saving AsyncExtraction MaxDocuments setting in Datasource"); }

					WriteVerbose("Set AsyncExtraction component " + AsyncExtractionComponent +
						" MaxDocuments = " + _MaxDocuments);
				}

				if (_RetryTime != -1)
				{
					// Both comparisons are evaluated by the non-short-circuit |, which gives the
					// same result here; 10 and 1440 pass, while 9 and 1441 fail.
					if ((_RetryTime < 10) | (_RetryTime > 1440))
					{ ThrowPWError("Error setting AsyncExtraction RetryTime setting: RetryTime is outside the valid range (10 to 1440 minutes)"); }

					if (!PwApiWrapper.dmscli.aaApi_GenSettingSetNumericValue(ref AsyncExtractionComponent, 401, _RetryTime))
					{ ThrowPWError("Error saving AsyncExtraction RetryTime setting in Datasource"); }

					WriteVerbose("Set AsyncExtraction component " + AsyncExtractionComponent +
						" RetryTime = " + _RetryTime);
				}

				// Setting 801 applies only to full-text indexing, so the other components never
				// write it.
				if (_FullTextIndexing)
				{
					if (_SkipSchedule)
					{
						if (!PwApiWrapper.dmscli.aaApi_GenSettingSetNumericValue(ref AsyncExtractionComponent, 801, 1))
						{ ThrowPWError("Error saving AsyncExtraction SkipSchedule setting in Datasource"); }

						WriteVerbose("Set AsyncExtraction component " + AsyncExtractionComponent + " to skip Schedule");
					}
					else
					{
						if (!PwApiWrapper.dmscli.aaApi_GenSettingSetNumericValue(ref AsyncExtractionComponent, 801, 0))
						{ ThrowPWError("Error saving AsyncExtraction SkipSchedule setting in Datasource"); }

						WriteVerbose("Set AsyncExtraction component " + AsyncExtractionComponent + " to NOT skip Schedule");
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception from the checks or API calls above is reported here through
				// ThrowPWError with this context text.
				ThrowPWError(ex, "getting Datasource Setting");
			}
		}
	}
	#endregion
}

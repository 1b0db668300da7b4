using System;
using System.Management.Automation;
using Bentley.ProjectWise.PowerShell.Common;
using PwApiWrapper;

namespace Bentley.ProjectWise.PowerShell.Commands
{	
	/// <summary>
	/// Retrieves the File Processor Schedule on a Datasource
	/// </summary>
	[Cmdlet(VerbsCommon.Get, "PWAsyncExtractionSchedule")]
	public class GetPWAsyncExtractionSchedule : PWCmdlet
	{
		private bool _FilePropertyExtraction;
		private bool _FullTextIndexing;
		private bool _ThumbnailExtraction;

		/// <summary>
		/// Specify this parameter to pull the File Property Extraction Component Schedule
		/// </summary>
		[Parameter(Mandatory = true, ParameterSetName="FilePropertyExtraction")]
		public SwitchParameter FilePropertyExtraction
		{
			get { return _FilePropertyExtraction; }
			set { _FilePropertyExtraction = value; }
		}

		/// <summary>
		/// Specify this parameter to pull the Full Text Indexing Component Schedule
		/// </summary>
		[Parameter(Mandatory = true, ParameterSetName="FullTextIndexing")]
		public SwitchParameter FullTextIndexing
		{
			get { return _FullTextIndexing; }
			set { _FullTextIndexing = value; }
		}

		/// <summary>
		/// Specify this parameter to pull the Thumbnail Extraction Component Schedule
		/// </summary>
		[Parameter(Mandatory = true, ParameterSetName="ThumbnailExtraction")]
		public SwitchParameter ThumbnailExtraction
		{
			get { return _ThumbnailExtraction; }
			set { _ThumbnailExtraction = value; }
		}

		/// <summary>
		/// Each switch is mandatory in its own parameter set, so binding leaves exactly one of them
		/// set. The if/else chain turns that switch into the component GUID.
		/// </summary>
		protected override void ProcessRecord()
		{
			this.RequireSession();
			this.RequireAdmin();

			try 
			{
				// Guid.Empty means no component was picked. The check below stops the read before
				// the datasource is queried.
				Guid guid = Guid.Empty;

				if (_FilePropertyExtraction)
				{
					guid = dmscli.AsynchExtractComponent.FILEPROP;
				}
				else if (_FullTextIndexing)
				{
					guid = dmscli.AsynchExtractComponent.FTR;
				}
				else if (_ThumbnailExtraction)
				{
					guid = dmscli.AsynchExtractComponent.THUMBNAIL;
				}

				//Throw an error if guid not set correctly
				if(guid == Guid.Empty)
					this.ThrowPWError("Invalid File Processor Component");

				// The buffer is sized from the length the API reports. Length is passed by ref, so
				// the call can change it.
				int length = dmscli.aaApi_GenSettingGetStringPropertyLength();
				System.Text.StringBuilder sb = new System.Text.StringBuilder(length);
				
				if (!dmscli.aaApi_GenSettingGetStringValue(ref guid, 402, sb, ref length))
					this.ThrowPWError("Error loading File Processor Schedule from Datasource");

				//Create new schedule object and parse the base64 encoded dms schedule string into it.
				ExtractSchedule schedule = new ExtractSchedule();
				// The setting must be base64 that decodes to 21 bytes. Anything else makes
				// parseDmsScheduleString throw, and the catch below reports it.
				schedule.parseDmsScheduleString(sb.ToString());

				WriteObject(schedule);
			}
			catch (Exception ex)
			{
				this.ThrowPWError(ex, "getting Datasource Setting");
			}
		}
	}
}

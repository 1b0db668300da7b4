using System;
using System.Management.Automation;
using PwApiWrapper;
using Bentley.ProjectWise.PowerShell.Common;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    [Cmdlet(VerbsCommon.Close, "PWConnection")]
    public class ClosePWConnection : PWCmdlet
    {
        /// <summary>
        /// Logs out only the active datasource handle; other logins this process holds to the same
        /// datasource stay open.
        /// </summary>
        protected override void ProcessRecord()
        {
			this.RequireSession();

			try
			{
                //Log out of ActiveDatasource as the user that is logged into it.
                //In PWPS, a user can log into the same Datasource as 2 or more users.
                if (!dmscli.aaApi_LogoutByHandle(dmscli.aaApi_GetActiveDatasource()))
					throw new Exception("Error logging out of ProjectWise");

				WriteVerbose("Logged out of ProjectWise successfully");
			}
			catch (Exception ex)
			{
				this.ThrowPWError(ex, "logging out of ProjectWise", ErrorCategory.NotSpecified, false);
			}
        }

		protected override void EndProcessing()
		{
			base.EndProcessing();
			try
			{
				// Cleared before the uninitialize calls, so the flag reads false even if one of
				// them fails.
				aaApiInitialized = false;
				if (!aaodsapi.aaOApi_Uninitialize())
				{
					ThrowPWError("Failed to uninitialize ProjectWise ODS API");
				}
				// The ODS API is shut down before the core API.
				dmscli.aaApi_Uninitialize();
				WriteDebug("PW API Uninitialized");
			}
			catch (Exception e)
			{
				this.ThrowPWError(e, "uninitializing ProjectWise API", ErrorCategory.NotSpecified, false);
			}
		}
    }
}

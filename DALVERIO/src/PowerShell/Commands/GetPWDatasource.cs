/*
 * Lists the datasources reported by the ProjectWise client API and writes one Datasource object
 * per entry to the pipeline. ProcessRecord selects the list once, then reads each entry's values
 * by position and builds the object from them. Unlike the other Get commands here, it does not
 * call RequireSession first.
 */
using System;
using System.Management.Automation;
using Bentley.ProjectWise.PowerShell.Common;
using PwApiWrapper;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    /// <summary>
    /// The Get-PWDatasource command exposes the functionality to select
    /// available Datasources for the Datasource dll or a Datasource dll server
    /// depending on mode load.
    /// </summary>
    /// <seealso cref="Bentley.ProjectWise.PowerShell.Common.PWCmdlet"/>
    [Cmdlet(VerbsCommon.Get, "PWDatasource")]
    public class GetPWDatasource : PWCmdlet
    {
        /// <summary>
        /// Processes the record.
        /// </summary>
        protected override void ProcessRecord()
        {
            try
            {
                // The return value is both the status and the row count. Below zero is reported as
                // an error and zero only writes a verbose message. A positive count n drives the
                // loop over positions 0 to n - 1, and every getter below uses that same position.
                int numDatasources = dmscli.aaApi_SelectDatasources();
                if (numDatasources < 0)
                    ThrowPWError("Error selecting available Datasources");
                else if (numDatasources == 0)
                    base.WriteVerbose("0 Datasources found");
                else
                {
                    //Select Datasources and write out to pipeline
                    for (int index = 0; index < numDatasources; index++)
                    {
                        string dataSourceInternalName = dmscli.aaApi_GetDatasourceInternalName(index);
                        string computerName = dmscli.aaApi_GetDatasourceHostname(index);
                        string dataSourceName = dmscli.aaApi_GetDatasourceFullName(index);
                        string serverAddress = dmscli.aaApi_GetDatasourceServerAddress2(index);
                        bool isPublished = dmscli.aaApi_IsDatasourcePublishedByConnectionSrv(index);
                        bool isSingleSignOn = dmscli.aaApi_IsDatasourceSSO(index);
                        bool isSecure = dmscli.aaApi_IsDatasourceSecure(index);
                        bool isVersionMismatched = dmscli.aaApi_IsDatasourceVersionMismatched(index);

                        // The API's integer codes are cast straight to the enums. A C# cast does
                        // not check the value, so a code with no matching member still gives an
                        // enum value rather than an exception.
                        DatasourceInterfaceType interfaceType = (DatasourceInterfaceType)dmscli.aaApi_GetDatasourceInterfaceType(index);
                        DatasourceDatabaseType databaseType = (DatasourceDatabaseType)dmscli.aaApi_GetDatasourceType(index);
                        // The constructor takes the flags in the order secure, single sign-on,
                        // published, version mismatch, which differs from the order they are read
                        // above.
                        WriteObject(new Datasource(dataSourceInternalName,
                                                                 computerName,
                                                                 dataSourceName,
                                                                 serverAddress,
                                                                 isSecure,
                                                                 isSingleSignOn,
                                                                 isPublished,
                                                                 isVersionMismatched,
                                                                 interfaceType,
                                                                 databaseType));
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception from the API calls is reported through ThrowPWError with the
                // action text added.
                ThrowPWError(ex, "getting available Datasources", ErrorCategory.NotSpecified, false);
            }
        }
    }
}

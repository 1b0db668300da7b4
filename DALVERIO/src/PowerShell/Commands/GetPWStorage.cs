using System;
using System.Management.Automation;
using Bentley.ProjectWise.PowerShell.Common;
using PwApiWrapper;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    /// <summary>
    /// The Get-PWStorage command exposes the functionality to get details about
    /// Storage areas within ProjectWise based on different parameter sets.  When you use
    /// this Cmdlet without a parameter set it returns all Storages, so the command
    /// might generate quite a bit of output and should only be used intentionally.
    /// </summary>
    /// <example>
    /// <code title="Description">This example shows how to get a specific Storage by its name</code> 
    /// <code>C:\PS> Get-PWStorage -Name "Documents"</code>
    ///</example>
    /// <example>
    /// <code title="Description">This example is similar to the previous example, except that the name passed contains wild cards for most letters</code>
    /// <code>PS C:\> Get-PWStorage "D%cu%e%a%i%n_"</code>
    /// <code title="Description">This second example should return more Storage Areas then the first. In ProjectWise 8.11 you can use any ANSI-89 pattern matching but in this example "_" denotes a single character wild card and "%" multiple character wild cards.</code> 
   /// </example>
    [Cmdlet(VerbsCommon.Get, "PWStorage" , DefaultParameterSetName="default"  )]
    public class GetPWStorage : PWCmdlet
    {
        private int _StorageID;
        /// <summary>
        /// Gets or sets a specific Storage ID to retrieve the details for.
        /// </summary>
        /// <value>The storage ID.</value>
        [Parameter(ValueFromPipelineByPropertyName=true, 
            ParameterSetName="storageID")]
        [ValidateNotNullOrEmpty]
        public int StorageID
        {
            get { return this._StorageID; }
            set { this._StorageID = value; }
        }

        private string _Name;
        /// <summary>
        /// Gets or sets the name of the Storage to be returned, wildcards are supported and if this parameter is supplied with no
        /// other parameter all storage will be retrieved and these wildcard(s) will be checked against it.
        /// </summary>
        /// <value>The name.</value>
        [ValidateNotNullOrEmpty]
        [Parameter(ParameterSetName="storageName")]
        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }

        private int _ProjectID;
        /// <summary>
        /// Gets or sets a specific Project ID for which you would like to retrieve Storages that are associated to.
        /// </summary>
        /// <value>The project ID.</value>
        [Parameter(ValueFromPipelineByPropertyName=true, 
            ParameterSetName="projectID")]
        [ValidateNotNullOrEmpty]
        public int ProjectID
        {
            get { return this._ProjectID; }
            set { this._ProjectID = value; }
        }

        /// <summary>
        /// Processes the record.
        /// </summary>
        protected override void ProcessRecord()
        {
            RequireSession();
            IntPtr intPtrDB = IntPtr.Zero;
            try
            {
                int resultParam = -1;
                // IDs are tested with != 0, so a negative StorageID or ProjectID still reaches its
                // select call.
                if (_StorageID != 0)
                {
                    resultParam = dmscli.aaApi_SelectStorage(_StorageID);                  
                }
                else if (_ProjectID != 0)
                {
                    resultParam = dmscli.aaApi_SelectStoragesForProject(_ProjectID);
                } 
                else
                {
                    // Name on its own selects every Storage, and the wildcard filter then narrows
                    // the buffer.
                    resultParam = dmscli.aaApi_SelectAllStorages();
                }

                
                // The select calls return only a count; the rows are read through this buffer. It
                // is taken before the error check so the finally block frees it on every path.
                intPtrDB = dmscli.aaApi_DmsDataBufferSelect(24);

                if (resultParam < 0)
                    ThrowPWError("Error selecting Storage DataBuffer");

                // After filtering, the loop count comes from the buffer instead of from the
                // select's return value.
                if (_Name != null)
                {
                    FilterDmsDataBufferByWildcardString(intPtrDB, 2, _Name);
                    resultParam = dmscli.aaApi_DmsDataBufferGetCount(intPtrDB);
                }
 
                if (resultParam == 0)
                    base.WriteVerbose("0 Storages found");
                else
                    {
                        base.WriteVerbose(resultParam + " Storages found");
                        for (Int32 index = 0; index < resultParam;index++)
                        {
                            base.WriteObject(this.buildStorageObjectFromDataBuffer(intPtrDB,index));
                        }
                    }


                   
            }
            catch (System.Exception ex)
            {
                this.ThrowPWError(ex, "getting Storage Data", ErrorCategory.NotSpecified, false);
            }
            finally
            {
                if (intPtrDB != IntPtr.Zero)
                    dmscli.aaApi_DmsDataBufferFree(intPtrDB);
            }


        }

        protected Storage buildStorageObjectFromDataBuffer(IntPtr dataBuffer, int index)
        {

            int iD = dmscli.aaApi_DmsDataBufferGetNumericProperty(dataBuffer, 1, index);
            string name = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 2, index);
            string description = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 3, index);
            string host = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 4, index);

            string path_dmsnotation = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 5, index);
            string protocol = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 6, index);

            // The path is converted from DMS notation to PowerShell notation before it reaches the
            // Storage object.
            string path_psnotation = DmsFilePathToPSFormat(path_dmsnotation);

            return new Storage(iD, name, description, host, path_psnotation, protocol);

        }

    }
}

using System;
using System.Management.Automation;
using Bentley.ProjectWise.PowerShell.Common;
using PwApiWrapper;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    /// <summary>
    /// The Get-PWGroup command exposes the functionality to get details about
    /// Groups within ProjectWise based on different parameter sets.  When you use
    /// this Cmdlet without a parameter set all Groups are returned, so the command
    /// might generate quite a bit of output and should only be used intentionally.
    /// </summary>
    /// <example>
    /// <code title="Description">This example shows how to get a specific Group by its name</code> 
    /// <code>C:\PS> Get-PWGroup -GroupName "Document Management"</code>
    ///</example>
    /// <example>
    /// <code title="Description">This example is similar to the previous example, except that the name passed contains wild cards for most letters</code>
    /// <code>PS C:\> Get-PWGroup "D%cu%e%a%i%n_"</code>
    /// <code title="Description">This second example should return more Groups than the first and start to show the power of wildcard searching in ProjectWise.  In ProjectWise 8.11 you can use any ANSI-89 pattern matching but in this example "_" denotes a single character wild card and "%" multiple character wild cards.</code> 
    /// </example>
    [Cmdlet(VerbsCommon.Get, "PWGroup" , DefaultParameterSetName="GroupID"  )]
    public class GetPWGroup : PWCmdlet
    {
        private int _GroupID;
        /// <summary>
        /// Gets or sets a specific GroupID to retrieve the Group details.  
        /// You can specify either this or any other parameter, if you specify
        /// more then one Group details will be returned that match each search-criterion.  You can also use wild cards in the <see cref="GroupName"/>
        /// parameter.
        /// </summary>
        /// <value>The group ID.</value>
        [Parameter(Position = 0,
            ValueFromPipelineByPropertyName = true, 
            ParameterSetName="GroupID")]
        [ValidateNotNullOrEmpty]
        public int GroupID
        {
            get { return this._GroupID; }
            set { this._GroupID = value; }
        }

        private int _UserID;
        /// <summary>
        /// Gets or sets a value to indicate that you wish to return all Groups this User is member of.  
        /// You cannot use this parameter in conjunction with any other parameters. 
        /// </summary>
        /// <value>The user ID.</value>
        [Parameter(Mandatory = true,
            ValueFromPipelineByPropertyName=true,
            ParameterSetName="GroupsByUserID")]
        [ValidateNotNullOrEmpty]        
        public int UserID
        {
            get { return this._UserID; }
            set { this._UserID = value; }
        }

        private bool _Exclude;
        /// <summary>
        /// Gets or sets a value to indicate that you wish to return all Groups this User is NOT member of.  
        /// This can only be used with the <see cref="UserID"/> parameter passed with this parameter specified.
        /// </summary>
        /// <value><c>true</c> if exclude; otherwise, <c>false</c>.</value>
        [Parameter(ParameterSetName="GroupsByUserID")]
        public SwitchParameter Exclude
        {
            get { return this._Exclude; }
            set { this._Exclude = value; }
        }

        private string _GroupName;
        /// <summary>
        /// Gets or sets part of or full Group Name for which you want to find matches.  It can only be used by itself.  
        /// Wild Cards can match upto 255 characters and are denoted with a "%" character.  It is also possible to issue 
        /// queries with single character wild cards and these are denoted with a "_" character.  It is not currently possible
        /// to combine these search criteria into a single query though. (ProjectWise does not support this.)
        /// </summary>
        /// <value>The name of the group.</value>
        [Parameter(Position = 0, ParameterSetName="GroupByName")]
        [ValidateNotNullOrEmpty]
        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }
        }

        /// <summary>
        /// Processes the record.
        /// </summary>
        protected override void ProcessRecord()
        {
            RequireSession();
            IntPtr dataBufferIntPtr = IntPtr.Zero;

            try
            {
                // Checked in the order GroupID, UserID, then all Groups, so a positive GroupID
                // wins over every other value. Exclude only matters once UserID is positive.
                if (_GroupID > 0)
                {
                    dataBufferIntPtr = dmscli.aaApi_SelectGroupDataBufferById(_GroupID);
                }
                else if (_UserID > 0 && Exclude == false)
                {
                    dataBufferIntPtr = dmscli.aaApi_SelectGroupDataBufferByUser(_UserID);
                }
                else if (_UserID > 0 && Exclude == true)
                {
                    dataBufferIntPtr = dmscli.aaApi_SelectGroupDataBufferUserNotIn(_UserID);
                }
                else
                {
                    // With no positive ID, every Group is selected; a GroupName is then applied as
                    // a filter on this buffer rather than as a select of its own.
                    dataBufferIntPtr = dmscli.aaApi_DmsDataBufferSelect(11);
                }
                int buffCount = dmscli.aaApi_DmsDataBufferGetCount(dataBufferIntPtr);
                // The filter narrows the buffer in place, so the count is read again. Column 2 is
                // the same column that buildGroupObjectFromDataBuffer reads back as the name.
                if (_GroupName != null)
                {
                    FilterDmsDataBufferByWildcardString(dataBufferIntPtr, 2, _GroupName);
                    buffCount = dmscli.aaApi_DmsDataBufferGetCount(dataBufferIntPtr);
                }
                
                if (buffCount < 0)
                    ThrowPWError("Error selecting Groups");
                else if (buffCount == 0)
                    base.WriteVerbose("0 Groups found");
                else
                {
                    base.WriteVerbose(buffCount + " Groups found");
                    for (Int32 index = 0; index < buffCount; index++)
                    {
                        WriteObject(buildGroupObjectFromDataBuffer(dataBufferIntPtr, index), true);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ThrowPWError(ex, "getting Group Data", ErrorCategory.NotSpecified, false);
            }
            finally
            {
                // Frees the buffer on every path, including when building an object throws. It
                // stays zero if no select ran.
                if (dataBufferIntPtr != IntPtr.Zero)
                    dmscli.aaApi_DmsDataBufferFree(dataBufferIntPtr);
            }
        }

        /// <summary>
        /// Maps one buffer row to a Group; index must lie in 0 to count-1. Column 4 holds the base
        /// type code, which getGroupType resolves.
        /// </summary>
        protected static Group buildGroupObjectFromDataBuffer(IntPtr dataBuffer, int index)
        {

            int groupID = dmscli.aaApi_DmsDataBufferGetNumericProperty(dataBuffer, 1, index);
            string groupName = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 2, index);
            string groupDescription = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 3, index);
            string groupSecProvider = dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 5, index);
            GroupType groupType = getGroupType(groupID, dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, 4, index));

            return new Group(groupID, groupName, groupDescription, groupSecProvider, groupType);
        }

        /// <summary>
        /// Only base type "W" needs a lookup. Any ds_mapping row for the group makes it Synced, and
        /// no rows makes it Windows. Every other code is Logical. A negative count from a failed
        /// select also yields Synced.
        /// </summary>
        protected static GroupType getGroupType(int groupID, string baseType)
        {
            if (baseType == "W" )
            {
                // Only the integer manager type and the group ID are concatenated into the SQL.
                string getGroupAuthStatus_SQL = "select o_sidno,o_itemtype,o_itemno,o_status from ds_mapping where o_itemtype=" + (int)dmscli.ManagerTypes.Group + " AND o_itemno=" + groupID.ToString();

                IntPtr GroupMapResultBuffIntPtr = dmscli.aaApi_SqlSelectDataBuffer(getGroupAuthStatus_SQL, null);

                int mappingCount = dmscli.aaApi_DmsDataBufferGetCount(GroupMapResultBuffIntPtr);
                // Freed right after counting, since only the row count is used.
                dmscli.aaApi_DmsDataBufferFree(GroupMapResultBuffIntPtr);

                if (mappingCount == 0)
                    return GroupType.Windows;
                else
                    return GroupType.Synced;
            }
            
            return GroupType.Logical;

        }

        /// <summary>
        /// Runs the cmdlet in-process through Invoke. Returns null when nothing matches; only more
        /// than one match throws, unlike getSingleUserById, which also throws on none.
        /// </summary>
        internal static Group getSingleGroupById(int groupID)
        {
            Group returnValue = null;
            int objectsGenerated = 0;
            GetPWGroup gg = new GetPWGroup();
            gg.GroupID = groupID;

            foreach (Group g in gg.Invoke())
            {
                objectsGenerated++;
                returnValue = g;
            }

            if (objectsGenerated > 1)
                throw new Exception("Error selecting single Group by GroupID");
                

            return returnValue;
        }


        /// <summary>
        /// The name goes through the wildcard filter, so "%" or "_" in it can match several Groups
        /// and throw. With both IDs left at zero, every Group is selected before filtering.
        /// </summary>
        internal static Group getSingleGroupByName(string groupName)
        {

            Group returnValue = null;
            int objectsGenerated = 0;
            GetPWGroup gg = new GetPWGroup();
            gg.GroupName = groupName;

            foreach (Group g in gg.Invoke())
            {
                objectsGenerated++;
                returnValue = g;
            }

            if (objectsGenerated > 1)
                throw new Exception("More than one Group returned for GroupName, this is not supported");

            return returnValue;

        }

    }
}

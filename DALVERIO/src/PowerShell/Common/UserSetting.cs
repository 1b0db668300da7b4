/*
 * Defines the user setting identifiers as int enum members, each carrying a CustomDescription
 * string of semicolon-separated fields: a three-digit sequence index, a key, a display label, a
 * value type (VT_Long or VT_STR) and, for the last five members, the word Deprecated. The index
 * runs from 000 to 071 in declaration order, but the numeric values do not follow that order, so
 * code that sorts or numbers settings by one cannot assume the other. Several members, such as 110
 * General, 120 Projects and 130 Dialogs, use the bare key VTD_AMS with a section label, and most
 * members after such a header take values just above it.
 */
using System;
using System.Linq;

namespace Bentley.ProjectWise.PowerShell.Common
{
    /// <summary>
    /// Every member has an explicit value, and no value is repeated, so each number maps to exactly
    /// one name. An int not in the list still casts to UserSetting but has no name or description.
    /// The trailing comment on each member repeats its index. The five deprecated members at the
    /// end lack that comment, and their values 171, 174, 226, 232 and 234 fall between earlier
    /// groups. A new member therefore needs an unused value, and continuing the index sequence
    /// would give it 072.
    /// </summary>
    public enum UserSetting : int
    {
        /// <summary>
        /// Index 000 uses the bare VTD_AMS key, and its value of 100 is lower than every other
        /// value in the enum.
        /// </summary>
        [Helpers.CustomDescription("000;VTD_AMS;AMS Parameter;VT_Long")]
        AADMS_PAR = 100, /* 000*/

        /// <summary>
        /// General group header; its three settings follow at 112, 113 and 114, leaving 111
        /// unassigned.
        /// </summary>
        [Helpers.CustomDescription("001;VTD_AMS;General;VT_Long")]
        AADMS_PAR_GEN = 110, /* 001*/

        [Helpers.CustomDescription("002;VTD_AMS_Gen_UseAccessControl;Enforce permissions entered in ACL;VT_Long")]
        AADMS_PAR_GEN_USE_ACCESS_CONTROL = 112, /* 002*/

        [Helpers.CustomDescription("003;VTD_AMS_GEN_PolicyExpirationInDays;Password Policy;VT_Long")]
        AADMS_PAR_GEN_EXP_POLICY = 113, /* 003*/

        [Helpers.CustomDescription("004;VTD_AMS_GEN_ReadonlyLoginOnly;Do not allow InfoCenter to write;VT_Long")]
        AADMS_PAR_GEN_READONLY_LOGIN_ONLY = 114, /* 004*/
        
        /// <summary>
        /// Projects header at 120; its entries use 121 to 124 and then jump to 127, so 125 and 126
        /// are free in this range.
        /// </summary>
        [Helpers.CustomDescription("005;VTD_AMS;Projects;VT_Long")]
        AADMS_PAR_PRO = 120, /* 005*/

        [Helpers.CustomDescription("006;VTD_AMS_PRO_CreateModDel;Create, modify and/or delete+;VT_Long")]
        AADMS_PAR_PRO_CREATE_MOD_DEL = 121, /* 006*/

        [Helpers.CustomDescription("007;VTD_AMS_PRO_States;Workflow States+;VT_Long")]
        AADMS_PAR_PRO_STATES = 122, /* 007*/

        [Helpers.CustomDescription("008;VTD_AMS_PRO_Create;Create+;VT_Long")]
        AADMS_PAR_PRO_CREATE = 123, /* 008*/

        [Helpers.CustomDescription("009;VTD_AMS_PRO_Delete;Delete+;VT_Long")]
        AADMS_PAR_PRO_DELETE = 124, /* 009*/

        [Helpers.CustomDescription("010;VTD_AMS_PRO_CanToggleShareable;Make folders shareable+;VT_Long")]
        AADMS_PAR_PRO_CAN_TOGGLE_SHAREABLE = 127, /* 010*/

        /// <summary>
        /// Dialogs header at 130; its entries fill 131 to 136 consecutively.
        /// </summary>
        [Helpers.CustomDescription("011;VTD_AMS;Dialogs;VT_Long")]
        AADMS_PAR_DLG = 130, /* 011*/

        [Helpers.CustomDescription("012;VTD_AMS_Dlg_Admin;Edit attributes+;VT_Long")]
        AADMS_PAR_DLG_ADMIN = 131, /* 012*/

        [Helpers.CustomDescription("013;VTD_AMS_Dlg_Groups;Edit group memberships+;VT_Long")]
        AADMS_PAR_DLG_GROUPS = 132, /* 013*/

        [Helpers.CustomDescription("014;VTD_AMS_Dlg_Versions;Manage versions+;VT_Long")]
        AADMS_PAR_DLG_VERSIONS = 133, /* 014*/

        [Helpers.CustomDescription("015;VTD_AMS_Dlg_Icons;Modify icons+;VT_Long")]
        AADMS_PAR_DLG_ICONS = 134, /* 015*/

        [Helpers.CustomDescription("016;VTD_AMS_Dlg_SilentUpdate;Do not update modify-date+;VT_Long")]
        AADMS_PAR_DLG_ATTR_SILENT_UPDT = 135, /* 016*/

        [Helpers.CustomDescription("017;VTD_AMS_Dlg_Flags;Edit attribute flags+;VT_Long")]
        AADMS_PAR_DLG_ATTR_FLAGS = 136, /* 017*/

        /// <summary>
        /// Documents header at 140, but the next two entries, index 019 and 020, hold 138 and 139,
        /// which are below the header value, so ordering by value places them before it.
        /// </summary>
        [Helpers.CustomDescription("018;VTD_AMS;Documents;VT_Long")]
        AADMS_PAR_DOC = 140, /* 018*/

        [Helpers.CustomDescription("019;VTD_AMS_Doc_WorkflowState;Change state+;VT_Long")]
        AADMS_PAR_DOC_WORKFLOW_STATE = 138, /* 019*/

        [Helpers.CustomDescription("020;VTD_AMS_Doc_CaptiveEnv;Captive environment (users need privilege 'Force State');VT_Long")]
        AADMS_PAR_DOC_CAPTIVE_ENVIRONMENT = 139, /* 020*/

        [Helpers.CustomDescription("021;VTD_AMS_Doc_CreateModDel;Create, modify and/or delete+;VT_Long")]
        AADMS_PAR_DOC_CREATE_MOD_DEL = 141, /* 021*/

        [Helpers.CustomDescription("022;VTD_AMS_Doc_StatesVersions;State-Dependent Versions+;VT_Long")]
        AADMS_PAR_DOC_STATES_VERSIONS = 142, /* 022*/

        [Helpers.CustomDescription("023;VTD_AMS_Doc_CreateFileName;File-Naming/Workflow+;VT_Long")]
        AADMS_PAR_DOC_CREATE_FILE_NAME = 143, /* 023*/

        [Helpers.CustomDescription("024;VTD_AMS_Doc_CreateVersionName;Version-Naming/Workflow+;VT_Long")]
        AADMS_PAR_DOC_CREATE_VERSION_NAME = 144, /* 024*/

        [Helpers.CustomDescription("025;VTD_AMS_Doc_FileName;File-Naming+;VT_Long")]
        AADMS_PAR_DOC_FILE_NAME = 145, /* 025*/

        [Helpers.CustomDescription("026;VTD_AMS_Doc_VersionName;Version-Naming+;VT_Long")]
        AADMS_PAR_DOC_VERSION_NAME = 146, /* 026*/

        [Helpers.CustomDescription("027;VTD_AMS_Doc_AllowVersionCO;Allow Version Checkout+;VT_Long")]
        AADMS_PAR_DOC_ALLOW_VERSION_CO = 147, /* 027*/

        /// <summary>
        /// The label Create+ also appears at index 008 under Projects, so labels alone do not
        /// identify a member; the keys differ.
        /// </summary>
        [Helpers.CustomDescription("028;VTD_AMS_Doc_Create;Create+;VT_Long")]
        AADMS_PAR_DOC_CREATE = 148, /* 028*/

        [Helpers.CustomDescription("029;VTD_AMS_Doc_Delete;Delete+;VT_Long")]
        AADMS_PAR_DOC_DELETE = 149, /* 029*/
        
        /// <summary>
        /// Value 151 follows the document entries that end at 149, without its own header member.
        /// It uses the key prefix VTD_AMS_DIS rather than VTD_AMS_Doc.
        /// </summary>
        [Helpers.CustomDescription("030;VTD_AMS_DIS_ShowVersion;Show versioning in Explorer;VT_Long")]
        AADMS_PAR_DIS_SHOW_VERSION = 151, /* 030*/

        /// <summary>
        /// Work-Area header at 170. The entries after it start at 181 with keys prefixed
        /// VTD_AMS_DOC_EXT, while the deprecated working-directory members at the end of the enum
        /// take 171 and 174.
        /// </summary>
        [Helpers.CustomDescription("031;VTD_AMS;Work-Area;VT_Long")]
        AADMS_PAR_WRK = 170, /* 031*/

        [Helpers.CustomDescription("032;VTD_AMS_DOC_EXT_UseRecycleBin;Use Recycle Bin+;VT_Long")]
        AADMS_PAR_DOC_EXT_USE_RECYCLEBIN = 181, /* 032*/

        [Helpers.CustomDescription("033;VTD_AMS_DOC_EXT_LeaveCopyOn;Leave first copy in Recycle Bin+;VT_Long")]
        AADMS_PAR_DOC_EXT_LEAVEOPY_ON = 182, /* 033*/

        [Helpers.CustomDescription("034;VTD_AMS_DOC_EXT_UseUpgradtedDocCopy;Use up-to-date copy on checkin (w/o download);VT_Long")]
        AADMS_PAR_DOC_EXT_USE_UPTODATE_COPY = 183, /* 034*/

        [Helpers.CustomDescription("035;VTD_AMS_DOC_EXT_SetFinalStatus;Make most current document readonly+;VT_Long")]
        AADMS_PAR_DOC_EXT_SETFINALSTATUS = 184, /* 035*/

        [Helpers.CustomDescription("036;VTD_AMS_DOC_EXT_RemoveFinalStatus;Permit document to be checked out again+;VT_Long")]
        AADMS_PAR_DOC_EXT_REMOVEFINALSTATUS = 185, /* 036*/

        [Helpers.CustomDescription("037;VTD_AMS_DOC_EXT_CanToggleShareable;Make documents shareable/non-shareable+;VT_Long")]
        AADMS_PAR_DOC_EXT_CAN_TOGGLE_SHAREABLE = 186, /* 037*/

        [Helpers.CustomDescription("038;VTD_AMS_DOC_EXT_Free;Make File WIPable/Non-WIPable (Downloadable/Non-Downloadable)+;VT_Long")]
        AADMS_PAR_DOC_EXT_FREE = 187, /* 038*/

        [Helpers.CustomDescription("039;VTD_AMS_DOC_EXT_SetReadOnlyFlag;Make file currently being edited read-only (shared read);VT_Long")]
        AADMS_PAR_DOC_EXT_SET_READONLY_FLAG = 188, /* 039*/
        
        /// <summary>
        /// From here to 214 the entries have no separate header member; values 210 to 214 are
        /// consecutive.
        /// </summary>
        [Helpers.CustomDescription("040;VTD_AMS_Dialog_NavigatorFolderOptions;Navigator Folder Options;VT_Long")]
        AADMS_PAR_NFLDR_OPTS = 210, /* 040*/
        [Helpers.CustomDescription("041;VTD_AMS_Dialog_GroupListsOptions;Group Lists Options;VT_Long")]
        AADMS_PAR_GLISTS_OPTS = 211, /* 041*/
        [Helpers.CustomDescription("042;VTD_AMS_Dialog_UsersWSProjectsOptions;Users WS & Projects Options;VT_Long")]
        AADMS_PAR_UWSP_OPTS = 212, /* 042*/
        [Helpers.CustomDescription("043;VTD_AMS_WORK_CONFIRM_OperationFlags;Operations To Confirm;VT_Long")]
        AADMS_PAR_OPERATION_FLAGS = 213, /* 043*/
        [Helpers.CustomDescription("044;VTD_AMS_OP_ConfirmDoubleClick;Confirm Double click opearation;VT_Long")]
        AADMS_PAR_OP_DBLCLICK = 214, /* 044*/
        /// <summary>
        /// Confirmation entries are spread over 220, 221, 225, 230, 231 and 233. Some of the gaps,
        /// 226, 232 and 234, are taken by deprecated members declared at the end of the enum.
        /// </summary>
        [Helpers.CustomDescription("045;VTD_AMS_WORK_CONFIRM_ActionFlags;Action Confirmation;VT_Long")]
        AADMS_PAR_CNF_ACT_FLAGS = 220, /* 045*/

        [Helpers.CustomDescription("046;VTD_AMS_WORK_CONFIRM_Action;Action;VT_Long")]
        AADMS_PAR_CNF_ACT_ACTION = 221, /* 046*/       
            
        [Helpers.CustomDescription("047;VTD_AMS_WORK_CONFIRM_NameFlags;Name Confirmation;VT_Long")]
        AADMS_PAR_CNF_VER_FLAGS = 225, /* 047*/

        [Helpers.CustomDescription("048;VTD_AMS_WORK_CONFIRM_DocumentFlags;Document Name Confirmation;VT_Long")]
        AADMS_PAR_CNF_DOC_FLAGS = 230, /* 048*/

        [Helpers.CustomDescription("049;VTD_AMS_WORK_CONFIRM_DocNameAction;Document Name Action;VT_Long")]
        AADMS_PAR_CNF_DOC_NAME_ACTION = 231, /* 049*/
            
        [Helpers.CustomDescription("050;VTD_AMS_WORK_CONFIRM_DocFileNameAction;File Name Action;VT_Long")]
        AADMS_PAR_CNF_DOC_FNAME_ACTION = 233, /* 050*/
            
        /// <summary>
        /// Audit Trail header at 250 with the bare VTD_AMS key; its three entries occupy 251 to
        /// 253.
        /// </summary>
        [Helpers.CustomDescription("051;VTD_AMS;Audit Trail;VT_Long")]
        AADMS_PAR_AUDIT_TRAIL = 250, /* 051*/
        [Helpers.CustomDescription("052;VTD_AMS_Datasource_Audit_Trail_Report;Can access the Audit Trail report, and run the audit report (adnative tool 'ZeroUtility');VT_Long")]
        AADMS_PAR_AUDIT_TRAIL_REP = 251, /* 052*/ 
        [Helpers.CustomDescription("053;VTD_AMS_Datasource_Audit_Trail_Comment;Can access the Audit Trail Comment;VT_Long")]
        AADMS_PAR_AUDIT_TRAIL_COMMENT = 252, /* 053*/ 
        [Helpers.CustomDescription("054;VTD_AMS_Datasource_Audit_Trail_Delete;Can delete records from the Audit Trail table;VT_Long")]
        AADMS_PAR_AUDIT_TRAIL_DEL = 253, /* 054*/ 

        /// <summary>
        /// The Administration header at 260 uses its own key, VTD_AMS_ADM, rather than the bare
        /// VTD_AMS key; its entries follow at 261 and 262.
        /// </summary>
        [Helpers.CustomDescription("055;VTD_AMS_ADM;Administration;VT_Long")]
        AADMS_PAR_ADM = 260, /* 055*/ 

        [Helpers.CustomDescription("056;VTD_AMS_ADM_OPTS;Options;VT_Long")]
        AADMS_PAR_ADM_OPTS = 261, /* 056*/ 

        [Helpers.CustomDescription("057;VTD_AMS_ADM_AUTHORIZE_DELEGATION;Authorize delegation;VT_Long")]
        AADMS_PAR_ADM_AUTHORIZE_DELEGATION = 262, /* 057*/ 

        /// <summary>
        /// From 270 onward, groups sit ten apart and hold few entries: 270, then 280 with 281, 290,
        /// 300, and finally 320 with 321 to 323.
        /// </summary>
        [Helpers.CustomDescription("058;VTD_AMS_UI_FEATURE;User Interface Feature;VT_Long")]
        AADMS_PAR_UI_FEATURE = 270, /* 058*/

        [Helpers.CustomDescription("059;VTD_AMS;Managed Workspace&Profile;VT_Long")]
        AADMS_PAR_MANAGED_WORKSPACEPROFILE = 280, /*059*/

        [Helpers.CustomDescription("060;VTD_AMS_MWP_EXORT_REL_RES_ERR;Export Relevant Resources:Auto Cancel when Error Occurs;VT_Long")]
        AADMS_PAR_MWP_EXORT_REL_RES_ERR = 281, /*060*/

        [Helpers.CustomDescription("061;VTD_AMS_RichProjectAccess;Rich Project Access;VT_Long")]
        AADMS_PAR_RICH_PROJECT_ACCESS = 290, /*061*/

        [Helpers.CustomDescription("062;VTD_NewLS_Usage;License Source;VT_Long")]
        AADMS_PAR_LICENSE_SOURCE = 300, /*062*/

        /// <summary>
        /// The Network header uses the key NET, the only key in this enum without the VTD_ prefix.
        /// Its entries at 321 to 323 are the highest values declared.
        /// </summary>
        [Helpers.CustomDescription("063;NET;Network;VT_Long")]
        AADMS_PAR_NET = 320, /*063*/

        [Helpers.CustomDescription("064;VTD_AMS_Datasource_Enable_Delta_File_Transfer;Enable Delta File Transfer;VT_Long")]
        AADMS_PAR_NET_ENABLE_DELTA_FILE_XFER = 321, /*064*/

        [Helpers.CustomDescription("065;VTD_AMS_Datasource_Enable_Data_Compression;Enable Data Compression when Connection Speed is at or below;VT_Long")]
        AADMS_PAR_NET_ENABLE_COMPRESSION = 322, /*065*/

        /// <summary>
        /// This label is by far the longest. Fields are divided by semicolons, and none of the
        /// labels in this enum contains one.
        /// </summary>
        [Helpers.CustomDescription("066;VTD_AMS_Datasource_Enable_FT_Connection;Enable Reuse of FileTransfer Connections to the File Server when Client Can Connect to the Server That Has the File and Not Through a ProjectWise Proxy Server;VT_Long")]
        AADMS_PAR_NET_ENABLE_FT_CONNECTION_CACHE = 323, /*066*/

        /* Deprecated */
        [Helpers.CustomDescription("067;VTD_AMS_WRK_WorkingDirectory;Working Directory (deprecated);VT_STR;Deprecated")]
        AADMS_PAR_WRK_WORKING_DIRECTORY = 171,

        /* Deprecated */
        [Helpers.CustomDescription("068;VTD_AMS_WRK_WebClienltWorkingDirectory;Working Directory (deprecated);VT_STR;Deprecated")]
        AADMS_PAR_WRK_WEB_CLIENT_WORKING_DIRECTORY = 174,

        /* Deprecated */
        [Helpers.CustomDescription("069;VTD_AMS_Version_Format;Version Format (deprecated);VT_STR;Deprecated")]
        AADMS_PAR_CNF_VER_FORMAT = 226,

        /* Deprecated */
        [Helpers.CustomDescription("070;VTD_AMS_Document_Name_Format;Document Name Format (deprecated);VT_STR;Deprecated")]
        AADMS_PAR_CNF_DOC_NAME_FORMAT = 232,
            
        /* Deprecated */
        [Helpers.CustomDescription("071;VTD_AMS_Document_FileName_Format;Document File Name Format (deprecated);VT_STR;Deprecated")]
        AADMS_PAR_CNF_DOC_FNAME_FORMAT = 234
    }
}

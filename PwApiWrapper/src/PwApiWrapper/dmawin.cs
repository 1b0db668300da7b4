/*
 * Wraps dmawin.dll with enums and a struct mirroring native flags, codes and document keys. It
 * declares P/Invoke calls for dialogs, login, document copy-out and fetch. One managed wrapper
 * copies the document list returned by the open-documents dialog into a managed array and frees
 * the native memory. A static constructor extends the DLL search path before any import on the
 * type is used.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace PwApiWrapper
{
    public class dmawin
    {
        #region Enums

        /// <summary>
        /// Zero sets no bit, so PropertyMenu is what remains when none of the flags is given;
        /// MenuMask covers both menu bits, so mask &amp; MenuMask yields FullMenu, NoPopupMenu or
        /// both.
        /// </summary>
        [Flags]
        public enum AaSetMask
        {
            PropertyMenu = 0,
            Hierarchy = 0x1,
            Flat = 0x2,
            MenuMask = 0x3000,      // FullMenu|NoPopupMenu
            FullMenu = 0x1000,
            NoPopupMenu = 0x2000,
            ShowProject = 0x10000,
            MultiSel = 0x20000      // Multiple selections allowed.
        }

        public enum DataSourceType
        {
            /// <summary>
            /// Unknown and aaDTyp_DataSource share 0, so a 0 cast to this enum may print as either
            /// name.
            /// </summary>
            Unknown = 0,
            aaDTyp_DataSource = 0,
            RIS = 1,
            ODBC = 2,
            Informix = 3,
            Ingres = 4,
            Oracle = 5,
            SqlAnywhere = 6,
            SqlServer = 7,
            Sybase = 8,
            DB2 = 9,
            Optinet = 10,
            Solid = 11,
            /// <summary>
            /// ODBC variants shift the base value left by two, e.g. Oracle 5 becomes 20 and
            /// SqlServer 7 becomes 28; the smallest, 12, lies above every plain value, so none
            /// collide.
            /// </summary>
            ODBC_Informix = Informix << 2,
            ODBC_Ingres = Ingres << 2,
            ODBC_Oracle = Oracle << 2,
            ODBC_SqlAnywhere = SqlAnywhere << 2,
            ODBC_SqlServer = SqlServer << 2,
            ODBC_Sybase = Sybase << 2,
            ODBC_DB2 = DB2 << 2,
            ODBC_Solid = Solid << 2
        }

        public enum DialogReturnCodes
        {
            IDNONE = 0,
            IDOK = 1,
            IDCANCEL = 2,
            IDABORT = 3,
            IDRETRY = 4,
            IDIGNORE = 5,
            IDYES = 6,
            IDNO = 7
        }

        [Flags]
        public enum LengthyOperationFlags
        {
            DefaultUpdate = 0,
            NoUpdate = 0x1,
            UpdateEach = 0x2,
            /// <summary>
            /// Combines both update bits, giving 0x3.
            /// </summary>
            FullUpdate = NoUpdate | UpdateEach,
            NoWindowLock = 0x4,
            NoCancel = 0x8,
            NoWaitCursor = 0x10
        }

        [Flags]
        public enum LoginType
        {
            HideSchema = 0x1,
            NoDsSelect = 0x2,
            PasswdNotRequired = 0x4,
            NoEdit = 0x8,
            NoIcon = 0x10,
            Silent = 0x20,
            Administrative = 0x10000
        }

        [Flags]
        public enum WorkspaceProfileFlags
        {
            AllowUserChanges = 1,
            MSProfiile = 2,
            ACADProfiile = 4
        }

        #endregion

        #region Structs

        /// <summary>
        /// Two 32-bit ints laid out in order, 8 bytes in all; the wrapper below fills them from
        /// offsets 0 and 4 of each native record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct AaDocItem
        {
            public int lProjectId;
            public int lDocumentId;
        }

        #endregion

        #region DLL imports

        [DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
        public static extern int aaApi_SelectProjectDlg(int hWndParent, String lpctstrTitle, int lProjectId);

        [DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
        public static extern int aaApi_SelectDocumentDlg(int hWndParent, String lpctstrTitle, int ApplicationId, ref int lplProjectId, ref int lplDocumentId);

        [DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
        public static extern int aaApi_SelectSetDlg(int hWndParent, String lpctstrTitle, AaSetMask ulSetMask, ref int lplProjectId, ref int lplDocumentId);

        [DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
        public static extern int aaApi_LoginDlg(DataSourceType lDSType, StringBuilder lptstrDataSource, int lDSLength, String lpctstrUsername, String lpctstrPassword, String lpctstrSchema);

        [DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
        public static extern int aaApi_AdminLoginDlg(DataSourceType lDSType, StringBuilder lptstrDataSource, int lDSLength, String lpctstrUsername, String lpctstrPassword);

        [DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
        public static extern int aaApi_LoginDlgExt(IntPtr hWndParent, String lpctstrTitle, LoginType ulFlags, StringBuilder DataSource, int lDSLength, String lpctstrUsername, String lpctstrPassword, String lpctstrSchema);

        [DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
        public static extern int aaApi_CopyOutDocuments(LengthyOperationFlags ulFlags, int lCount, ref AaDocItem pDocuments, String lpctstrWorkdir, StringBuilder lptstrFileName, int lBufferSize);

        [DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
        public static extern int aaApi_SelectSavedQueryDlg(int hWndParent, String lpctstrTitle, ref int plSQueryNo);

        /// <summary>
        /// Declared unsafe with a pointer-to-pointer parameter, so callers must compile with unsafe
        /// code and pass the address of an AaDocItem pointer.
        /// </summary>
        [DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
        public static extern unsafe int aaApi_SelectDocumentsDlg(int hWndParent, String lpctstrTitle, int ProjectId, int ApplicationId, ref int plRealCount, AaDocItem** ppAaDocItem);

        /// <summary>
        /// Raw import; the managed wrapper of the same name below passes ref IntPtr to receive the
        /// native array pointer.
        /// </summary>
        [DllImport("dmawin.dll", EntryPoint = "aaApi_OpenDocumentsDlg", CharSet = CharSet.Unicode)]
        public static extern int _aaApi_OpenDocumentsDlg(int hWndParent, String lpctstrTitle, int ProjectId, int ApplicationId, int flags, ref int plRealCount, ref IntPtr ppItem);

        [DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
        public static extern int aaApi_GetWorkspaceProfileSettings2(StringBuilder workspaceRoot, int workspaceRootSize, StringBuilder userCfg, int userCfgSize, StringBuilder projectCfg, int projectCfgSize, StringBuilder userInterface, int userInterfaceSize, WorkspaceProfileFlags pFlags, StringBuilder commandLineArgs, int commandLineArgsSize, StringBuilder acadProfile, int acadProfileSize, int projectId, int documentId, int userId);

        [DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
        public static extern int aaApi_FetchDocuments(dmscli.DocFetchFlags fetchFlags, LengthyOperationFlags opFlags, int docCount, AaDocItem[] pDocuments, string pWorkDir, string pComments, StringBuilder pFileNameBuf, int bufferSize);

        [DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
        public static extern int aaApi_FetchDocuments2(dmscli.DocFetchFlags fetchFlags, LengthyOperationFlags opFlags, int docCount, AaDocItem[] pDocuments, Guid[] pDocumentGuids, string pWorkDir, string pComments, StringBuilder pFileNameBuf, int bufferSize, IntPtr phChklSet);

        /// <summary>
        /// Runs before the first member of this type is used, so the ProjectWise DLL folder is on
        /// the path when dmawin.dll is loaded.
        /// </summary>
        static dmawin()
        {
            Util.AppendProjectWiseDllPathToEnvironmentPath();
        }

        /// <summary>
        /// Returns the dialog's result unchanged; aaDocItemArray is replaced only when the native
        /// call hands back a non-zero array pointer, otherwise the caller's array is left as
        /// passed.
        /// </summary>
        public static int aaApi_OpenDocumentsDlg(int hWndParent, String lpctstrTitle, int ProjectId, int ApplicationId, int flags, ref int plRealCount, ref AaDocItem[] aaDocItemArray)
        {
            IntPtr arrayPointer = IntPtr.Zero;
            int result = _aaApi_OpenDocumentsDlg(hWndParent, lpctstrTitle, ProjectId, ApplicationId, flags, ref plRealCount, ref arrayPointer);
            if (arrayPointer != IntPtr.Zero)
            {
                aaDocItemArray = new AaDocItem[plRealCount];
                // The pointer is widened to 64 bits so offset arithmetic works in both 32- and
                // 64-bit processes.
                Int64 ptrForInt = arrayPointer.ToInt64();
                for (int i = 0; i < plRealCount; i++)
                {
                    aaDocItemArray[i] = new AaDocItem();
                    // Native records are 532 bytes apart and only their first 8 bytes are read;
                    // e.g. item 2 reads the project id at base+1064 and the document id at
                    // base+1068.
                    aaDocItemArray[i].lProjectId = Marshal.ReadInt32(new IntPtr(ptrForInt + i * 532));
                    aaDocItemArray[i].lDocumentId = Marshal.ReadInt32(new IntPtr(ptrForInt + i * 532 + 4));
                }
                // The native array is freed once copied, so arrayPointer must not be read
                // afterwards.
                dmsgen.aaApi_Free(arrayPointer);
            }
            return result;
        }
        #endregion
    }
}

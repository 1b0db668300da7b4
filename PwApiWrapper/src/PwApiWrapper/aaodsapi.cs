/*
 * Declares static P/Invoke entry points into dmscli.dll with Unicode string marshaling. They cover
 * initializing the library and sessions, running utility transactions, and reading class,
 * attribute and instance data.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace PwApiWrapper
{
    public class aaodsapi
    {
        /// <summary>
        /// Each bool return uses the default marshaling of a 4-byte Win32 BOOL, where nonzero means
        /// true.
        /// </summary>
        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaOApi_Initialize();

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaOApi_Uninitialize();

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaOApi_InitializeSession();

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaOApi_UninitializeSession();

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaOApi_DatasourceSetup(bool bCalledFromGuiApp);

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaOApi_UtilityStartTransaction();

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaOApi_UtilityCommit();

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaOApi_UtilityRollBack();

        /// <summary>
        /// Kept private and reached through the parameterless aaOApi_LoadAllClasses below, which
        /// always passes hierarchy id 1.
        /// </summary>
        [DllImport("dmscli.dll", EntryPoint = "aaOApi_LoadAllClasses", CharSet = CharSet.Unicode)]
        private static extern bool _aaOApi_LoadAllClasses(int lHrchyId);

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr aaOApi_FindClassPtr(int lClassId);

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr aaOApi_LoadInstanceByIds(int lClassId, int lInstId, int lVerId);

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaOApi_FreeInstance(IntPtr lpAAOdsInst);

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern int aaOApi_GetClassAttrCount(IntPtr lpClass, bool bAll);

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern int aaOApi_GetClassAttrId(IntPtr lpClass, int lAttrId, int lIndex, IntPtr lpAddonId, IntPtr lpParentId);

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr aaOApi_FindAttributePtr(int lAttrId);

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern int aaOApi_GetAttributeNumericProperty(IntPtr lpAttr, int lAttrPropId);

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaOApi_GetAttributeLabel(IntPtr lpAttr, int lIntfId, StringBuilder lptstrReturnBuffer, long lSize);

        /// <summary>
        /// The caller allocates lptstrResultBuf and passes its capacity in lSizeBuf, which tells
        /// the native side how large the buffer is.
        /// </summary>
        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaOApi_GetFormattedInstanceAttrStr(IntPtr lpAAOdsInst, int lAttrId, int lArrayIndex, int lIntId, StringBuilder lptstrResultBuf, int lSizeBuf);

        /// <summary>
        /// Runs before the first call on this type, so the ProjectWise DLL folder is on the process
        /// path before any import above is resolved.
        /// </summary>
        static aaodsapi()
        {
            Util.AppendProjectWiseDllPathToEnvironmentPath();
        }

        public static bool aaOApi_LoadAllClasses()
        {
            return _aaOApi_LoadAllClasses(1);
        }
    }
}

// dmscli.cs
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace PwApiWrapper {
/// <summary>
/// Holds the P/Invoke declarations for dmscli.dll. Every import sets CharSet.Unicode, so string
/// parameters cross as UTF-16. bool results use the default four-byte BOOL marshalling.
/// </summary>
public class dmscli
{

   /// <summary>
   /// Member kinds passed when adding or removing user-list members; each crosses to native code as
   /// its int value.
   /// </summary>
   public enum ManagerTypes
      {
         None = 0,
         User = 1,
         Group = 2,
         UserList = 3
      }

   public enum DocFetchFlags
      {
      }

   /// <summary>
   /// Component ids passed by reference to the GenSetting and async-extraction calls below. The
   /// tests use the FTR id's string form as the component key when they read stored settings back.
   /// This is a separate nested type, so reading these fields does not run dmscli's static
   /// constructor.
   /// </summary>
   public class AsynchExtractComponent
      {
         public static readonly Guid FILEPROP = new Guid("d6c5fcb4-97f9-46ab-a7e5-67722164d365");
         public static readonly Guid FTR = new Guid("3f6bd17a-a650-4116-86a6-97b227183231");
         public static readonly Guid THUMBNAIL = new Guid("579a8d00-3640-4c37-8ec9-fde482d06028");
      }

   /// <summary>
   /// Callback type stored in DmsConvertData; its int result is returned to the native caller.
   /// </summary>
   public delegate int DmsConvertCallback(uint ulNotifyId, uint ulFlags, IntPtr lpNotifyData, IntPtr lpDmsData);

   /// <summary>
   /// Sequential layout keeps the fields in declaration order, so the struct matches the native
   /// layout field for field. The delegate field marshals as a function pointer, so the caller must
   /// keep that delegate alive for as long as native code may call it.
   /// </summary>
   [StructLayout(LayoutKind.Sequential)]
   public struct DmsConvertData
      {
         public DmsConvertCallback fnDmsConvert;
         public IntPtr hMsgWnd;
         public IntPtr lpDmsData;
         public uint ulFlags;
      }

   /// <summary>
   /// Imported under a private name with EntryPoint, so the public wrapper below can keep the
   /// native function's name.
   /// </summary>
   [DllImport("dmscli.dll", EntryPoint = "aaApi_Login", CharSet = CharSet.Unicode)]
   internal static extern bool _aaApi_Login(dmawin.DataSourceType lDSType, String lpctstrDSource, String lpctstrUser, String lpctstrPassword, String lpctstrSchema);

   /*inline*/ public static bool aaApi_Login(dmawin.DataSourceType lDSType, String lpctstrDSource, String lpctstrUser, String lpctstrPassword, String lpctstrSchema)
      {
      // Passes every argument straight through; the tests pass null for the schema.
      return ( _aaApi_Login (lDSType, lpctstrDSource, lpctstrUser, lpctstrPassword, lpctstrSchema));
      }

   /// <summary>
   /// The tests call this with 0 before logging in. They call aaApi_Uninitialize both before the
   /// data folder is reset and on dispose.
   /// </summary>
   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_Initialize(int ulModule);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_Uninitialize();

   /// <summary>
   /// Unlike aaApi_Login, the admin login takes no schema argument.
   /// </summary>
   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_AdminLogin(dmawin.DataSourceType lDSType, String lpctstrDSource, String lpctstrUser, String lpctstrPassword);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_LogoutByHandle(IntPtr hDSource);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern IntPtr aaApi_GetActiveDatasource();

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern IntPtr aaApi_ActivateDatasourceByHandle(IntPtr hDSource);

   /// <summary>
   /// The session handle is written back through the ref argument.
   /// </summary>
   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_GetCurrentSession(ref IntPtr phSession);

   /// <summary>
   /// The native side fills each StringBuilder, and the size passed beside it should not exceed
   /// that builder's capacity. The ref values are written back after the call.
   /// </summary>
   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_GetConnectionInfo(IntPtr hDSource, ref bool pbActive, ref int plDSType, ref int plService, StringBuilder lptstrDSource, int lDSourceSize, StringBuilder lptstrUser, int lUserSize, StringBuilder lptstrProject, int lProjectSize, StringBuilder lptstrSchema, int lSchemaSize);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_GetConnectionInfo2(IntPtr hDSource, ref bool pbODBC, ref int plDopStatus, ref int plConnectionType, StringBuilder lptstrDSource, int lDSourceSize, StringBuilder lptstrUser, int lUserSize, StringBuilder lptstrSchema, int lSchemaSize);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_GetInternalDatasourceName(IntPtr hDSource, StringBuilder lptstrName, int lNameSize);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_HasAdminSetup();

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern int aaApi_SelectDatasources();

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern int aaApi_GetDatasourceInterfaceType(int lIndex);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern int aaApi_GetDatasourceType(int lIndex);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_IsDatasourcePublishedByConnectionSrv(int lIndex);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_IsDatasourceSSO(int lIndex);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_IsDatasourceSecure(int lIndex);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_IsDatasourceVersionMismatched(int lIndex);

   /// <summary>
   /// Returns a buffer handle. Callers read rows with the DmsDataBufferGet* calls and release the
   /// handle with aaApi_DmsDataBufferFree.
   /// </summary>
   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern IntPtr aaApi_DmsDataBufferSelect(int lBufferType);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern int aaApi_DmsDataBufferGetCount(IntPtr hDataBuffer);

   /// <summary>
   /// Property id and row index are passed unchanged. The settings tests read property 1 of row 0
   /// from a one-column query.
   /// </summary>
   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern int aaApi_DmsDataBufferGetNumericProperty(IntPtr hDataBuffer, int lPropertyId, int lIndex);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern int aaApi_DmsDataBufferGetType(IntPtr hDataBuffer);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_DmsDataBufferRemoveRow(IntPtr hDataBuffer, int lIndex, bool bFree);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_DmsDataBufferFree(IntPtr hDataBuffer);

   /// <summary>
   /// Runs the SQL text as given and returns a data buffer handle; the tests pass null for the
   /// column binding.
   /// </summary>
   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern IntPtr aaApi_SqlSelectDataBuffer(String lpctstrStatement, String lpColumnBind);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern IntPtr aaApi_SelectUserWithLoginDataBuffer();

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_IsUserConnected(int lUserId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern int aaApi_GetCurrentUserId();

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern int aaApi_VerifyUser(String lpctstrUser, String lpctstrPassword);

   /// <summary>
   /// The new user's id comes back through plUserId; group and user-list creation below return
   /// their ids the same way.
   /// </summary>
   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_CreateUser(ref int plUserId, String lpctstrType, String lpctstrSecProvider, String lpctstrName, String lpctstrPassword, String lpctstrDesc, String lpctstrEmail);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_ModifyUserExt(int lUserId, String lpctstrType, String lpctstrSecProvider, String lpctstrName, String lpctstrPassword, String lpctstrDesc, String lpctstrEmail);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_DeleteUserById(int lUserId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern IntPtr aaApi_SelectGroupDataBufferById(int lGroupId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern IntPtr aaApi_SelectGroupDataBufferByUser(int lUserId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern IntPtr aaApi_SelectGroupDataBufferUserNotIn(int lUserId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_CreateGroup(ref int plGroupId, String lpctstrType, String lpctstrSecProvider, String lpctstrName, String lpctstrDesc);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_ModifyGroupExt(int lGroupId, String lpctstrType, String lpctstrSecProvider, String lpctstrName, String lpctstrDesc);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_DeleteGroupById(int lGroupId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern IntPtr aaApi_SelectUserDataBufferByGroup(int lGroupId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_AddUserToGroup(int lGroupId, int lUserId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_RemoveUserFromGroup(int lGroupId, int lUserId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern IntPtr aaApi_SelectUserListDataBuffer();

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern IntPtr aaApi_SelectUserListDataBufferByProp(int lUserListId, int lType, int lOwnerId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern IntPtr aaApi_SelectUserListDataBufferByMembers(int lUserListId, int lType, int lMemberType, int lMemberId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern IntPtr aaApi_SelectUserListDataBufferUserNotIn(int lUserListId, int lType, int lMemberType, int lMemberId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_CreateUserList(ref int plUserListId, int lType, int lOwnerId, String lpctstrName, String lpctstrDesc);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_ModifyUserList(int lUserListId, String lpctstrName, String lpctstrDesc);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_DeleteUserListById(int lUserListId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern IntPtr aaApi_SelectUserListMemberDataBuffer();

   /// <summary>
   /// ManagerTypes crosses as its underlying int.
   /// </summary>
   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_AddUserListMember(int lUserListId, ManagerTypes lMemberType, int lMemberId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_RemoveUserListMember(int lUserListId, ManagerTypes lMemberType, int lMemberId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern int aaApi_GetNumericSetting(int lSettingId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_SetNumericSetting(int lSettingId, int lValue);

   /// <summary>
   /// Here the size goes by reference, so the native side can write a length back.
   /// aaApi_GetUserStringSettingByUser instead takes its size by value.
   /// </summary>
   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_GetStringSetting(int lSettingId, StringBuilder lptstrValue, ref int plValueSize);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_SetStringSetting(int lSettingId, String lpctstrValue);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern int aaApi_GenSettingGetStringPropertyLength();

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern int aaApi_GetUserNumericSettingByUser(int lUserId, int lSettingId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_SetUserNumericSettingByUser(int lUserId, int lSettingId, int lValue);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_GetUserStringSettingByUser(int lUserId, int lSettingId, StringBuilder lptstrValue, int lValueSize);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_SetUserStringSettingByUser(int lUserId, int lSettingId, String lpctstrValue);

   /// <summary>
   /// The component GUID goes by reference, so the native side receives a pointer to its 16 bytes.
   /// </summary>
   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_GenSettingGetStringValue(ref Guid pComponentGuid, int lSettingId, StringBuilder lptstrValue, ref int plValueSize);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_GenSettingSetStringValue(ref Guid pComponentGuid, int lSettingId, String lpctstrValue);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_GenSettingSetNumericValue(ref Guid pComponentGuid, int lSettingId, int lValue);

   /// <summary>
   /// The tests check the result of this call by reading the stored user id back from the dms_actx
   /// table.
   /// </summary>
   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_SetAsyncExtractionConfiguration(ref Guid pComponentGuid, int lUserId, String lpctstrPassword, String lpctstrReserved1, String lpctstrReserved2);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern int aaApi_SelectStorage(int lStorageId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern int aaApi_SelectStoragesForProject(int lProjectId);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern int aaApi_SelectAllStorages();

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_CreateStorage(int lStorageId, String lpctstrName, String lpctstrDesc, String lpctstrNode, String lpctstrPath, String lpctstrProtocol);

   /// <summary>
   /// The conversion data goes by reference, so native code sees a pointer to the marshalled
   /// struct, callback pointer included.
   /// </summary>
   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_DatasourceCreateTables(ref DmsConvertData lpDmsConvert);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_DatasourceCreateCustomTables(ref DmsConvertData lpDmsConvert);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_DatasourceCreateOdsTables(ref DmsConvertData lpDmsConvert);

   [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
   public static extern bool aaApi_CreateDatasourceConfigEntry(String lpctstrHost, String lpctstrDesc, int lDBType, String lpctstrName, String lpctstrDBUser, String lpctstrDBPassword);

   /*inline*/ public static string aaApi_GetDatasourceInternalName(int lIndex)
      {
      // Every string getter here follows one pattern. A private import returns the raw native
      // pointer, and this wrapper copies it into a managed string, giving null for a zero pointer.
      // The wrapper frees nothing.
      return ( Util.ConvertIntPtrToStringUnicode (unsafe_aaApi_GetDatasourceInternalName(lIndex)));
      }

   /// <summary>
   /// EntryPoint binds this private name to the native export, so the public wrapper above can use
   /// the export's own name.
   /// </summary>
   [DllImport("dmscli.dll", EntryPoint = "aaApi_GetDatasourceInternalName", CharSet = CharSet.Unicode)]
   private static extern System.IntPtr unsafe_aaApi_GetDatasourceInternalName(int lIndex);

   /*inline*/ public static string aaApi_GetDatasourceHostname(int lIndex)
      {
      return ( Util.ConvertIntPtrToStringUnicode (unsafe_aaApi_GetDatasourceHostname(lIndex)));
      }

   [DllImport("dmscli.dll", EntryPoint = "aaApi_GetDatasourceHostname", CharSet = CharSet.Unicode)]
   private static extern System.IntPtr unsafe_aaApi_GetDatasourceHostname(int lIndex);

   /*inline*/ public static string aaApi_GetDatasourceFullName(int lIndex)
      {
      return ( Util.ConvertIntPtrToStringUnicode (unsafe_aaApi_GetDatasourceFullName(lIndex)));
      }

   [DllImport("dmscli.dll", EntryPoint = "aaApi_GetDatasourceFullName", CharSet = CharSet.Unicode)]
   private static extern System.IntPtr unsafe_aaApi_GetDatasourceFullName(int lIndex);

   /*inline*/ public static string aaApi_GetDatasourceServerAddress2(int lIndex)
      {
      return ( Util.ConvertIntPtrToStringUnicode (unsafe_aaApi_GetDatasourceServerAddress2(lIndex)));
      }

   [DllImport("dmscli.dll", EntryPoint = "aaApi_GetDatasourceServerAddress2", CharSet = CharSet.Unicode)]
   private static extern System.IntPtr unsafe_aaApi_GetDatasourceServerAddress2(int lIndex);

   /*inline*/ public static string aaApi_DmsDataBufferGetStringProperty(IntPtr hDataBuffer, int lPropertyId, int lIndex)
      {
      // Reads the string property of one row. A zero pointer becomes null, not an empty string.
      return ( Util.ConvertIntPtrToStringUnicode (unsafe_aaApi_DmsDataBufferGetStringProperty(hDataBuffer, lPropertyId, lIndex)));
      }

   [DllImport("dmscli.dll", EntryPoint = "aaApi_DmsDataBufferGetStringProperty", CharSet = CharSet.Unicode)]
   private static extern System.IntPtr unsafe_aaApi_DmsDataBufferGetStringProperty(IntPtr hDataBuffer, int lPropertyId, int lIndex);

/// <summary>
/// Runs once, before the first access to any static member of dmscli, so PATH already includes the
/// native folder when the first import here is called.
/// </summary>
static dmscli()
   {
   Util.AppendProjectWiseDllPathToEnvironmentPath();
   }
}	// END class dmscli

}	// END namespace PwApiWrapper

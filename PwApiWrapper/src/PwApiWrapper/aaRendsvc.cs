/*
 * Exposes entry points of the native rendsvcapi.dll to managed code through P/Invoke, all declared
 * with UTF-16 string marshalling. Lookups such as the Find, Enumerate and GetProfileDefault calls
 * return opaque IntPtr values, and the getters take such an IntPtr as their first argument. Text
 * comes back through caller-allocated StringBuilder buffers, lists through a count passed by ref
 * plus an IntPtr array, and settings as ints or as the nested enums, whose numbers must line up
 * with what the native side returns. The ID getters are wrapped so that a native pointer to a GUID
 * becomes a copied managed Guid. A static constructor calls a Util helper before the class is
 * first used.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using NORLANIA.Common;
using PwApiWrapper;

namespace PwApiWrapper
{
	/// <summary>
	/// Every member is static, so the class holds no instance state and needs no instance.
	/// </summary>
	public class aaRendsvc
	{
		/// <summary>
		/// Every getter with a StringBuilder and maxChars works the same way: with CharSet.Unicode
		/// the StringBuilder is passed as a writable UTF-16 buffer, and what the native side writes
		/// is copied back into it. Give it a capacity of at least maxChars, e.g. new
		/// StringBuilder(256) with maxChars 256, so the buffer is as large as the size the native
		/// side is told.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetAtomName", CharSet=CharSet.Unicode)]
		public static extern void GetAtomName(IntPtr atom, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetAtomDescription", CharSet=CharSet.Unicode)]
		public static extern void GetAtomDescription(IntPtr atom, StringBuilder value, int maxChars);

		/// <summary>
		/// Private because it returns a raw pointer to a GUID; GetAtomID below turns that pointer
		/// into a managed Guid.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetAtomID", CharSet=CharSet.Unicode)]
		private static extern IntPtr extern_GetAtomID(IntPtr atom);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_FindPresentationOptionByAtom", CharSet=CharSet.Unicode)]
		public static extern IntPtr FindPresentationOptionByAtom(IntPtr atom);

		/// <summary>
		/// With ref Guid, the native function receives a pointer to the caller's 16-byte Guid
		/// value, not a text form of it.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_FindPresentationOptionByID", CharSet=CharSet.Unicode)]
		public static extern IntPtr FindPresentationOptionByID(ref Guid presentationOptionID);

		/// <summary>
		/// A string parameter under CharSet.Unicode is passed as a null-terminated UTF-16 pointer,
		/// and a null string as a null pointer.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_FindPresentationOptionByName", CharSet=CharSet.Unicode)]
		public static extern IntPtr FindPresentationOptionByName(string presentationOptionName);

		/// <summary>
		/// Private raw-pointer form, wrapped by GetPresentationOptionID.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetPresentationOptionID", CharSet=CharSet.Unicode)]
		private static extern IntPtr extern_GetPresentationOptionID(IntPtr presentationOption);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetPresentationOptionName", CharSet=CharSet.Unicode)]
		public static extern void GetPresentationOptionName(IntPtr presentationOption, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetPresentationOptionDescription", CharSet=CharSet.Unicode)]
		public static extern void GetPresentationOptionDescription(IntPtr presentationOption, StringBuilder value, int maxChars);

		/// <summary>
		/// The InputType argument crosses as its int value, e.g. InputType.PDF is passed as 6.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetPresentationOptionIplotSettingsFilePattern", CharSet=CharSet.Unicode)]
		public static extern void GetPresentationOptionIplotSettingsFilePattern(IntPtr presentationOption, InputType inputType, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_ReleasePresentationOption", CharSet=CharSet.Unicode)]
		public static extern void ReleasePresentationOption(IntPtr presentationOption);

		/// <summary>
		/// The native int is reinterpreted as the enum with no check, so a number not declared in
		/// RenditionFormatType comes back as an unnamed value rather than an error.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionFormatType", CharSet=CharSet.Unicode)]
		public static extern RenditionFormatType GetRenditionFormatType(IntPtr renditionFormat);

		/// <summary>
		/// The result can hold several bits at once; test each one with a bitwise AND, e.g. 130 is
		/// MultiPage (128) plus IncludeSearchableText (2).
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionFormatFlags", CharSet=CharSet.Unicode)]
		public static extern RenditionFormatFlags GetRenditionFormatFlags(IntPtr renditionFormat);

		/// <summary>
		/// Resolution, version and rotation come back as raw ints; this class applies no range
		/// check or unit conversion.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionFormatResolution", CharSet=CharSet.Unicode)]
		public static extern int GetRenditionFormatResolution(IntPtr renditionFormat);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionFormatVersion", CharSet=CharSet.Unicode)]
		public static extern int GetRenditionFormatVersion(IntPtr renditionFormat);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionFormatRotation", CharSet=CharSet.Unicode)]
		public static extern int GetRenditionFormatRotation(IntPtr renditionFormat);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionFormatCompressionType", CharSet=CharSet.Unicode)]
		public static extern CompressionType GetRenditionFormatCompressionType(IntPtr renditionFormat);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionFormatPdfPrintPermissionMode", CharSet=CharSet.Unicode)]
		public static extern PdfPrintPermissionMode GetRenditionFormatPdfPrintPermissionMode(IntPtr renditionFormat);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionFormatPdfChangePermissionMode", CharSet=CharSet.Unicode)]
		public static extern PdfChangePermissionMode GetRenditionFormatPdfChangePermissionMode(IntPtr renditionFormat);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionFormatSearchableTextFont", CharSet=CharSet.Unicode)]
		public static extern void GetRenditionFormatSearchableTextFont(IntPtr renditionFormat, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionFormatOwnerPassword", CharSet=CharSet.Unicode)]
		public static extern void GetRenditionFormatOwnerPassword(IntPtr renditionFormat, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionFormatUserPassword", CharSet=CharSet.Unicode)]
		public static extern void GetRenditionFormatUserPassword(IntPtr renditionFormat, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_FindRenditionOptionByAtom", CharSet=CharSet.Unicode)]
		public static extern IntPtr FindRenditionOptionByAtom(IntPtr atom);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_FindRenditionOptionByID", CharSet=CharSet.Unicode)]
		public static extern IntPtr FindRenditionOptionByID(ref Guid renditionOptionID);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_FindRenditionOptionByName", CharSet=CharSet.Unicode)]
		public static extern IntPtr FindRenditionOptionByName(string renditionOptionName);

		/// <summary>
		/// Private raw-pointer form, wrapped by GetRenditionOptionID.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionOptionID", CharSet=CharSet.Unicode)]
		private static extern IntPtr extern_GetRenditionOptionID(IntPtr renditionOption);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionOptionName", CharSet=CharSet.Unicode)]
		public static extern void GetRenditionOptionName(IntPtr renditionOption, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionOptionDescription", CharSet=CharSet.Unicode)]
		public static extern void GetRenditionOptionDescription(IntPtr renditionOption, StringBuilder value, int maxChars);

		/// <summary>
		/// numFormatsP goes by reference, so the native side can both read it and change it. Only a
		/// pointer to the first element of formats crosses the boundary, not the array's length.
		/// The caller must therefore allocate the array before the call, and the handles written
		/// into it are visible afterwards.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetRenditionOptionFormats", CharSet=CharSet.Unicode)]
		public static extern void GetRenditionOptionFormats(IntPtr renditionOption, ref int numFormatsP, [Out] IntPtr[] formats);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_ReleaseRenditionOption", CharSet=CharSet.Unicode)]
		public static extern void ReleaseRenditionOption(IntPtr renditionOption);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_FindFilenameOptionByAtom", CharSet=CharSet.Unicode)]
		public static extern IntPtr FindFilenameOptionByAtom(IntPtr atom);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_FindFilenameOptionByID", CharSet=CharSet.Unicode)]
		public static extern IntPtr FindFilenameOptionByID(ref Guid filenameOption);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_FindFilenameOptionByName", CharSet=CharSet.Unicode)]
		public static extern IntPtr FindFilenameOptionByName(string filenameOptionName);

		/// <summary>
		/// Private raw-pointer form, wrapped by GetFilenameOptionID.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetFilenameOptionID", CharSet=CharSet.Unicode)]
		private static extern IntPtr extern_GetFilenameOptionID(IntPtr filenameOption);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetFilenameOptionName", CharSet=CharSet.Unicode)]
		public static extern void GetFilenameOptionName(IntPtr filenameOption, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetFilenameOptionDescription", CharSet=CharSet.Unicode)]
		public static extern void GetFilenameOptionDescription(IntPtr filenameOption, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetFilenameOptionPattern", CharSet=CharSet.Unicode)]
		public static extern void GetFilenameOptionPattern(IntPtr filenameOption, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_ReleaseFilenameOption", CharSet=CharSet.Unicode)]
		public static extern void ReleaseFilenameOption(IntPtr filenameOption);

		/// <summary>
		/// All six values come back through out parameters, so the caller needs no buffer, and each
		/// one is a plain int.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetAttributeMapValues", CharSet=CharSet.Unicode)]
		public static extern void GetAttributeMapValues(IntPtr attributeMap, out int srcEnvID, out int srcTableID, out int srcColumnID, out int destEnvID, out int destTableID, out int destColumnID);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_FindDestinationOptionByAtom", CharSet=CharSet.Unicode)]
		public static extern IntPtr FindDestinationOptionByAtom(IntPtr atom);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_FindDestinationOptionByID", CharSet=CharSet.Unicode)]
		public static extern IntPtr FindDestinationOptionByID(ref Guid destinationOption);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_FindDestinationOptionByName", CharSet=CharSet.Unicode)]
		public static extern IntPtr FindDestinationOptionByName(string destinationOptionName);

		/// <summary>
		/// Private raw-pointer form, wrapped by GetDestinationOptionID.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetDestinationOptionID", CharSet=CharSet.Unicode)]
		private static extern IntPtr extern_GetDestinationOptionID(IntPtr destinationOption);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetDestinationOptionName", CharSet=CharSet.Unicode)]
		public static extern void GetDestinationOptionName(IntPtr destinationOption, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetDestinationOptionDescription", CharSet=CharSet.Unicode)]
		public static extern void GetDestinationOptionDescription(IntPtr destinationOption, StringBuilder value, int maxChars);

		/// <summary>
		/// The result is a bit set, e.g. 17 means CreateFolder (1) plus DeleteExisting (16); test
		/// each bit separately.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetDestinationOptionFlags", CharSet=CharSet.Unicode)]
		public static extern DestinationOptionFlags GetDestinationOptionFlags(IntPtr destinationOption);

		/// <summary>
		/// Returns a single DestinationMode code, not flags, so compare it for equality.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetDestinationOptionDestinationMode", CharSet=CharSet.Unicode)]
		public static extern DestinationMode GetDestinationOptionDestinationMode(IntPtr destinationOption);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetDestinationOptionDatasource", CharSet=CharSet.Unicode)]
		public static extern void GetDestinationOptionDatasource(IntPtr destinationOption, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetDestinationOptionDatasourceUser", CharSet=CharSet.Unicode)]
		public static extern void GetDestinationOptionDatasourceUser(IntPtr destinationOption, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetDestinationOptionDatasourcePassword", CharSet=CharSet.Unicode)]
		public static extern void GetDestinationOptionDatasourcePassword(IntPtr destinationOption, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetDestinationOptionFolderPattern", CharSet=CharSet.Unicode)]
		public static extern void GetDestinationOptionFolderPattern(IntPtr destinationOption, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetDestinationOptionRelativeFolderPattern", CharSet=CharSet.Unicode)]
		public static extern void GetDestinationOptionRelativeFolderPattern(IntPtr destinationOption, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetDestinationOptionStorageID", CharSet=CharSet.Unicode)]
		public static extern int GetDestinationOptionStorageID(IntPtr destinationOption);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetDestinationOptionEnvironmentID", CharSet=CharSet.Unicode)]
		public static extern int GetDestinationOptionEnvironmentID(IntPtr destinationOption);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetDestinationOptionInterfaceID", CharSet=CharSet.Unicode)]
		public static extern int GetDestinationOptionInterfaceID(IntPtr destinationOption);

		/// <summary>
		/// Same count-by-ref and caller-allocated [Out] array pattern as GetRenditionOptionFormats.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetDestinationOptionAttributeMaps", CharSet=CharSet.Unicode)]
		public static extern void GetDestinationOptionAttributeMaps(IntPtr destinationOption, ref int numAttributeMapsP, [Out] IntPtr[] attributeMaps);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_ReleaseDestinationOption", CharSet=CharSet.Unicode)]
		public static extern void ReleaseDestinationOption(IntPtr destinationOption);

		/// <summary>
		/// Profiles are looked up by an int ID, unlike the option lookups, which take a Guid by
		/// reference.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_FindProfileByID", CharSet=CharSet.Unicode)]
		public static extern IntPtr FindProfileByID(int profileID);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_FindProfileByName", CharSet=CharSet.Unicode)]
		public static extern IntPtr FindProfileByName(string profileName);

		/// <summary>
		/// The profile ID is returned directly as an int, so unlike the option IDs it needs no
		/// pointer-to-Guid wrapper.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetProfileID", CharSet=CharSet.Unicode)]
		public static extern int GetProfileID(IntPtr profile);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetProfileName", CharSet=CharSet.Unicode)]
		public static extern void GetProfileName(IntPtr profile, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetProfileDescription", CharSet=CharSet.Unicode)]
		public static extern void GetProfileDescription(IntPtr profile, StringBuilder value, int maxChars);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetProfileFlags", CharSet=CharSet.Unicode)]
		public static extern ProfileFlags GetProfileFlags(IntPtr profile);

		/// <summary>
		/// The four default-option getters each return a bare IntPtr, which this class does not
		/// check or convert.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetProfileDefaultPresentationOption", CharSet=CharSet.Unicode)]
		public static extern IntPtr GetProfileDefaultPresentationOption(IntPtr profile);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetProfileDefaultRenditionOption", CharSet=CharSet.Unicode)]
		public static extern IntPtr GetProfileDefaultRenditionOption(IntPtr profile);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetProfileDefaultFilenameOption", CharSet=CharSet.Unicode)]
		public static extern IntPtr GetProfileDefaultFilenameOption(IntPtr profile);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetProfileDefaultDestinationOption", CharSet=CharSet.Unicode)]
		public static extern IntPtr GetProfileDefaultDestinationOption(IntPtr profile);

		/// <summary>
		/// The four profile list getters share the count-by-ref and caller-allocated IntPtr array
		/// pattern.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetProfilePresentationOptions", CharSet=CharSet.Unicode)]
		public static extern void GetProfilePresentationOptions(IntPtr profile, ref int numOptions, [Out] IntPtr[] options);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetProfileRenditionOptions", CharSet=CharSet.Unicode)]
		public static extern void GetProfileRenditionOptions(IntPtr profile, ref int numOptions, [Out] IntPtr[] options);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetProfileFilenameOptions", CharSet=CharSet.Unicode)]
		public static extern void GetProfileFilenameOptions(IntPtr profile, ref int numOptions, [Out] IntPtr[] options);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_GetProfileDestinationOptions", CharSet=CharSet.Unicode)]
		public static extern void GetProfileDestinationOptions(IntPtr profile, ref int numOptions, [Out] IntPtr[] options);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_ReleaseProfile", CharSet=CharSet.Unicode)]
		public static extern void ReleaseProfile(IntPtr profile);

		/// <summary>
		/// EnumFlags bits can be combined, e.g. Names | Descriptions passes 3 and Names | IDs
		/// passes 5. The returned IntPtr is passed through without being read here.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_EnumeratePresentationOptions", CharSet=CharSet.Unicode)]
		public static extern IntPtr EnumeratePresentationOptions(EnumFlags enumFlags);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_EnumerateRenditionOptions", CharSet=CharSet.Unicode)]
		public static extern IntPtr EnumerateRenditionOptions(EnumFlags enumFlags);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_EnumerateFilenameOptions", CharSet=CharSet.Unicode)]
		public static extern IntPtr EnumerateFilenameOptions(EnumFlags enumFlags);

		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_EnumerateDestinationOptions", CharSet=CharSet.Unicode)]
		public static extern IntPtr EnumerateDestinationOptions(EnumFlags enumFlags);

		/// <summary>
		/// The projectID int is passed to the native call unchanged.
		/// </summary>
		[DllImport("rendsvcapi.dll", EntryPoint="aaRendsvc_EnumerateProfiles", CharSet=CharSet.Unicode)]
		public static extern IntPtr EnumerateProfiles(EnumFlags enumFlags, int projectID);

		/// <summary>
		/// Runs once, before the first access to any static member, so the Util call happens before
		/// the first P/Invoke here loads rendsvcapi.dll. If it throws, the type initializer fails
		/// and every later use of aaRendsvc throws TypeInitializationException.
		/// </summary>
		static aaRendsvc()
		{
			Util.AppendProjectWiseDllPathToEnvironmentPath();
		}

		/// <summary>
		/// A zero pointer from the native call maps to Guid.Empty. Otherwise PtrToStructure copies
		/// the 16 bytes it points to into a new managed Guid, so the returned value no longer
		/// refers to native memory.
		/// </summary>
		public static System.Guid GetAtomID(System.IntPtr atom)
		{
			IntPtr pintptr = extern_GetAtomID(atom);

			// A zero pointer is handled here and is never read.
			if (System.IntPtr.Zero == pintptr)
			{
				return System.Guid.Empty;
			}
			return (System.Guid)System.Runtime.InteropServices.Marshal.PtrToStructure(
				pintptr,
				typeof(System.Guid));
		}

		/// <summary>
		/// Same pointer-to-Guid conversion as GetAtomID, for a presentation option.
		/// </summary>
		public static System.Guid GetPresentationOptionID(System.IntPtr presentationOption)
		{
			IntPtr pintptr = extern_GetPresentationOptionID(presentationOption);

			if (System.IntPtr.Zero == pintptr)
			{
				return System.Guid.Empty;
			}
			return (System.Guid)System.Runtime.InteropServices.Marshal.PtrToStructure(
				pintptr,
				typeof(System.Guid));
		}

		/// <summary>
		/// Same pointer-to-Guid conversion as GetAtomID, for a rendition option.
		/// </summary>
		public static System.Guid GetRenditionOptionID(System.IntPtr renditionOption)
		{
			IntPtr pintptr = extern_GetRenditionOptionID(renditionOption);

			if (System.IntPtr.Zero == pintptr)
			{
				return System.Guid.Empty;
			}
			return (System.Guid)System.Runtime.InteropServices.Marshal.PtrToStructure(
				pintptr,
				typeof(System.Guid));
		}

		/// <summary>
		/// Same pointer-to-Guid conversion as GetAtomID, for a filename option.
		/// </summary>
		public static System.Guid GetFilenameOptionID(System.IntPtr filenameOption)
		{
			IntPtr pintptr = extern_GetFilenameOptionID(filenameOption);

			if (System.IntPtr.Zero == pintptr)
			{
				return System.Guid.Empty;
			}
			return (System.Guid)System.Runtime.InteropServices.Marshal.PtrToStructure(
				pintptr,
				typeof(System.Guid));
		}

		/// <summary>
		/// Same pointer-to-Guid conversion as GetAtomID, for a destination option.
		/// </summary>
		public static System.Guid GetDestinationOptionID(System.IntPtr destinationOption)
		{
			IntPtr pintptr = extern_GetDestinationOptionID(destinationOption);

			if (System.IntPtr.Zero == pintptr)
			{
				return System.Guid.Empty;
			}
			return (System.Guid)System.Runtime.InteropServices.Marshal.PtrToStructure(
				pintptr,
				typeof(System.Guid));
		}

		/// <summary>
		/// Sequential codes 0 to 3, not bit flags; GetRenditionFormatCompressionType's int result
		/// is read as one of these.
		/// </summary>
		public enum CompressionType
		{
			JPEG = 0,
			LZW = 1,
			CCITG4 = 2,
			PackBits = 3
		}

		/// <summary>
		/// Sequential codes 0 to 3 returned by GetDestinationOptionDestinationMode; only one
		/// applies at a time.
		/// </summary>
		public enum DestinationMode
		{
			InputFolder = 0,
			SpecifiedFolders = 1,
			RelativeFromInputfileFolder = 2,
			RelativeFromProjectFolder = 3
		}

		/// <summary>
		/// Powers of two on a uint base, so members combine with |, and GetDestinationOptionFlags
		/// can return several at once.
		/// </summary>
		[Flags()]
		public enum DestinationOptionFlags : uint
		{
			CreateFolder = 1,
			CreateVersion = 2,
			MirrorInputFolder = 4,
			AllowBrowse = 8,
			DeleteExisting = 16
		}

		/// <summary>
		/// Sequential values 1 to 3, so these do not combine as bits the way EnumFlags does, where
		/// IDs is 4 and not 3.
		/// </summary>
		public enum EnumProp
		{
			Name = 1,
			Description = 2,
			ID = 3
		}

		/// <summary>
		/// Powers of two, so any mix of Names, Descriptions and IDs fits in one value from 1 to 7.
		/// </summary>
		[Flags()]
		public enum EnumFlags : uint
		{
			Names = 1,
			Descriptions = 2,
			IDs = 4
		}

		/// <summary>
		/// The argument type of GetPresentationOptionIplotSettingsFilePattern, passed as its int
		/// code from 0 to 6.
		/// </summary>
		public enum InputType
		{
			Default = 0,
			DGN = 1,
			DWG = 2,
			RASTER = 3,
			WORD = 4,
			EXCEL = 5,
			PDF = 6
		}

		/// <summary>
		/// Single codes from 0 to 4 read from GetRenditionFormatPdfChangePermissionMode, not flags.
		/// </summary>
		public enum PdfChangePermissionMode
		{
			None = 0,
			Unrestricted = 1,
			InsertDeleteRotate = 2,
			FillinformSign = 3,
			NoExtract = 4
		}

		/// <summary>
		/// Single codes from 0 to 2 read from GetRenditionFormatPdfPrintPermissionMode.
		/// </summary>
		public enum PdfPrintPermissionMode
		{
			None = 0,
			AllowHighResolution = 1,
			AllowLowResolution = 2
		}

		/// <summary>
		/// Sequential codes returned by GetRenditionFormatType; compare for equality.
		/// </summary>
		public enum RenditionFormatType
		{
			PDF = 0,
			JPEG = 1,
			TIFF = 2,
			DPR = 3
		}

		/// <summary>
		/// Eight single-bit members from 1 to 128, all within one byte of the uint, so every
		/// combination of them lies between 0 and 255.
		/// </summary>
		[Flags()]
		public enum RenditionFormatFlags : uint
		{
			IncludeDesignCompare = 1,
			IncludeSearchableText = 2,
			IncludeExtendedBookmarks = 4,
			IncludeLinks = 8,
			IncludeOptionalContent = 16,
			PrintOptContentAsCreated = 32,
			JpegCompression = 64,
			MultiPage = 128
		}

		/// <summary>
		/// The only declared bit; test GetProfileFlags(profile) &amp; NotifyOnCompletion against
		/// zero.
		/// </summary>
		[Flags()]
		public enum ProfileFlags : uint
		{
			NotifyOnCompletion = 1
		}
	}
}

using System;
using System.Management.Automation;
using PwApiWrapper;
using System.Management.Automation.Runspaces;
using Bentley.ProjectWise.PowerShell.Commands;
using System.Text.RegularExpressions;

namespace Bentley.ProjectWise.PowerShell.Common
{
	/// <summary>
	/// Base class for all the PW Cmdlets.
	/// </summary>
	public abstract class PWCmdlet : Cmdlet
	{
		/// <summary>
		/// ThreadStatic makes this flag per thread, so each new thread runs the API initialization
		/// once on its own.
		/// </summary>
		[ThreadStatic]
		internal static bool aaApiInitialized;

		/// <summary>
		/// The flag is set only after both initializations succeed, so a failed attempt is retried
		/// by the next cmdlet on the same thread.
		/// </summary>
		protected override void BeginProcessing()
		{
			if (!aaApiInitialized)
			{
				try
				{
					dmscli.aaApi_Initialize(0);
					if (!aaodsapi.aaOApi_Initialize())
					{
						// This throws a terminating error; the catch below reports it again as a
						// terminating initialization error.
						ThrowPWError("Failed to Initialize ProjectWise ODS API");
					}
					aaApiInitialized = true;
					WriteDebug("PW API Initialized");
				}
				catch (Exception e)
				{
					this.ThrowPWError(e, "initializing ProjectWise API", ErrorCategory.NotSpecified, true);
				}
			}
		}

		/// <summary>
		/// Throws an ErrorRecord for a PW API or COM Object error.
		/// </summary>
		/// <param name="errorText">Custom string to display in the error message.</param>
		/// <param name="category">Error category.</param>
		/// <param name="terminate">Whether or not this error will terminate execution of the cmdlet.</param>
		protected void ThrowPWError(string errorText, ErrorCategory category, bool terminate)
		{
			// While the API holds a last error, its detail text replaces errorText as the record
			// message, and the caller's text goes out only as a warning.
			if (dmsgen.aaApi_GetLastErrorId() != 0)
			{
				this.WriteWarning(errorText);
				this.WriteWarning("PW Error ID#: " + dmsgen.aaApi_GetLastErrorId());
				this.WriteWarning("PW Error Message: " + dmsgen.aaApi_GetLastErrorMessage());
				errorText = dmsgen.aaApi_GetLastErrorDetail();
			}

			// A blank exception is used because no exception was caught; the message travels in
			// errorText.
			ErrorRecord errorRecord = new ErrorRecord(new Exception(), errorText, category, null);
			if (terminate)
				this.ThrowTerminatingError(errorRecord);
			else
				this.WriteError(errorRecord);
		}

		/// <summary>
		/// Throws an ErrorRecord for an exception.
		/// </summary>
		/// <param name="ex">Exception that occurred.</param>
		/// <param name="actionText">The action the cmdlet was trying to perform when the exception occurred.</param>
		/// <param name="category">Error category.</param>
		/// <param name="terminate">Whether or not this error will terminate execution of the cmdlet.</param>
		protected void ThrowPWError(Exception ex, string actionText, ErrorCategory category, bool terminate)
		{
			this.WriteWarning("Exception thrown while " + actionText + ": " + ex.Message);
			if (dmsgen.aaApi_GetLastErrorId() != 0)
			{
				this.WriteWarning("PW Error ID#: " + dmsgen.aaApi_GetLastErrorId());
				this.WriteWarning("PW Error Message: " + dmsgen.aaApi_GetLastErrorMessage());
				this.WriteWarning("PW Error Detail: " + dmsgen.aaApi_GetLastErrorDetail());
			}

			//Clear out the last error the API may have seen, as it maybe stale, and we're
			//already throwing an error. The next time someone wants the last error from the
			//API, we don't want it to return an erroneous result.
			dmsgen.aaApi_RemoveLastError();

			// The record message is ex.Message; actionText appears only in the warning written
			// above.
			ErrorRecord errorRecord = new ErrorRecord(ex, ex.Message, category, null);
			if (terminate)
				this.ThrowTerminatingError(errorRecord);
			else
				this.WriteError(errorRecord);
		}

		/// <summary>
		/// Throws an ErrorRecord for a PW API or COM Object error.
		/// </summary>
		/// <param name="errorText">Custom string to display in the error message.</param>
		protected void ThrowPWError(string errorText)
		{
			// The short overloads always terminate, with NotSpecified unless a category is given.
			this.ThrowPWError(errorText, ErrorCategory.NotSpecified, true);
		}
		
		/// <summary>
		/// Throws an ErrorRecord for a PW API or COM Object error.
		/// </summary>
		/// <param name="errorText">Custom string to display in the error message.</param>
		/// <param name="category">Error category.</param>
        protected void ThrowPWError(string errorText, ErrorCategory category)
		{
			this.ThrowPWError(errorText, category, true);
		}

		/// <summary>
		/// Throws an ErrorRecord for an exception.
		/// </summary>
		/// <param name="ex">Exception that occurred.</param>
		/// <param name="actionText">The action the cmdlet was trying to perform when the exception occurred.</param>
		protected void ThrowPWError(Exception ex, string actionText)
		{
			this.ThrowPWError(ex, actionText, ErrorCategory.NotSpecified, true);
		}

		/// <summary>
		/// Throws an ErrorRecord for an exception.
		/// </summary>
		/// <param name="ex">Exception that occurred.</param>
		/// <param name="actionText">The action the cmdlet was trying to perform when the exception occurred.</param>
		/// <param name="category">Error category.</param>
		protected void ThrowPWError(Exception ex, string actionText, ErrorCategory category)
		{
			this.ThrowPWError(ex, actionText, category, true);
		}

		/// <summary>
		/// A zero handle, whether returned or caused by an exception, means no session and ends the
		/// cmdlet with ConnectionError.
		/// </summary>
		protected void RequireSession()
		{
			IntPtr activeDsHandle = new IntPtr();
			try
			{
				dmscli.aaApi_GetCurrentSession(ref activeDsHandle);
			}
			catch (Exception ex)
			{
				this.WriteWarning("Caught Exception while requiring Session");
				activeDsHandle = new IntPtr();
			}
			if (new IntPtr() == activeDsHandle)
			{
				WriteWarning("A ProjectWise session is required");
				ErrorRecord er = new ErrorRecord(new Exception(), "ProjectWise session not found", ErrorCategory.ConnectionError, null);
				ThrowTerminatingError(er);
			}
		}

		/// <summary>
		/// An exception while checking is reported without terminating. hasAdmin then stays false,
		/// so the cmdlet still ends with PermissionDenied.
		/// </summary>
		protected void RequireAdmin()
		{
			bool hasAdmin = false;
			try
			{
				hasAdmin = dmscli.aaApi_HasAdminSetup();
			}
			catch (Exception e)
			{
				ThrowPWError(e, "checking Session for Admin privileges", ErrorCategory.PermissionDenied, false);
			}

			if (!hasAdmin)
			{
				WriteWarning("You do not have a administrator session, login with -Admin");
				ErrorRecord er = new ErrorRecord(new Exception(), "ProjectWise administrator session required", ErrorCategory.PermissionDenied, null);
				ThrowTerminatingError(er);
			}
		}

		/// <summary>
		/// Turns every / into \, e.g. "a/b\c" gives "a\b\c". Any \ already present triggers the
		/// warning.
		/// </summary>
		protected string DmsFilePathToPSFormat(string pathString)
		{
			if (pathString.Contains("\\"))
			{
				WriteWarning("The \\ character was found. All / characters are automatically replaced with \\ in this operation.");
			}
			
			return pathString.Replace("/", "\\");
		}

		/// <summary>
		/// Reverse of DmsFilePathToPSFormat, e.g. "a\b/c" gives "a/b/c". Any / already present
		/// triggers the warning.
		/// </summary>
		protected string PSFilePathToDmsFormat(string pathString)
		{
			if (pathString.Contains("/"))
			{
				WriteWarning("The / character was found. All \\ characters are automatically replaced with / in this operation.");
			}

			return pathString.Replace("\\", "/");
		}

		/// <summary>
		/// Converts a user provided wildcard string reference to a regular expression, escaping [] characters with the backslash.
		/// </summary>
		/// <param name="wildcardString">User provided wildcard string reference.</param>
		/// <returns>A regular expression matching the user provided wildcard string reference.</returns>
		protected static Regex WildcardStringToRegex(string wildcardString)
		{
			//Escape = treats user specified regex special chars as literal, ^$ at beginning and end of pattern indicate beginning and end of string
			return new Regex("^" + Regex.Escape(wildcardString)
				.Replace("\\*", ".*") //convert * back to regex format
				.Replace("\\?", ".") //convert ? back to regex replace single character format
				+ "$", RegexOptions.IgnoreCase);
		}

		protected void FilterDmsDataBufferByWildcardString(IntPtr dataBuffer, int propertyID, string wildcardString)
		{
			// The pattern matches the whole string, ignoring case. For example "ab*?.dwg" becomes
			// ^ab.*.\.dwg$.
			Regex regEx = WildcardStringToRegex(wildcardString);

			try
			{
				// Walking from the last row down means removing row i never shifts rows not yet
				// visited. A failed removal is reported without terminating, and the loop goes on.
				for (int i = dmscli.aaApi_DmsDataBufferGetCount(dataBuffer) - 1; i >= 0; i--)
				{
					//Remove rows that don't match the wildcard string
					if (!regEx.IsMatch(dmscli.aaApi_DmsDataBufferGetStringProperty(dataBuffer, propertyID, i)))
						if (!dmscli.aaApi_DmsDataBufferRemoveRow(dataBuffer, i, false))
							this.ThrowPWError("Error filtering dataBuffer by string: " + wildcardString, ErrorCategory.NotSpecified, false);
				}
			}
			catch (Exception ex)
			{
				this.ThrowPWError(ex, "filtering dataBuffer by string: " + wildcardString, ErrorCategory.NotSpecified, false);
			}
		}

		protected void FilterDmsDataBufferByNumericValue(IntPtr dataBuffer, int propertyID, int numericValue)
		{
			try
			{
			// Rows are visited last to first for the same reason as the string filter, so removals
			// do not skip rows.
			for (int i = dmscli.aaApi_DmsDataBufferGetCount(dataBuffer) - 1; i >= 0; i--)
			{
				//Remove rows that don't match the numeric value
				if (numericValue != dmscli.aaApi_DmsDataBufferGetNumericProperty(dataBuffer, propertyID, i))
					if (!dmscli.aaApi_DmsDataBufferRemoveRow(dataBuffer, i, false))
						this.ThrowPWError("Error filtering dataBuffer by numeric value: " + numericValue, ErrorCategory.NotSpecified, false);
			}
			}
			catch (Exception ex)
			{
				this.ThrowPWError(ex, "filtering dataBuffer by numeric value: " + numericValue, ErrorCategory.NotSpecified, false);
			}
		}
	}
}

/*
 * Checks the settings cmdlets end to end in an admin session. Datasource and user settings are
 * read and written, async-extraction schedules are decoded and stored, and extraction settings are
 * verified by reading the stored rows back with SQL. Helpers pull the single output value, the
 * last error id and a schedule day's run hours.
 */
using System;
using System.Linq;
using Bentley.ProjectWise.PowerShell.Common;
using PwApiWrapper;
using Xunit;

namespace DALVERIO.Tests
{
    public class SettingsTests : PWTestBase
    {
        /// <summary>
        /// The base constructor runs first, so each test logs in as admin on fresh seed data.
        /// </summary>
        public SettingsTests()
        {
            Run("$null = Open-PWConnection demo admin pwadmin -Admin");
        }

        /// <summary>
        /// Single throws unless the script writes exactly one object. BaseObject unwraps the
        /// PSObject, so the result compares as a plain int, string or bool.
        /// </summary>
        private object Value(string script) => Run(script).Single().BaseObject;

        /// <summary>
        /// Takes the last error record of the most recent Run.
        /// </summary>
        private string ErrorId => Last.Streams.Error.Last().FullyQualifiedErrorId;

        /// <summary>
        /// Lists the hours from 0 to 23 whose run flag is set. A day set with '1AM-3AM' gives 1 and
        /// 2.
        /// </summary>
        private static int[] RunHours(ExtractScheduleDay day) => Enumerable.Range(0, 24).Where(day.GetRunValueByHour).ToArray();

        /// <summary>
        /// Reads one component's stored numeric value for a setting id from dms_gset: column 1 of
        /// row 0 of the result buffer. The buffer is freed even when the read throws, and the
        /// component is passed as the GUID's string form.
        /// </summary>
        private static int Stored(string component, int settingId)
        {
            IntPtr buffer = dmscli.aaApi_SqlSelectDataBuffer("select o_numval from dms_gset where o_component = '" + component + "' and o_setting = " + settingId, null);
            try { return dmscli.aaApi_DmsDataBufferGetNumericProperty(buffer, 1, 0); }
            finally { dmscli.aaApi_DmsDataBufferFree(buffer); }
        }

        [Fact]
        public void GetPWDatasourceSettingReadsNumbersAndStringsInAnAdminSession()
        {
            Assert.Equal(1, Value("Get-PWDatasourceSetting AADMS_GEN_USE_RECYCLE_BIN"));
            Assert.Equal("Saved Searches", Value("Get-PWDatasourceSetting AADMS_GEN_SAVED_SEARCH_FOLDER -String"));

            // A bare prefix is not a setting name, and the error id says the SettingID is invalid.
            Run("Get-PWDatasourceSetting AADMS_GEN");
            Assert.StartsWith("Error getting Datasource Setting: Invalid SettingID", ErrorId);
            // A setting with no numeric value gives a warning instead of a value.
            Run("Get-PWDatasourceSetting AADMS_GEN_GDR");
            Assert.Contains("Setting 106 has no numeric value", Warnings);
            // A normal user login replaces the admin session in this runspace, so the next read is
            // refused.
            Run("$null = Open-PWConnection demo jdoe jdoe1; Get-PWDatasourceSetting AADMS_GEN_USE_RECYCLE_BIN");
            Assert.StartsWith("ProjectWise administrator session required", ErrorId);
        }

        [Fact]
        public void SetPWDatasourceSettingStoresNumbersAndStringsWithinTheLength()
        {
            Assert.True((bool)Value("Set-PWDatasourceSetting AADMS_GEN_USE_RECYCLE_BIN -NumericValue 0"));
            Assert.Equal(0, Value("Get-PWDatasourceSetting AADMS_GEN_USE_RECYCLE_BIN"));
            Assert.True((bool)Value("Set-PWDatasourceSetting AADMS_GEN_IMAGES_FOLDER -StringValue Pictures"));
            Assert.Equal("Pictures", Value("Get-PWDatasourceSetting AADMS_GEN_IMAGES_FOLDER -String"));

            // A 300-character string is refused with a length error and is not stored.
            Run("Set-PWDatasourceSetting AADMS_GEN_IMAGES_FOLDER -StringValue ('x' * 300)");
            Assert.StartsWith("Error setting Datasource Setting: StringValue exceeds maximum length", ErrorId);
        }

        [Fact]
        public void GetPWUserSettingReadsForCurrentGivenAndDefaultUser()
        {
            Assert.Equal(1, Value("Get-PWUserSetting AADMS_PAR_DIS_SHOW_VERSION"));
            // With -UserID, the value comes from that user's settings, which can differ from the
            // current user's value and from the default.
            Assert.Equal(0, Value("Get-PWUserSetting AADMS_PAR_DIS_SHOW_VERSION -UserID 2"));
            Assert.Equal(1, Value("Get-PWUserSetting AADMS_PAR_DIS_SHOW_VERSION -Default"));
            Assert.Equal("D:/jdoe/working", Value("Get-PWUserSetting AADMS_PAR_WRK_WORKING_DIRECTORY -UserID 2"));
            Assert.Equal("$VERSION$", Value("Get-PWUserSetting AADMS_PAR_CNF_VER_FORMAT"));

            Run("Get-PWUserSetting AADMS_PAR");
            Assert.StartsWith("Error getting User Setting: Invalid SettingID", ErrorId);
        }

        [Fact]
        public void SetPWUserSettingStoresNumbersAndStringsOfTheirKind()
        {
            Run("Set-PWUserSetting AADMS_PAR_DIS_SHOW_VERSION -NumericValue 0 -UserID 3; Set-PWUserSetting AADMS_PAR_WRK_WORKING_DIRECTORY -StringValue E:/w -UserID 3");
            Assert.Equal(0, Value("Get-PWUserSetting AADMS_PAR_DIS_SHOW_VERSION -UserID 3"));
            Assert.Equal("E:/w", Value("Get-PWUserSetting AADMS_PAR_WRK_WORKING_DIRECTORY -UserID 3"));
            // Writing user 3's value leaves the default unchanged.
            Assert.Equal(1, Value("Get-PWUserSetting AADMS_PAR_DIS_SHOW_VERSION -Default"));

            Run("Set-PWUserSetting AADMS_PAR_WRK_WORKING_DIRECTORY -NumericValue 3");
            // The setting's kind is checked: a numeric value for a string setting, or a string
            // value for a numeric one, gives an error.
            Assert.StartsWith("Error setting User Setting: Attempting to set String Setting with Numeric Value", ErrorId);
            Run("Set-PWUserSetting AADMS_PAR_DIS_SHOW_VERSION -StringValue x");
            Assert.StartsWith("Error setting User Setting: Attempting to set Numeric Setting with String Value", ErrorId);
        }

        [Fact]
        public void GetPWAsyncExtractionScheduleDecodesTheStoredSchedule()
        {
            ExtractSchedule schedule = (ExtractSchedule)Value("Get-PWAsyncExtractionSchedule -FilePropertyExtraction");

            // The seed schedule for file property extraction runs at hours 1 to 3 on Monday and
            // Friday and never on Sunday. Full-text indexing has no run hours in the seed.
            Assert.Equal(new[] { 1, 2, 3 }, RunHours(schedule.Monday));
            Assert.Equal(new[] { 1, 2, 3 }, RunHours(schedule.Friday));
            Assert.Empty(RunHours(schedule.Sunday));
            Assert.Empty(RunHours(((ExtractSchedule)Value("Get-PWAsyncExtractionSchedule -FullTextIndexing")).Monday));
        }

        [Fact]
        public void SetPWAsyncExtractionScheduleStoresRunTimesAndRefusesBadRanges()
        {
            // -RunTimes applies to every day, and -Monday adds hours to Monday only. '1AM-3AM'
            // gives 1 and 2 (the end hour is excluded), '10PM' gives 22 and '12PM' gives 12. So
            // Monday reads 1, 2, 12, 22 and every other day reads 1, 2, 22.
            Run("$null = Set-PWAsyncExtractionSchedule -FullTextIndexing -RunTimes '1AM-3AM','10PM' -Monday '12PM'");

            ExtractSchedule schedule = (ExtractSchedule)Value("Get-PWAsyncExtractionSchedule -FullTextIndexing");
            Assert.Equal(new[] { 1, 2, 12, 22 }, RunHours(schedule.Monday));
            foreach (DayOfWeek day in new[] { DayOfWeek.Sunday, DayOfWeek.Tuesday, DayOfWeek.Saturday })
                Assert.Equal(new[] { 1, 2, 22 }, RunHours(schedule.GetScheduleDay(day)));

            // A range that ends before it starts, an hour past 23 and an unknown suffix each give
            // their own error id.
            Run("Set-PWAsyncExtractionSchedule -FullTextIndexing -RunTimes '5PM-1PM'");
            Assert.StartsWith("Invalid range string: 5PM-1PM", ErrorId);
            Run("Set-PWAsyncExtractionSchedule -FullTextIndexing -RunTimes '25'");
            Assert.StartsWith("Invalid time value: 25", ErrorId);
            Run("Set-PWAsyncExtractionSchedule -FullTextIndexing -RunTimes '1XM'");
            Assert.StartsWith("Invalid range string: 1XM", ErrorId);
        }

        [Fact]
        public void SetPWAsyncExtractionSettingStoresTheComponentsSettingsAndUserContext()
        {
            string ftr = dmscli.AsynchExtractComponent.FTR.ToString();
            // One call stores several values under the component's id. Reading back finds 3 under
            // setting 400, -MaxDocuments 100 under 403, -RetryTime 30 under 401, and 1 under 801.
            Run("Set-PWAsyncExtractionSetting -FullTextIndexing -On -Live -UserName jdoe -Password jdoe1 -MaxDocuments 100 -RetryTime 30 -SkipSchedule");

            Assert.Equal(3, Stored(ftr, 400));
            Assert.Equal(100, Stored(ftr, 403));
            Assert.Equal(30, Stored(ftr, 401));
            Assert.Equal(1, Stored(ftr, 801));
            // The user context row records the given user's id, 2, rather than the name.
            IntPtr context = dmscli.aaApi_SqlSelectDataBuffer("select o_userno from dms_actx where o_component = '" + ftr + "'", null);
            Assert.Equal(2, dmscli.aaApi_DmsDataBufferGetNumericProperty(context, 1, 0));

            // -Off writes 0 under setting 400.
            Run("Set-PWAsyncExtractionSetting -FullTextIndexing -Off");
            Assert.Equal(0, Stored(ftr, 400));

            // A retry time of 5 and a maximum of 0 documents are each refused with an error id
            // naming that setting.
            Run("Set-PWAsyncExtractionSetting -FullTextIndexing -On -RetryTime 5");
            Assert.StartsWith("Error setting AsyncExtraction RetryTime setting", ErrorId);
            Run("Set-PWAsyncExtractionSetting -FullTextIndexing -On -MaxDocuments 0");
            Assert.StartsWith("Error setting AsyncExtraction MaxDocuments setting", ErrorId);
            // A bad password for the user context gives a warning naming the user as well as an
            // error record.
            Run("Set-PWAsyncExtractionSetting -FullTextIndexing -On -UserName jdoe -Password bad");
            Assert.Contains("Error setting AsyncExtraction User Context: Invalid password for user jdoe", Warnings);
            Assert.StartsWith("Wrong password", ErrorId);
        }
    }
}

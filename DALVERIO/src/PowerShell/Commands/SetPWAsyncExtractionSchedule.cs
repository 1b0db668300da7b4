/*
 * Builds and saves the hourly run schedule for one asynchronous file processor: file property
 * extraction, full-text indexing or thumbnail extraction. Range strings given for all days
 * (RunTimes) or for single weekdays are parsed into 24-hour values, checked against 0 to 23, and
 * set as run hours on a new ExtractSchedule. The schedule is then serialized and stored as a
 * datasource setting keyed by the component's GUID. Session and admin rights are required first,
 * and the finished schedule object is written to the pipeline.
 */
using System;
using System.Management.Automation;
using Bentley.ProjectWise.PowerShell.Common;
using PwApiWrapper;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Bentley.ProjectWise.PowerShell.Commands
{
    [Cmdlet(VerbsCommon.Set, "PWAsyncExtractionSchedule")]
    public class SetPWAsyncExtractionSchedule : PWCmdlet
    {
        private bool _FilePropertyExtraction;
        private bool _FullTextIndexing;
        private bool _ThumbnailExtraction;
        private string[] _RunTimes;
        /// <summary>
        /// Each weekday array holds range strings for that day only, while RunTimes applies to all
        /// seven days.
        /// </summary>
        private string[] _Sunday;
        private string[] _Monday;
        private string[] _Tuesday;
        private string[] _Wednesday;
        private string[] _Thursday;
        private string[] _Friday;
        private string[] _Saturday;

        /// <summary>
        /// Each of the three switches is mandatory in its own parameter set, so a call selects one
        /// component.
        /// </summary>
        [Parameter(
            Position = 0,
            Mandatory = true,
            ParameterSetName = "FilePropertyExtraction")]
        public SwitchParameter FilePropertyExtraction
        {
            get { return _FilePropertyExtraction; }
            set { _FilePropertyExtraction = value; }
        }

        [Parameter(
            Position = 0,
            Mandatory = true,
            ParameterSetName = "FullTextIndexing")]
        public SwitchParameter FullTextIndexing
        {
            get { return _FullTextIndexing; }
            set { _FullTextIndexing = value; }
        }

        [Parameter(
            Position = 0,
            Mandatory = true,
            ParameterSetName = "ThumbnailExtraction")]
        public SwitchParameter ThumbnailExtraction
        {
            get { return _ThumbnailExtraction; }
            set { _ThumbnailExtraction = value; }
        }

        /// <summary>
        /// Takes range strings such as "9AM-5PM", "22-0" or "14". Every accepted hour becomes a run
        /// hour on all seven weekdays.
        /// </summary>
        [Parameter(
            Position = 1,
            Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string[] RunTimes
        {
            get { return _RunTimes; }
            set { _RunTimes = value; }
        }

        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string[] Sunday
        {
            get { return _Sunday; }
            set { _Sunday = value; }
        }

        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string[] Monday
        {
            get { return _Monday; }
            set { _Monday = value; }
        }

        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string[] Tuesday
        {
            get { return _Tuesday; }
            set { _Tuesday = value; }
        }

        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string[] Wednesday
        {
            get { return _Wednesday; }
            set { _Wednesday = value; }
        }

        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string[] Thursday
        {
            get { return _Thursday; }
            set { _Thursday = value; }
        }

        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string[] Friday
        {
            get { return _Friday; }
            set { _Friday = value; }
        }

        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string[] Saturday
        {
            get { return _Saturday; }
            set { _Saturday = value; }
        }


        protected override void ProcessRecord()
        {
            RequireSession();

            RequireAdmin();

            try
            {
                // Starts as Guid.Empty so the check below catches a call in which no component
                // switch is set.
                Guid component = Guid.Empty;

                if (_FilePropertyExtraction)
                {
                    component = PwApiWrapper.dmscli.AsynchExtractComponent.FILEPROP;
                }
                else if (_FullTextIndexing)
                {
                    component = PwApiWrapper.dmscli.AsynchExtractComponent.FTR;
                }
                else if (_ThumbnailExtraction)
                {
                    component = PwApiWrapper.dmscli.AsynchExtractComponent.THUMBNAIL;
                }
                
                if (component == Guid.Empty)
                {
                    ThrowPWError("Invalid File Processor Component");
                }

                ExtractSchedule schedule = new ExtractSchedule();

                // The seven-day pass runs before the per-day arrays, and setRunValue only turns
                // hours on. A day therefore ends with the union of RunTimes and its own list; for
                // example, RunTimes "22-0" with Monday "9" gives Monday hours 9, 22 and 23.
                if (_RunTimes != null)
                {
                    //User selected RunTimes without specifying a weekday, set for all days
                    for (int day = 0; day < 7; day++)
                    {
                        // DayOfWeek numbers Sunday as 0 through Saturday as 6, so these casts
                        // cover every weekday once.
                        addRangesToDay(_RunTimes, (DayOfWeek)day, schedule);
                    }
                }

                if (_Sunday != null)
                {
                    addRangesToDay(_Sunday, DayOfWeek.Sunday, schedule);
                }

                if (_Monday != null)
                {
                    addRangesToDay(_Monday, DayOfWeek.Monday, schedule);
                }

                if (_Tuesday != null)
                {
                    addRangesToDay(_Tuesday, DayOfWeek.Tuesday, schedule);
                }

                if (_Wednesday != null)
                {
                    addRangesToDay(_Wednesday, DayOfWeek.Wednesday, schedule);
                }

                if (_Thursday != null)
                {
                    addRangesToDay(_Thursday, DayOfWeek.Thursday, schedule);
                }

                if (_Friday != null)
                {
                    addRangesToDay(_Friday, DayOfWeek.Friday, schedule);
                }

                if (_Saturday != null)
                {
                    addRangesToDay(_Saturday, DayOfWeek.Saturday, schedule);
                }

                // Serializes the per-day hour flags into the string stored in the datasource.
                string scheduleString = schedule.getDmsScheduleString();

                // The component GUID selects which processor's setting is written. It is passed by
                // ref, as the wrapper's signature requires.
                if(!dmscli.aaApi_GenSettingSetStringValue(ref component, 402, scheduleString))
                {
                    ThrowPWError("Error saving AsyncExtraction Schedule in Datasource");
                }

                // Emits the schedule object so the caller can inspect the hours that were saved.
                WriteObject(schedule);
            }
            catch (Exception e)
            {
                ThrowPWError(e, "setting AsyncExtraction Schedule");
            }
        }

        /// <summary>
        /// Expands the range strings to hours, rejects any outside 0 to 23, and marks each
        /// remaining hour as a run hour on the given day. A repeated hour just sets the same flag
        /// again.
        /// </summary>
        private void addRangesToDay(string[] ranges, DayOfWeek day, ExtractSchedule schedule)
        {
            List<int> vals = parseRangeStrings(ranges);

            foreach (int val in vals)
            {
                // parseTimeString does not bound a bare number, so "25" arrives here as 25 and is
                // rejected, while "13PM" becomes 13 and passes.
                if (val < 0 || val >= 24)
                {
                   ThrowPWError("Invalid time value: " + val);
                }
                
                schedule.GetScheduleDay(day).setRunValue(val, true);
            }
        }

        /// <summary>
        /// Turns each range string into hours and returns them in input order, possibly with
        /// repeats.
        /// </summary>
        private List<int> parseRangeStrings(string[] ranges)
        {
            List<int> times = new List<int>();

            foreach (string range in ranges)
            {
                // Allows only digits, whitespace, hyphens and the letters A, P and M, in either
                // case.
                Regex r = new Regex(@"[^APM\d\s-]", RegexOptions.IgnoreCase);

                if (r.IsMatch(range))
                {
                    ThrowPWError("Invalid range string: " + range);
                }

                if (range.Contains("-"))
                {
                    //Parse a between-range
                    string[] hourstrings = range.Split('-');

                    // A string with more than one hyphen, such as "1-2-3", splits into three parts
                    // and is reported.
                    if (hourstrings.Length != 2)
                    {
                        ThrowPWError("Invalid range string: " + range);
                    }

                    int start = parseTimeString(hourstrings[0]);
                    int end = parseTimeString(hourstrings[1]);

                    // An end of 0, written as "0" or "12AM", means the end of the day, so
                    // "10PM-12AM" yields 22 and 23.
                    if (end == 0)
                    {
                        end = 24;
                    }

                    // Ranges exclude their end and may not wrap past midnight. "9AM-5PM" gives 9
                    // through 16, while "5-3" or "3-3" is reported.
                    if (start >= end)
                    {
                        ThrowPWError("Invalid range string: " + range);
                    }

                    for (int i = start; i < end; i++)
                    {
                        times.Add(i);
                    }
                }
                else
                {
                    //Parse a single hour
                    times.Add(parseTimeString(range));
                }
            }

            return times;
        }

        /// <summary>
        /// Accepts a number with an optional AM or PM suffix, in any case and with optional space
        /// before it, and converts it to a 24-hour value.
        /// </summary>
        private int parseTimeString(string str)
        {
            // Upper-casing here is what lets the Contains checks below find an am or pm typed in
            // lower case.
            str = str.ToUpper().Trim();
            
            Regex r = new Regex(@"^[\d]+\s*([AP]M)?$", RegexOptions.IgnoreCase);
            
            if (!r.IsMatch(str))
            {
                ThrowPWError("Invalid time string: " + str);
            }

            if (str.Contains("PM"))
            {
                str = str.Replace("PM", "").Trim();
                // Modulo 12 maps 12PM to 12 and 1PM to 13; for example, 3PM becomes 3 % 12 + 12 =
                // 15.
                return (Int32.Parse(str) % 12) + 12;
            }
            else if (str.Contains("AM"))
            {
                str = str.Replace("AM", "").Trim();
                // 12AM becomes 0, and 9AM stays 9.
                return Int32.Parse(str) % 12;
            }
            else
            {
                // Without a suffix, the number is taken as a 24-hour value exactly as written.
                return Int32.Parse(str);
            }
        }
    }
}

using System;

namespace Bentley.ProjectWise.PowerShell.Common
{
	/// <summary>
	/// Represents an extraction schedule for one of the async components on a DMS Datasource
	/// </summary>
	public class ExtractSchedule
	{
		/// <summary>
		/// One entry per day, indexed by the DayOfWeek value (0 = Sunday to 6 = Saturday). The
		/// constructor fills every slot, so the day properties never return null.
		/// </summary>
		private ExtractScheduleDay[] _DailySchedules;
		
		public ExtractScheduleDay Sunday
		{
			get { return _DailySchedules[0]; }
		}
		public ExtractScheduleDay Monday
		{
			get { return _DailySchedules[1]; }
		}
		public ExtractScheduleDay Tuesday
		{
			get { return _DailySchedules[2]; }
		}
		public ExtractScheduleDay Wednesday
		{
			get { return _DailySchedules[3]; }
		}
		public ExtractScheduleDay Thursday
		{
			get { return _DailySchedules[4]; }
		}
		public ExtractScheduleDay Friday
		{
			get { return _DailySchedules[5]; }
		}
		public ExtractScheduleDay Saturday
		{
			get { return _DailySchedules[6]; }
		}


		/// <summary>
		/// A new schedule starts with every hour of every day switched off.
		/// </summary>
		public ExtractSchedule()
		{
			_DailySchedules = new ExtractScheduleDay[7];
			for (int i = 0; i < 7; i++)
			{
				_DailySchedules[i] = new ExtractScheduleDay((DayOfWeek)i);
			}
		}

		/// <summary>
		/// The encoded form is 21 bytes = 7 days × 24 hours = 168 bits, one bit per hour. Invalid
		/// base64 throws from Convert.FromBase64String, and a wrong length throws below.
		/// </summary>
		internal void parseDmsScheduleString(string dsSchedule)
		{
			//Base 64 decode the string for processing
			byte[] schedule = Convert.FromBase64String(dsSchedule);

			//prelim size check, should be 21 bytes, 24 bits for each of the 7 days
			if (schedule.Length != 21)
				throw new Exception("Error converting AFP Schedule from Datasource");

			// bits[k] masks the k-th bit from the left, so bit 0 of the stream is the high bit of
			// byte 0.
			byte[] bits = new byte[]{128,64,32,16,8,4,2,1}; //Used for bitwise operations

			//parse the data
			for (int day = 0; day < 7; day++) //For each day
			{
				bool[] hourValues = new bool[24];
				for (int hour = 0; hour < 24; hour++) //For each hour of that day
				{
					// DayOfWeek counts from Sunday, while the stored week counts from Monday.
					// Sunday (0) maps to 6 and Monday (1) to 0. Example: Tuesday 10:00 gives i =
					// 1, bit 34, byte 4, mask bits[2] = 32.
					int i = (day + 6) % 7; //Adjust start of week so monday isn't at the end of the range

					//Go deeper into the byte array for each adjusted day
					int byteLocation = ((i * 24) + (hour)) / 8; 
					byte bitMask = bits[((i * 24) + (hour)) % 8];
					
					// The hour is on only when that exact bit is set in the byte.
					hourValues[hour] = (bitMask == (bitMask & schedule[byteLocation]));
				}
				// This replaces the day objects built by the constructor, and each day gets its
				// own array.
				_DailySchedules[day] = new ExtractScheduleDay((DayOfWeek)day, hourValues);
			}

		}

		/// <summary>
		/// Inverse of parseDmsScheduleString. It uses the same Monday-first, high-bit-first layout,
		/// so a parsed schedule encodes back to the same 21 bytes.
		/// </summary>
		internal string getDmsScheduleString()
		{
			//Byte array representing the 24 hour schedule for each day of the week = 21 bytes;
			byte[] schedule = new byte[21]; 
			for (int i = 0; i < schedule.Length; i++)
			{
				schedule[i] = 0;
			}

			byte[] bits = new byte[] {128,64,32,16,8,4,2,1}; //Used for bitwise operations

			//parse the schedule
			for (int day = 0; day < 7; day++) //For each day
			{
				for (int hour = 0; hour < 24; hour++) //For each hour of that day
				{
					int i = (day + 6) % 7; //Adjust start of week so monday isn't at the end of the range
					
					//Go deeper into the byte array for each adjusted day
					int byteLocation = ((i * 24) + (hour)) / 8;
					byte bitMask = bits[((i * 24) + (hour)) % 8];

					if (!GetRunValue((DayOfWeek)day, hour)) //Ensure switching non-running times to 0
						schedule[byteLocation] &= (byte)~bitMask;
					else //Or set the run times to 1
						schedule[byteLocation] |= bitMask;
				}
			}

			return Convert.ToBase64String(schedule);
		}

		/// <summary>
		/// Gets whether or not the asynch component is to run at the scheduled day and hour.
		/// </summary>
		/// <param name="day">Day Of Week</param>
		/// <param name="hour">Hour of day in a 24 hour format (0-23)</param>
		/// <returns>true/false, whether or not the component is to run at the specified hour</returns>
		public bool GetRunValue(DayOfWeek day, int hour)
		{
			// An hour outside 0-23 throws IndexOutOfRangeException.
			return _DailySchedules[(int)day].GetRunValueByHour(hour);
		}
		
		/// <summary>
		/// Gets whether or not the asynch component is to run at the scheduled date and hour.
		/// </summary>
		/// <param name="date">Scheduled date to return asynch scheduled value for.</param>
		/// <returns>true/false, whether or not the component is to run at the specified hour</returns>
		public bool GetRunValue(DateTime date)
		{
			// Only DayOfWeek and Hour are read. The date is not converted between local time and
			// UTC.
			return _DailySchedules[(int)date.DayOfWeek].GetRunValueByHour(date.Hour);
		}

		/// <summary>
		/// Gets a single ExtractScheduleDay object from the current ExtractSchedule.
		/// </summary>
		/// <param name="day">DayOfWeek</param>
		/// <returns>Single day of the extraction schedule</returns>
		public ExtractScheduleDay GetScheduleDay(DayOfWeek day)
		{
			// Returns the stored day object itself, so setRunValue on it changes this schedule.
			return _DailySchedules[(int)day];
		}
	}

	/// <summary>
	/// Represents a day of an extraction schedule for one of the async components on a DMS Datasource
	/// </summary>
	public class ExtractScheduleDay
	{
		private bool[] _RunHours;
		private DayOfWeek _DayOfWeek;

		public DayOfWeek DayOfWeek
		{
			get { return _DayOfWeek; }
			private set { _DayOfWeek = value; }
		}

		public ExtractScheduleDay(DayOfWeek day)
		{
			_DayOfWeek = day;
			_RunHours = new bool[24];
		}

		/// <summary>
		/// The array is stored, not copied, so later changes by the caller show through. Its length
		/// is not checked, and a shorter array makes higher hours throw.
		/// </summary>
		public ExtractScheduleDay(DayOfWeek day, bool[] runHours)
		{
			_DayOfWeek = day;
			_RunHours = runHours;
		}

		internal void setRunValue(int hour, bool value)
		{
			// hour must be 0-23 for a day built with the single-argument constructor.
			_RunHours[hour] = value;
		}

		/// <summary>
		/// Gets whether or not the asynch component is to run at the scheduled hour of this day.
		/// </summary>
		/// <param name="hour">Hour of day in a 24 hour format (0-23)</param>
		/// <returns>true/false, whether or not the component is to run at the specified hour</returns>
		public bool GetRunValueByHour(int hour)
		{
			return _RunHours[hour];
		}
	}
}

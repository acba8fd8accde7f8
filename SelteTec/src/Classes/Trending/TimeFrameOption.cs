/*
 * Describes a selectable trending time range by ID, title and length in minutes, and looks an ID
 * up in a list, where a null, empty or fast-logging ID gives a newly built three-minute "Fast"
 * option instead of a list entry.
 */
using System;
using System.Collections.Generic;

namespace SelteTec.Classes.Trending
{
	public class TimeFrameOption
	{
		public const string FAST_LOGGING_ID = "t_000";

		public string ID {get; private set;}
		public string Title {get; private set;}
		public int Minutes {get; private set;}

		public TimeFrameOption(string id, string title, int minutes)
		{
			ID = id;
			Title = title;
			Minutes = minutes;
		}

		public static TimeFrameOption GetOptionWithID(IList<TimeFrameOption> timeOptions, string timeID)
		{
			foreach (var option in timeOptions)
			{
				// The fast-logging check sits inside the loop, so an empty list returns null even
				// when timeID is null or the fast ID.
				if (string.IsNullOrEmpty(timeID) || timeID.Equals(FAST_LOGGING_ID)) { return OptionForFastLogging(); }
				if (timeID.Equals(option.ID)) { return option; }
			}
			return null;
		}

		public static TimeFrameOption OptionForFastLogging()
		{
			return new TimeFrameOption(FAST_LOGGING_ID, "Fast", 3);
		}
	}
}

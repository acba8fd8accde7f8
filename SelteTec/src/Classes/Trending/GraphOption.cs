/*
 * Holds one trending graph choice (ID, title, logging type and a float min/max range) with two
 * static lookups: a one-letter code is mapped to a logging type, and a graph is found by ID with a
 * linear search over a list.
 */
using System;
using System.Collections.Generic;

using SelteTec.Constants.Trending;

namespace SelteTec.Classes.Trending
{
	public class GraphOption
	{
		public string ID {get; private set;}
		public string Title {get; private set;}
		public GraphOptionType Type {get; private set;}

		public float Min {get; private set;}
		public float Max {get; private set;}

		public GraphOption(string id, string title, GraphOptionType type, float min, float max)
		{
			ID = id;
			Title = title;
			Type = type;
			Min = min;
			Max = max;

		}

		public static GraphOptionType GetTypeWithString(string s)
		{
			// The match ignores case, so "f" or "F" gives fast logging, "s" or "S" gives slow
			// logging, and any other string gives Unknown.
			if (s.ToLower().Equals("f")) { return GraphOptionType.FastLogging; }
			if (s.ToLower().Equals("s")) { return GraphOptionType.SlowLogging; }

			return GraphOptionType.Unknown;
		}

		public static GraphOption GetOptionWithID(IList<GraphOption> graphOptions, string graphID)
		{
			foreach (var option in graphOptions)
			{
				// Returns the first option whose ID matches exactly; returns null when none does.
				if (option.ID.Equals(graphID)) { return option; }
			}
			return null;
		}

	}
}

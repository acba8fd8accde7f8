/*
 * Contract for analytics: Init, optional user identification, and logging of view load, unload,
 * display and hide, plus events, errors and timed performance, with an Enabled switch.
 */
using System;
using System.Collections.Generic;


namespace SelteTec.Contracts
{
	public interface IAnalytics
	{
		bool Enabled { get; set; }

		void Init();
		/// <summary>
		/// userProperties defaults to null, as values does in LogPerformance, so callers may omit
		/// extra key-value data.
		/// </summary>
		void SetUser(string identifier, Dictionary<string, string> userProperties = null);
		void LogViewLoaded(string name);
		void LogViewUnloaded(string name);
		void LogViewDisplayed(string name);
		void LogViewHidden(string name);
		void LogEvent(string name, string category, string eventName, string eventData);
		void LogError(string name, string title, string message);
		void LogPerformance(string category, TimeSpan performanceCounter, Dictionary<string, string> values = null);
	}
}

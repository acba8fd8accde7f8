/*
 * Meets the IAnalytics contract with members that return without doing anything, so every logging
 * call has no effect. Enabled is a plain property that holds whatever is assigned. The
 * constructor's initializer action is neither stored nor invoked.
 */
using System;
using System.Collections.Generic;



using SelteTec.Contracts;
using SelteTec.Structs;
using SelteTec.Constants;

namespace SelteTec.Services
{
    public class XamarinInsightsAnalytics : IAnalytics
    {
        public bool Enabled { get; set; }

        public XamarinInsightsAnalytics(Action insightsInitializer)
        {
 
        }

        public void Init() 
        {
        }

		public void SetUser(string identifier, Dictionary<string, string> userProperties)
		{
		}

		public void LogViewLoaded(string name)
		{
		}

		public void LogViewUnloaded(string name)
		{
		}

		public void LogViewDisplayed(string name)
		{
		}

		public void LogViewHidden(string name)
		{
		}


		public void LogError(string name, string title, string message)
        {
        }

		public void LogEvent(string name, string category, string eventName, string eventData)
        {
        }

		/// <summary>
		/// values defaults to null, so callers may pass just a category and a duration.
		/// </summary>
		public void LogPerformance(string category, TimeSpan performanceCounter, Dictionary<string, string> values = null)
		{
		}

    }
}

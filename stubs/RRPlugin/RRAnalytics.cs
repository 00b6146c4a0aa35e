// Stand-in for the RR plug-in's analytics and busy indicator (RRAnalytics, RRActivityView):
// analytics is not implemented here and logs nothing; the indicator keeps whether it is shown.
using System.Collections.Generic;

namespace RRPlugin
{
	public class RRAnalytics
	{
		public bool IsImplemented()
		{
			return false;
		}

		public void LogEvent(string aEventName)
		{
		}

		public void LogEventWithParameters(string aEventName, Dictionary<string, string> aParameters)
		{
		}
	}

	public class RRActivityView
	{
		private bool m_enabled;
		private float m_timeout;

		public void SetActivityViewEnabled(bool aEnabled, float aTimeout)
		{
			m_enabled = aEnabled;
			m_timeout = aTimeout;
		}
	}
}

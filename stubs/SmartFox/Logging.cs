// Stand-in for the SmartFox client's log levels (Sfs2X.Logging).
namespace Sfs2X.Logging
{
	public enum LogLevel
	{
		DEBUG = 100,
		WARN = 300
	}
}

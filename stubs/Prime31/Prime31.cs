// Stand-in for Prime31's Android plug-in (EtceteraAndroid) and its error object (P31Error). The
// review prompt is a native dialog, so the stand-in shows nothing.
namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static void askForReviewNow(string title, string message, bool useNativeReview)
		{
		}
	}

	public class P31Error
	{
	}
}

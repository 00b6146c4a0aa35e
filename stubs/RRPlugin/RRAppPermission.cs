// Stand-in for the RR plug-in's Android permissions (RRAndroidAppPermission, RRAppPermission and
// the permission kinds): every permission is granted once the check has been started.
namespace RRPlugin
{
	public enum RRAppPermissionType
	{
		RR_APP_PERMISSION_TYPE_STORAGE,
		RR_APP_PERMISSION_TYPE_PHONESTATE
	}

	public static class RRAndroidAppPermission
	{
		internal static bool s_asked;

		public static void StartPermissionCheck()
		{
			s_asked = true;
		}
	}

	public class RRAppPermission
	{
		public bool IsPermitted(RRAppPermissionType aType)
		{
			return RRAndroidAppPermission.s_asked;
		}
	}
}

// Stand-in for UnityEngine's Camera: keeps its view settings and renders nothing; finds the
// enabled cameras of the live scene.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private bool m_aspectSet;
		private float m_aspect;

		public float fov = 60f;
		public float orthographicSize = 5f;

		// The screen's width over height unless set.
		public float aspect
		{
			get { return m_aspectSet ? m_aspect : (float)Screen.width / Screen.height; }
			set { m_aspect = value; m_aspectSet = true; }
		}

		// The enabled cameras on active objects.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>();
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera cam = (Camera)o;
					if (cam.enabled && cam.gameObject.activeInHierarchy)
						cameras.Add(cam);
				}
				return cameras.ToArray();
			}
		}

		// The first enabled camera tagged "MainCamera", or else the first named "Main Camera".
		public static Camera main
		{
			get
			{
				Camera[] cameras = allCameras;
				foreach (Camera cam in cameras)
				{
					if (cam.gameObject.tag == "MainCamera")
						return cam;
				}
				foreach (Camera cam in cameras)
				{
					if (cam.name == "Main Camera")
						return cam;
				}
				return null;
			}
		}
	}
}

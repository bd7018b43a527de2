// Stand-in for the Unity engine: Camera, a holder of its projection settings with the screen/world conversions
// worked out from its transform (orthographic or simple perspective); nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		private float m_OrthographicSize = 5f;
		private float m_FieldOfView = 60f;
		private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		public bool orthographic { get; set; }

		public Rect pixelRect
		{
			get { return new Rect(m_Rect.x * ScreenWidth, m_Rect.y * ScreenHeight, m_Rect.width * ScreenWidth, m_Rect.height * ScreenHeight); }
			set { m_Rect = new Rect(value.x / ScreenWidth, value.y / ScreenHeight, value.width / ScreenWidth, value.height / ScreenHeight); }
		}
		public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

		private int ScreenWidth { get { return Screen.width; } }
		private int ScreenHeight { get { return Screen.height; } }

		// The enabled camera tagged "MainCamera", as in Unity.
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		// Half the view's height at distance z in front of the camera.
		private float HalfHeightAt(float z)
		{
			if (orthographic) return m_OrthographicSize;
			return (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad / 2f) * z;
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = HalfHeightAt(position.z);
			float halfW = halfH * aspect;
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = HalfHeightAt(local.z);
			float halfW = halfH * aspect;
			if (halfH == 0f || halfW == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / halfW / 2f + 0.5f, local.y / halfH / 2f + 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width > 0f ? (position.x - r.x) / r.width : 0f, r.height > 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
	}
}

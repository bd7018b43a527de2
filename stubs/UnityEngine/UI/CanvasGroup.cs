// Stand-in for the Unity engine: CanvasGroup, a holder of alpha, interactable and ignoreParentGroups for a UI subtree.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		private float m_Alpha = 1f;

		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool interactable { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}
}

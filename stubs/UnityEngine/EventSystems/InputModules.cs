// Stand-in for the Unity engine: the input modules and raycaster base of the event system (no input is read here).
namespace UnityEngine.EventSystems
{
	public abstract class BaseInputModule : UIBehaviour
	{
		protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }
		public virtual void Process() { }
		public virtual bool IsModuleSupported() { return true; }
		public virtual bool ShouldActivateModule() { return enabled && gameObject.activeInHierarchy; }
		public virtual void DeactivateModule() { }
		public virtual void ActivateModule() { }
		public virtual void UpdateModule() { }
		public virtual bool IsPointerOverGameObject(int pointerId) { return false; }
	}

	public abstract class PointerInputModule : BaseInputModule
	{
		public const int kMouseLeftId = -1;
		public const int kMouseRightId = -2;
		public const int kMouseMiddleId = -3;
		public const int kFakeTouchesId = -4;
	}

	public class StandaloneInputModule : PointerInputModule
	{
		private string m_HorizontalAxis = "Horizontal";
		private string m_VerticalAxis = "Vertical";
		private string m_SubmitButton = "Submit";
		private string m_CancelButton = "Cancel";
		private float m_InputActionsPerSecond = 10f;
		private float m_RepeatDelay = 0.5f;
		private bool m_ForceModuleActive;

		public bool forceModuleActive { get { return m_ForceModuleActive; } set { m_ForceModuleActive = value; } }
		public float inputActionsPerSecond { get { return m_InputActionsPerSecond; } set { m_InputActionsPerSecond = value; } }
		public float repeatDelay { get { return m_RepeatDelay; } set { m_RepeatDelay = value; } }
		public string horizontalAxis { get { return m_HorizontalAxis; } set { m_HorizontalAxis = value; } }
		public string verticalAxis { get { return m_VerticalAxis; } set { m_VerticalAxis = value; } }
		public string submitButton { get { return m_SubmitButton; } set { m_SubmitButton = value; } }
		public string cancelButton { get { return m_CancelButton; } set { m_CancelButton = value; } }
	}

	public class TouchInputModule : PointerInputModule
	{
		private bool m_ForceModuleActive;
		public bool forceModuleActive { get { return m_ForceModuleActive; } set { m_ForceModuleActive = value; } }
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		public abstract Camera eventCamera { get; }
		public virtual int sortOrderPriority { get { return int.MinValue; } }
		public virtual int renderOrderPriority { get { return int.MinValue; } }
	}
}

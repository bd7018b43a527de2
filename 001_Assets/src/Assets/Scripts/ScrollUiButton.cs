using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// スクロールビューの中に置くボタン
/// ドラッグは親のスクロールビューに渡してスクロールさせ、ドラッグした時と長押しした時は onClick を呼ばない
/// </summary>
public class ScrollUiButton : Button, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
{
	// 長押しと判定するまでの秒数
	private const float LONG_PRESS_TIME = 0.5f;

	[SerializeField]
	private UnityEvent m_OnLongPress = new UnityEvent();

	// 押している間
	private bool isPressing;
	// 押した時刻
	private float pressTime;
	// ドラッグ・長押しをしたので今回のクリックは無効
	private bool isClickCanceled;

	/// <summary>
	/// 長押しした時に呼ばれる
	/// </summary>
	public UnityEvent onLongPress
	{
		get { return m_OnLongPress; }
		set { m_OnLongPress = value; }
	}

	/// <summary>
	/// 押せる時の色
	/// </summary>
	public Color normalColor
	{
		get { return colors.normalColor; }
		set
		{
			ColorBlock block = colors;
			block.normalColor = value;
			colors = block;
		}
	}

	/// <summary>
	/// 押せない時の色
	/// </summary>
	public Color disableColor
	{
		get { return colors.disabledColor; }
		set
		{
			ColorBlock block = colors;
			block.disabledColor = value;
			colors = block;
		}
	}

	void Update()
	{
		if (!isPressing)
		{
			return;
		}

		if (LONG_PRESS_TIME <= Time.unscaledTime - pressTime)
		{
			isPressing = false;
			isClickCanceled = true;
			if (IsActive() && IsInteractable())
			{
				m_OnLongPress.Invoke();
			}
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		isPressing = false;
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		if (eventData.button != PointerEventData.InputButton.Left)
		{
			return;
		}

		isPressing = true;
		isClickCanceled = false;
		pressTime = Time.unscaledTime;
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		isPressing = false;
	}

	public override void OnPointerClick(PointerEventData eventData)
	{
		if (isClickCanceled)
		{
			isClickCanceled = false;
			return;
		}

		base.OnPointerClick(eventData);
	}

	//---------- ドラッグは親のスクロールビューへ ----------//

	public void OnInitializePotentialDrag(PointerEventData eventData)
	{
		PassToParent(eventData, ExecuteEvents.initializePotentialDrag);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		isPressing = false;
		isClickCanceled = true;
		PassToParent(eventData, ExecuteEvents.beginDragHandler);
	}

	public void OnDrag(PointerEventData eventData)
	{
		PassToParent(eventData, ExecuteEvents.dragHandler);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		PassToParent(eventData, ExecuteEvents.endDragHandler);
	}

	public void OnScroll(PointerEventData eventData)
	{
		PassToParent(eventData, ExecuteEvents.scrollHandler);
	}

	private void PassToParent<T>(PointerEventData eventData, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
	{
		Transform parent = transform.parent;
		if (parent != null)
		{
			ExecuteEvents.ExecuteHierarchy(parent.gameObject, eventData, function);
		}
	}
}

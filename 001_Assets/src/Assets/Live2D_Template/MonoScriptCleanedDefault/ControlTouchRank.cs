/*
 * Slides this transform between equally spaced child pages, either after a drag (MoveContent with
 * no argument) or from arrow buttons, and can also step it vertically. Each public call checks
 * bounds against currentIndex, sets a target one nodeWidth from the current centre and starts a
 * coroutine by name. The coroutine animates localPosition frame by frame, updates centerX or
 * centerY and the index, and clears isMoving. While isMoving is set, the public move calls ignore
 * input.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class ControlTouchRank : MonoBehaviour
{
	/// <summary>
	/// Per-frame step for snap-backs and vertical moves; the vertical moves also measure their
	/// travel in these steps.
	/// </summary>
	private const float initPositionSpeed = 10f;

	/// <summary>
	/// Per-frame step for horizontal page moves; with nodeWidth 100 the loop runs four steps (120)
	/// and the last position is snapped back onto the target.
	/// </summary>
	private const float speed = 30f;

	[SerializeField]
	private float swipeDistance;

	[SerializeField]
	private GameObject leftButton;

	[SerializeField]
	private GameObject rightButton;

	private Transform rt;

	[SerializeField]
	private float nodeWidth;

	private float centerX;

	private float centerY;

	private float destinationX;

	private float destinationY;

	/// <summary>
	/// Starts at the last active child, falls when MoveLeft finishes and rises when MoveRight
	/// finishes; both bounds checks refuse moves past either end, keeping it within
	/// 0..contentMax-1.
	/// </summary>
	private int currentIndex;

	private int contentMax;

	private bool isMoving;

	private ControlInfiniteNode infiniteNode;

	private void Start()
	{
		this.Init();
	}

	/// <summary>
	/// Records the resting position as the centre that later moves measure from; children that are
	/// hidden at this point are not counted as pages.
	/// </summary>
	private void Init()
	{
		this.rt = base.transform;
		this.centerX = this.rt.localPosition.x;
		this.centerY = this.rt.localPosition.y;
		this.infiniteNode = base.gameObject.GetComponent<ControlInfiniteNode>();
		this.contentMax = this.GetChildCountActiveOnly();
		this.currentIndex = this.contentMax - 1;
		this.isMoving = false;
	}

	private void Update()
	{
	}

	public void Check()
	{
	}

	public void MoveContent()
	{
		if (this.isMoving)
		{
			return;
		}
		// Position in the parent's space, compared by absolute value against the centre plus or
		// minus swipeDistance. Past the upper bound the content moves left, below the lower bound
		// it moves right, otherwise it eases back to centerX.
		float num = base.transform.parent.InverseTransformPoint(base.transform.position).x;
		if (this.centerX + this.swipeDistance < Mathf.Abs(num))
		{
			// Flick directions mirror the buttons: a leftward move lowers the index, so index 0 is
			// its end.
			if (!this.IsCanMoveForFlick(true))
			{
				return;
			}
			this.destinationX = this.centerX + this.nodeWidth;
			base.StartCoroutine("MoveLeft");
		}
		else if (this.centerX - this.swipeDistance > Mathf.Abs(num))
		{
			if (!this.IsCanMoveForFlick(false))
			{
				return;
			}
			this.destinationX = this.centerX - this.nodeWidth;
			base.StartCoroutine("MoveRight");
		}
		else if (this.centerX > this.rt.localPosition.x)
		{
			base.StartCoroutine("InitPositionToLeft");
		}
		else
		{
			base.StartCoroutine("InitPositionToRight");
		}
	}

	/// <summary>
	/// One-based for callers: index 2 reports 3.
	/// </summary>
	public int GetCurrentBannerIndex()
	{
		return this.currentIndex + 1;
	}

	/// <summary>
	/// Moves up only, with no index or bounds check.
	/// </summary>
	public void MoveContentVertical()
	{
		if (this.isMoving)
		{
			return;
		}
		float num = base.transform.parent.InverseTransformPoint(base.transform.position).y;
		if (this.centerY + this.swipeDistance < Mathf.Abs(num))
		{
			this.destinationY = this.centerY + this.nodeWidth;
			base.StartCoroutine("MoveUp");
		}
	}

	public void MoveContentVertical(bool isToUp)
	{
		if (this.isMoving)
		{
			return;
		}
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
		if (isToUp)
		{
			int direction = 0; // ControlInfiniteNode の DIR.UP
			this.infiniteNode.SetDirection(direction);
			this.destinationY = this.centerY + this.nodeWidth;
			base.StartCoroutine("MoveUp");
		}
		else
		{
			int direction2 = 1; // ControlInfiniteNode の DIR.DOWN
			this.infiniteNode.SetDirection(direction2);
			this.destinationY = this.centerY - this.nodeWidth;
			base.StartCoroutine("MoveDown");
		}
	}

	public void MoveContent(bool isToLeft)
	{
		if (this.isMoving)
		{
			return;
		}
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
		// The left button pans the content right, which raises the index, so it is refused at the
		// last index; the right button does the reverse.
		if (isToLeft && this.IsCanMove(isToLeft))
		{
			this.destinationX = this.centerX - this.nodeWidth;
			base.StartCoroutine("MoveRight");
		}
		else if (!isToLeft && this.IsCanMove(isToLeft))
		{
			this.destinationX = this.centerX + this.nodeWidth;
			base.StartCoroutine("MoveLeft");
		}
	}

	public void UpdateBanner()
	{
		// Resets the horizontal offset to a fixed 320 and makes that the new centre, then recounts
		// active children and returns to the last page.
		this.rt.localPosition = new Vector3(320f, this.rt.localPosition.y, this.rt.localPosition.z);
		this.centerX = this.rt.localPosition.x;
		this.contentMax = this.GetChildCountActiveOnly();
		this.currentIndex = this.contentMax - 1;
	}

	public void SetActiveArrowButton(bool left, bool right)
	{
		this.leftButton.SetActive(left);
		this.rightButton.SetActive(right);
	}

	/// <summary>
	/// Returns false at the end in that direction; otherwise sets the arrows for the page about to
	/// be shown, e.g. with contentMax 3, moving from index 1 to 2 hides the left arrow.
	/// </summary>
	private bool IsCanMove(bool isToLeft)
	{
		if (isToLeft)
		{
			if (this.contentMax - 1 == this.currentIndex)
			{
				return false;
			}
			if (this.contentMax - 1 == this.currentIndex + 1)
			{
				this.SetActiveArrowButton(false, true);
			}
			else
			{
				this.SetActiveArrowButton(true, true);
			}
		}
		else
		{
			if (this.currentIndex == 0)
			{
				return false;
			}
			if (this.currentIndex - 1 == 0)
			{
				this.SetActiveArrowButton(true, false);
			}
			else
			{
				this.SetActiveArrowButton(true, true);
			}
		}
		return true;
	}

	/// <summary>
	/// Same checks as IsCanMove with the directions swapped to match flick movement.
	/// </summary>
	private bool IsCanMoveForFlick(bool isToLeft)
	{
		if (isToLeft)
		{
			if (this.currentIndex == 0)
			{
				return false;
			}
			if (this.currentIndex - 1 == 0)
			{
				this.SetActiveArrowButton(true, false);
			}
			else
			{
				this.SetActiveArrowButton(true, true);
			}
		}
		else
		{
			if (this.contentMax - 1 == this.currentIndex)
			{
				return false;
			}
			if (this.contentMax - 1 == this.currentIndex + 1)
			{
				this.SetActiveArrowButton(false, true);
			}
			else
			{
				this.SetActiveArrowButton(true, true);
			}
		}
		return true;
	}

	private IEnumerator MoveUp()
	{
		this.isMoving = true;
		float travDistance = 0f;
		// Counts steps rather than approaching destinationY, so with nodeWidth 25 it moves three
		// steps (30) and keeps that final y as the new centre without snapping.
		while (travDistance < this.nodeWidth)
		{
			Transform transform = this.rt;
			float x = this.rt.localPosition.x;
			float num = this.rt.localPosition.y + ControlTouchRank.initPositionSpeed;
			Vector3 localPosition = this.rt.localPosition;
			transform.localPosition = new Vector3(x, num, localPosition.z);
			travDistance += ControlTouchRank.initPositionSpeed;
			yield return null;
		}
		this.centerY = (this.destinationY = this.rt.localPosition.y);
		this.isMoving = false;
		yield break;
	}

	private IEnumerator MoveDown()
	{
		this.isMoving = true;
		float travDistance = 0f;
		while (travDistance < this.nodeWidth)
		{
			Transform transform = this.rt;
			float x = this.rt.localPosition.x;
			float num = this.rt.localPosition.y - ControlTouchRank.initPositionSpeed;
			Vector3 localPosition = this.rt.localPosition;
			transform.localPosition = new Vector3(x, num, localPosition.z);
			travDistance += ControlTouchRank.initPositionSpeed;
			yield return null;
		}
		this.centerY = (this.destinationY = this.rt.localPosition.y);
		this.isMoving = false;
		yield break;
	}

	private IEnumerator MoveLeft()
	{
		// Set on the first step, which StartCoroutine runs before returning, so a second call in
		// the same frame already sees it.
		this.isMoving = true;
		while (this.destinationX > this.rt.localPosition.x)
		{
			this.rt.localPosition = new Vector3(this.rt.localPosition.x + ControlTouchRank.speed, this.rt.localPosition.y, this.rt.localPosition.z);
			yield return null;
		}
		// Snaps the overshoot from the last step onto the target before it becomes the new centre.
		this.rt.localPosition = new Vector3(this.destinationX, this.rt.localPosition.y, this.rt.localPosition.z);
		this.centerX = this.destinationX;
		this.isMoving = false;
		this.currentIndex--;
		yield break;
	}

	private IEnumerator MoveRight()
	{
		this.isMoving = true;
		while (this.destinationX < this.rt.localPosition.x)
		{
			this.rt.localPosition = new Vector3(this.rt.localPosition.x - ControlTouchRank.speed, this.rt.localPosition.y, this.rt.localPosition.z);
			yield return null;
		}
		this.rt.localPosition = new Vector3(this.destinationX, this.rt.localPosition.y, this.rt.localPosition.z);
		this.centerX = this.destinationX;
		this.isMoving = false;
		this.currentIndex++;
		yield break;
	}

	private IEnumerator InitPositionToRight()
	{
		this.isMoving = true;
		// Steps back toward centerX and snaps exactly onto it; the index is left unchanged.
		while (this.centerX < this.rt.localPosition.x)
		{
			this.rt.localPosition = new Vector3(this.rt.localPosition.x - ControlTouchRank.initPositionSpeed, this.rt.localPosition.y, this.rt.localPosition.z);
			yield return null;
		}
		this.rt.localPosition = new Vector3(this.centerX, this.rt.localPosition.y, this.rt.localPosition.z);
		this.isMoving = false;
		yield break;
	}

	private IEnumerator InitPositionToLeft()
	{
		this.isMoving = true;
		while (this.centerX > this.rt.localPosition.x)
		{
			this.rt.localPosition = new Vector3(this.rt.localPosition.x + ControlTouchRank.initPositionSpeed, this.rt.localPosition.y, this.rt.localPosition.z);
			yield return null;
		}
		this.rt.localPosition = new Vector3(this.centerX, this.rt.localPosition.y, this.rt.localPosition.z);
		this.isMoving = false;
		yield break;
	}

	private int GetChildCountActiveOnly()
	{
		int num = 0;
		// Enumerating a Transform yields its direct children; activeSelf ignores whether ancestors
		// are inactive.
		foreach (object obj in this.rt)
		{
			Transform transform = (Transform)obj;
			if (transform.gameObject.activeSelf)
			{
				num++;
			}
		}
		return num;
	}
}

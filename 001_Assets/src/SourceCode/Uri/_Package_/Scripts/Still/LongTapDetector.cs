/*
 * Raises onLongPress once when a pointer stays down on this object for INTERVAL seconds. The
 * timing uses Time.realtimeSinceStartup, so time scale does not affect it, and releasing earlier
 * cancels the event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class LongTapDetector : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
   private float m_nextTime;

    [SerializeField]
    public static readonly float INTERVAL = 0.2f;
   
    [SerializeField]
    public UnityEvent onLongPress = new UnityEvent();

    public bool pressed
    {
        get;
        private set;
    }
   
    void Update ()
    {
        float t = Time.realtimeSinceStartup;
        
        // Clearing pressed after firing stops repeat calls until the next pointer down.
        if (pressed && m_nextTime < Time.realtimeSinceStartup)
        {
            onLongPress.Invoke();
            
            // 一度呼んだら、短押しは禁止
            pressed = false;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = true;
        m_nextTime = Time.realtimeSinceStartup + INTERVAL;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // 効果は発動しない.
        pressed = false;
    }
}

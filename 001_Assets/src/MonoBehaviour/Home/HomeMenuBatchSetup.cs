/*
 * Shows badge counts on the home menu's children. Start fills all five badges from
 * HomeBadgeNotificateManager. Update polls only the information and friend counters, so the
 * mission, memory and present badges keep the values set in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeMenuBatchSetup : MonoBehaviour
{
    private int m_informationNum = 0;
    private int m_friendNum = 0;

    private void Start()
    {
        m_informationNum = HomeBadgeNotificateManager.instance.informationNum;
        m_friendNum = HomeBadgeNotificateManager.instance.friendNum;
        SetNotificateNum("Information", m_informationNum);
        SetNotificateNum("Friend", m_friendNum);
        SetNotificateNum("Mission", HomeBadgeNotificateManager.instance.GetMissionReward());
        SetNotificateNum("Memory", HomeBadgeNotificateManager.instance.GetNewStillCount());
        SetNotificateNum("Present", HomeBadgeNotificateManager.instance.GetPresentCnt());
    }

    private void Update()
    {
        // Redraws only when the cached value differs, so an unchanged counter costs no Find call.
        if (m_informationNum != HomeBadgeNotificateManager.instance.informationNum)
        {
            m_informationNum = HomeBadgeNotificateManager.instance.informationNum;

            SetNotificateNum("Information", m_informationNum);
        }

        if (m_friendNum != HomeBadgeNotificateManager.instance.friendNum)
        {
            m_friendNum = HomeBadgeNotificateManager.instance.friendNum;

            SetNotificateNum("Friend", m_friendNum);
        }
    }

    /// <summary>
    /// Expects a child path "&lt;name&gt;/Balloon" with a "Text" child. Zero or a negative count
    /// hides the balloon, while 3 shows it with "3".
    /// </summary>
    private void SetNotificateNum(string childName, int num)
    {
        Transform balloon = transform.Find(childName + "/Balloon");
        if (num <= 0)
        {
            balloon.gameObject.SetActive(false);
        }
        else
        {
            balloon.gameObject.SetActive(true);
            
            Text numText = balloon.FindChild("Text").GetComponent<Text>();
            numText.text = num.ToString();
        }
    }

}

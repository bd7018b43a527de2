/*
 * Opens the mission detail popup after filling it for the given id, or closes it through its
 * PopupController when isOn is false.
 */
using UnityEngine;

public class ShowMissionPopup : MonoBehaviour
{
    [SerializeField]
    private MissionPopup missionPopup;

    public void SetPopup(bool isOn, int missionId)
    {
        if (!isOn)
        {
            this.ClosePopup();
            return;
        }
        this.missionPopup.setMissionId(missionId);
        this.missionPopup.gameObject.SetActive(isOn);
    }

    public void ClosePopup()
    {
        this.missionPopup.GetComponent<PopupController>().ClosePopup();
    }
}

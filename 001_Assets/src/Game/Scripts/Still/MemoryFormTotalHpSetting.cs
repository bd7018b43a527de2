/*
 * Sums each character's gauge parts for the team total. Each call to addStatus passes cumulative
 * bounds to m_setting; blue 10, orange 5 and red 3 become 10, 15 and 18, with the summed max.
 */
using UnityEngine;

public class MemoryFormTotalHpSetting : MonoBehaviour
{
    [SerializeField]
    private StatusGuageParameterSetting m_setting;

    private int m_blueGuage;
    private int m_orangeGuage;
    private int m_redGuage;
    private int m_max;

    public void clearParameter()
    {
        // Shows an empty gauge with max 1 while the stored max goes back to 0.
        m_setting.SetParameter(0, 0, 0, 1, false);
		m_blueGuage = m_orangeGuage = m_redGuage = m_max = 0; 
        m_setting.SetText(string.Empty);
    }

    public void addStatus(CharacterGuageStatus.Guage guage)
    {
        m_blueGuage += guage.blue_CahraAndJob;
        m_orangeGuage += guage.orange_Equip;
        m_redGuage += guage.red_Still;

        m_max += guage.guageMax;

		m_setting.SetParameter( m_blueGuage, m_blueGuage + m_orangeGuage, m_blueGuage + m_orangeGuage + m_redGuage, m_max, true );
		int total = m_blueGuage + m_orangeGuage + m_redGuage;
		m_setting.SetText(total.ToString());
    }
}

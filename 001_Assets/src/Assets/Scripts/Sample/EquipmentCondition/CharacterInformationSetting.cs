using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 編成画面：フォーカスしているキャラの情報（名前・レベル・ジョブ・パラメータ）
/// </summary>
public class CharacterInformationSetting : MonoBehaviour
{
	[SerializeField]
	Text m_name;

	[SerializeField]
	Image m_jobIcon;

	[SerializeField]
	JobParameterSetting m_parameter;

	/// <summary>
	/// フォーカスしたキャラの情報を表示する
	/// </summary>
	/// <param name="charaInfoId">キャラのマスターID</param>
	/// <param name="charaDataId">キャラのデータID</param>
	public void OnChangeFocus(int charaInfoId, int charaDataId)
	{
		DBRecord.mstChara mstChara = WebApiUtility.getMstChara(charaInfoId);
		DBRecord.trnUserChara trnUserChara = WebApiUtility.getTrnUserChara_DataId(charaDataId);

		m_name.text = string.Format("{0} Lv.{1}", mstChara.name, trnUserChara.chara_level);

		m_jobIcon.sprite = Resources.Load<Sprite>(TrnUserDataUtility.generateJobTypeIconPath(trnUserChara.job_info_id));

		m_parameter.SetParameter(charaInfoId, trnUserChara.job_info_id);
	}
}

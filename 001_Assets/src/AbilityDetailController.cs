/*
 * Activates this popup for a given ability rank, filling the title with the star rank and base
 * ability name and the body with the rank's own text.
 */
using UnityEngine;
using UnityEngine.UI;
using DBRecord;

public class AbilityDetailController : MonoBehaviour
{

	[SerializeField]
	Text m_titleText;


	[SerializeField]
	Text m_descriptionText;


	public void showPopup (mstAbilityRank rank)
	{
		if (rank == null) {
			return;
		}
		this.gameObject.SetActive (true);
		mstAbility m_BaseMstAbility = WebApiUtility.getMstAbility (rank.mst_ability_id);

		m_titleText.text = string.Format ("☆{0}  {1}", rank.rank, m_BaseMstAbility.name);
		m_descriptionText.text = rank.text;
	}

}

/*
 * Error popup that activates its own GameObject and fills its text fields. The one-argument
 * overload changes only the detail and keeps the title already shown. OkButton closes it through
 * the PopupController on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataPortingPublishErrorPopup : MonoBehaviour
{
    public Text _titleText;
    public Text _detailText;

    /// <summary>
    /// エラーポップアップの表示内容詳細のみ（タイトルは固定値）
    /// </summary>
    public void SetErrorPopup(string detailStr)
    {
        gameObject.SetActive(true);
        _detailText.text = detailStr;
    }

    /// <summary>
    /// エラーポップアップの表示内容の詳細をタイトルとセットで
    /// </summary>
    public void SetErrorPopup(string titleStr, string detailStr)
    {
        gameObject.SetActive(true);
        _titleText.text = titleStr;
        _detailText.text = detailStr;
    }

    public void OkButton()
    {
        GetComponent<PopupController>().ClosePopup();
    }
}

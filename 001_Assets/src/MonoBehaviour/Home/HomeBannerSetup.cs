using UnityEngine;

/// <summary>
/// ホームのバナー(mst_banner)を並べる
/// </summary>
public class HomeBannerSetup : MonoBehaviour
{
    private const string BANNER_PREFAB_PATH = "Prefabs/Home/HomeBanner";

    // バナーを並べるところ
    [SerializeField]
    private Transform m_content;

    private void Start()
    {
        foreach (DBRecord.mstBanner mstBanner in WebApi.GI().masterDataTable.mst_banner)
        {
            GameObject banner = (GameObject)Instantiate(Resources.Load(BANNER_PREFAB_PATH));
            banner.transform.SetParent(m_content, false);
            banner.GetComponent<HomeBannerButton>().setBanner(mstBanner);
        }
    }
}

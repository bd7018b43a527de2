/*
 * Builds the present list from the user's present records held by WebApi, and sends take requests
 * to the server for a single present or for all of them. Start loads shared sprites and runs init,
 * which calls AddPresent to destroy and rebuild every list node. SetData fills each node and
 * records untaken presents in presentDatas, which BtnCallback reads to name what a take-all
 * returned. The single-present response always calls AddPresent, and the take-all response calls
 * it after showing its summary, so the nodes, counters and presentDatas are re-read from
 * trnUserTable. Results appear either in the InitPresentResult popup or in the separate popup that
 * holds takeAllPopupText.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ControlPresent : MonoBehaviour
{
    public enum PRESENT_TYPE
    {
        HERO_STONE = 0,
        COIN = 1,
        STILL = 2,
        EQUIPMENT = 3,
        ITEM = 4
    }

    /// <summary>
    /// Above this many presents the scrollbar is turned on: with 8 presents it shows, and with 7 it
    /// stays hidden. The count also includes presents that are not yet open.
    /// </summary>
    private const int MAX_PRESENT = 7;
    private const string KEY_TAKES = "takes";
    private const string KEY_ERROR_CODE = "ErrorCode";
    /// <summary>
    /// Both this code and ERROR_CODE_A_SUCCESS are treated as a successful take response.
    /// </summary>
    private const string ERROR_CODE_SUCCESS = "0";
    private const string ERROR_CODE_A_SUCCESS = "20000";

    [SerializeField]
    private GameObject contentNodePresentOn_pre;
    [SerializeField]
    private GameObject contentNodePresentOff_pre;
    [SerializeField]
    private GameObject parentOfContent;
    [SerializeField]
    private GameObject scrollbar;
    [SerializeField]
    private GameObject popup;
    [SerializeField]
    private InitPresentResult presentResultPopup;
    [SerializeField]
    private Text takeAllPopupText;


    /// <summary>
    /// Open date that means no start time. Such presents are always listed. The string is compared
    /// before any parse because DateTime cannot hold year 0000, so DateTime.Parse would throw on
    /// it. When sorting, it maps to DateTime.MinValue.
    /// </summary>
    private string DEFAULT_OPEN_DATETIME = "0000-00-00 00:00:00";
    /// <summary>
    /// Number of present records read in the last AddPresent, whether or not they were listed.
    /// </summary>
    private int presentCnt = 0;
    /// <summary>
    /// Untaken presents among the listed nodes. When this is zero, BtnCallback skips the server
    /// call.
    /// </summary>
    private int doesNotTakenPresentCnt = 0;
    private ResetContentPosition resetContent;
    /// <summary>
    /// Index 0 is the node background for untaken presents and index 1 is the one for taken
    /// presents.
    /// </summary>
    private List<Sprite> nodeBaseImages = new List<Sprite>();
    private List<Sprite> backgroundImages = new List<Sprite>();

    /// <summary>
    /// Maps a present id to "name × count" for each untaken listed present. SetData refills it on
    /// every rebuild.
    /// </summary>
    private Dictionary<int, string> presentDatas = new Dictionary<int, string>();

    // Use this for initialization
    void Start()
    {
        presentCnt = 0;
        doesNotTakenPresentCnt = 0;

        InitCommonImages();

        init();
    }

    /// <summary>
    /// Take-all handler. It sends TakePresent with no present id. On a success code it lists every
    /// present that the response marks as taken, shows them in the popup and rebuilds the list. Any
    /// other error code, or an empty takes set, leaves the list and the popups as they are.
    /// </summary>
    public void BtnCallback()
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        // When nothing is left to take, the handler shows a message in the result popup and makes
        // no request.
        if (doesNotTakenPresentCnt == 0)
        {
            presentResultPopup.SetMessage("プレゼントは全て受け取り済みです。", "確認");
            presentResultPopup.gameObject.SetActive(true);

            return;
        }


        WebApi.GI().TakePresent((LitJson.JsonData obj) => {

            string errorCode = obj[KEY_ERROR_CODE].ToString();

            if (ERROR_CODE_SUCCESS == errorCode || ERROR_CODE_A_SUCCESS == errorCode)
            {
                if (obj[KEY_TAKES] != null)
                {
                    LitJson.JsonData takenGachas = obj[KEY_TAKES];

                    int takenPresentCount = takenGachas.Count;
                    if (takenPresentCount == 0)
                    {
                        return;
                    }

                    // takes is read as a JSON object whose keys are present ids. Its values are
                    // read by position through countIndex, so the n-th key is paired with the n-th
                    // value.
                    System.Collections.IDictionary dictionary = takenGachas as System.Collections.IDictionary;

                    var coll = dictionary.Keys;

                    int countIndex = 0;
                    string result = string.Empty;

                    result += "下記のプレゼントを受け取りました。\n\n";

                    foreach (string key in coll)
                    {
                        // Only values that serialise to the JSON literal true count as taken.
                        // Other entries are skipped but still advance countIndex.
                        if ("true" == takenGachas[countIndex].ToJson())
                        {
                            // presentDatas holds only presents that were untaken and listed at the
                            // last rebuild. Any other id falls back to a scan of the full record
                            // table, named through getPresentName.
                            if (this.presentDatas.ContainsKey(int.Parse(key)))
                            {
                                result += this.presentDatas[int.Parse(key)] + "\n";
                            }
                            else
                            {
                                // ガチャ一括受け取りの場合取得できないので
                                var info = new List<DBRecord.trnUserPresent>(WebApi.GI().trnUserTable.trn_user_present);
                                foreach (DBRecord.trnUserPresent present in info)
                                {
                                    if (present.id == int.Parse(key))
                                    {
                                        result += getPresentName(present) + "\n";
                                    }
                                }
                            }
                        }

                        countIndex++;
                    }

                    result += "\nを受け取りました。";

                    this.takeAllPopupText.text = result;
                    this.popup.SetActive(true);

                    // Rebuilds so the node list, the counters and presentDatas follow the current
                    // record table.
                    AddPresent();
                }
            }
        }, null);
    }

    private void InitCommonImages()
    {
        string[] normalPresentName = { "new/Present/present_win1", "new/Present/present_win2" };
        int normalPresentCount = normalPresentName.Length;
        for (int i = 0; i < normalPresentCount; i++)
        {
            this.nodeBaseImages.Add(Resources.Load<Sprite>(normalPresentName[i]));
        }

        // Loaded into backgroundImages in list order. A path that Resources.Load cannot find adds
        // a null entry.
        List<string> path = new List<string>
        {
            "new/Equipment/icon_4n",
            "new/Equipment/icon_3r",
            "new/Equipment/icon_2sr",
            "new/Equipment/icon_1ur",
            "new/Still/wa_s0",
            "new/Still/wa_s1"
        };
        int pathLength = path.Count;

        for (int i = 0; i < pathLength; i++)
        {
            Sprite sprite = Resources.Load<Sprite>(path[i]);
            this.backgroundImages.Add(sprite);
        }
    }

    /// <summary>
    /// Gets ResetContentPosition from the content parent, builds the list, then turns the scrollbar
    /// on only when presentCnt exceeds MAX_PRESENT.
    /// </summary>
    void init()
    {
        this.resetContent = this.parentOfContent.GetComponent<ResetContentPosition>();

        AddPresent();

        bool isOn = false;
        if (MAX_PRESENT < this.presentCnt)
        {
            isOn = true;
        }

        setScrollbar(isOn);
    }

    void setScrollbar(bool isOn)
    {
        this.scrollbar.SetActive(isOn);
    }

    /// <summary>
    /// Rebuilds the whole list from WebApi's present records. It clears old nodes and state, sorts
    /// a copy of the records newest first, and adds a node for each open record. Untaken nodes get
    /// a click listener that takes that single present. Taken nodes are greyed and get no listener.
    /// </summary>
    void AddPresent()
    {
        // プレゼント一覧を初期化
        foreach (Transform child in this.parentOfContent.transform)
        {
            // Destroy takes effect at the end of the frame, so the old nodes still exist while the
            // new ones are added below.
            Destroy(child.gameObject);
        }

        if (0 < presentDatas.Count)
        {
            // Must be emptied before SetData runs, because Dictionary.Add throws on an id that is
            // already a key.
            presentDatas.Clear();
        }

        presentCnt = 0;
        doesNotTakenPresentCnt = 0;

        var info = new List<DBRecord.trnUserPresent>();
        // Null✖表示されるため回避
        if (WebApi.GI().trnUserTable.trn_user_present != null)
        {
            // Sorting a copy leaves the order of trnUserTable.trn_user_present unchanged.
            info = new List<DBRecord.trnUserPresent>(WebApi.GI().trnUserTable.trn_user_present);
            presentCnt = info.Count;

            //日時で並び替え
            Dictionary<int, DateTime> times = new Dictionary<int, DateTime>();
            // Parsed times are cached by id in times, so each open_datetime is parsed once during
            // the sort. The comparison puts later times first, and a default date becomes
            // DateTime.MinValue and sorts last. For example, a present opening on day 5 comes
            // before one opening on day 3, which comes before one with the default date.
            info.Sort((x, y) =>
            {
                if (!times.ContainsKey(x.id)) { times.Add(x.id, (this.DEFAULT_OPEN_DATETIME == x.open_datetime) ? DateTime.MinValue : DateTime.Parse(x.open_datetime)); }
                if (!times.ContainsKey(y.id)) { times.Add(y.id, (this.DEFAULT_OPEN_DATETIME == y.open_datetime) ? DateTime.MinValue : DateTime.Parse(y.open_datetime)); }

                //新しいものを上に
                var timeX = times[x.id];
                var timeY = times[y.id];

                if (timeX < timeY)
                {
                    return 1;
                }
                else if (timeX > timeY)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            });
        }

        if (this.presentCnt > 0)
        {
            for (int index = 0; index < this.presentCnt; index++)
            {
                string openDateTime = info[index].open_datetime;

                // Presents whose open time is still in the future by server time get no node,
                // though they stay counted in presentCnt.
                if (this.DEFAULT_OPEN_DATETIME == openDateTime || IsOpen(openDateTime))
                {
                    GameObject node = (GameObject)Instantiate(contentNodePresentOn_pre);
                    node.transform.SetParent(this.parentOfContent.transform);
                    // SetParent keeps the world transform by default, so the local scale is set to
                    // the parent's scale afterward.
                    node.transform.localScale = this.parentOfContent.transform.localScale;

                    var nodeScript = node.GetComponent<PresentNode>();
                    // Id and Count are set before SetData, which reads them when it records the
                    // present in presentDatas.
                    nodeScript.Id = info[index].id;
                    nodeScript.Count = info[index].data_num;

                    SetData(ref nodeScript, info[index], (info[index].accept_flg == 0) ? false : true);

                    nodeScript.date.text = info[index].open_datetime;

                    if (info[index].accept_flg == 0)
                    {
                        this.doesNotTakenPresentCnt++;

                        nodeScript.backgroundImage.sprite = this.nodeBaseImages[0];
                        //個別プレゼント受け取りボタン
                        nodeScript.button.onClick.AddListener(delegate ()
                        {
                            //sound
                            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

                            WebApi.GI().TakePresent((LitJson.JsonData obj) => {

                                string errorCode = obj[KEY_ERROR_CODE].ToString();

                                if (ERROR_CODE_SUCCESS == errorCode || ERROR_CODE_A_SUCCESS == errorCode)
                                {
                                    if (obj[KEY_TAKES] != null)
                                    {
                                        LitJson.JsonData takenGachas = obj[KEY_TAKES];
                                        // A single-present take reads only the first value of
                                        // takes.
                                        if ("true" == takenGachas[0].ToJson())
                                        {
                                            // node.Countで渡すと要素0のゆうしゃ石の数の取得になってしまい正しい表示にならない
                                            // テキストそのままに、改めてテキストを作り表示させる
                                            nodeScript.presentName.text = nodeScript.presentName.text.Replace("【", string.Empty);
                                            string itemName = nodeScript.presentName.text.Replace("】", string.Empty);
                                            itemName = string.Format("{0}{1}", itemName, "\n\nを受け取りました。");

                                            // An empty title leaves the popup's previous title
                                            // text in place.
                                            this.presentResultPopup.SetMessage(itemName, string.Empty);
                                            this.presentResultPopup.gameObject.SetActive(true);
                                        }
                                    }
                                }

                                // Runs on every response whatever its error code, so the list is
                                // rebuilt even when the take did not succeed.
                                AddPresent();
                            }, nodeScript.Id);
                        });
                    }
                    else
                    {
                        nodeScript.backgroundImage.sprite = this.nodeBaseImages[1];
                        nodeScript.buttonText.text = "受取済み";
                        // A grey tint on the button's target graphic marks the present as taken.
                        nodeScript.button.targetGraphic.color = new Color32(0x4D, 0x4D, 0x4D, 0xFF);

                    }
                }
            }
        }
    }

    public void PlayButtonSE()
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
    }

    private void AddDataToDictionary(int id, string name, int count)
    {
        // For name "X" and count 3, the stored value is "X × 3". Add throws if id is already a
        // key, which is why AddPresent clears the dictionary first.
        presentDatas.Add(id, string.Format("{0} × {1}", name, count));
    }

    private string GetPresentName(string name, int count)
    {
        // Node label form: name "X" and count 3 give "【X】× 3".
        return string.Format("【{0}】× {1}", name, count);
    }

    /// <summary>
    /// Fills a node's description, icon and label according to data_type, and registers untaken
    /// presents in presentDatas. Equipment, still and item icons are set through
    /// AssetBundleUtility, and the rest are loaded from Resources. A data_type not listed leaves
    /// the icon and label as the prefab has them.
    /// </summary>
    private void SetData(ref PresentNode node, DBRecord.trnUserPresent data, bool isAccepted)
    {
        node.description.text = data.text;

        switch (data.data_type)
        {
            case "free_gem":
            case "charge_gem":
                node.presentImage.texture = this.GetPresentTexture("new/Icon/Item/item_icon_01");
                node.presentName.text = this.GetPresentName("ゆうしゃ石", data.data_num);

                if (!isAccepted)
                {
                    // node.Count equals data.data_num here, because AddPresent sets Count from
                    // data_num before the call.
                    AddDataToDictionary(node.Id, "ゆうしゃ石", node.Count);
                }
                break;
            case "coin":
                node.presentImage.texture = this.GetPresentTexture("new/Icon/Item/item_icon_02");
                node.presentName.text = this.GetPresentName("コイン", data.data_num);

                if (!isAccepted)
                {
                    AddDataToDictionary(node.Id, "コイン", node.Count);
                }

                break;
            case "equip":
            case "equipment":
            case "equip_material":
            {
                DBRecord.mstEquip equipment = WebApiUtility.getMstEquip(data.data_id);
                AssetBundleUtility.setEquipmentIconImage(node.presentImage, equipment.image_id);
                node.presentName.text = this.GetPresentName(equipment.name, data.data_num);

                if (!isAccepted)
                {
                    AddDataToDictionary(node.Id, equipment.name, node.Count);
                }

                break;
            }
            case "still":
            {
                DBRecord.mstStill still = WebApiUtility.getMstStill(data.data_id);
                string iconPath = TrnUserDataUtility.generateStillIconPath(still);
                AssetBundleUtility.setStillIconImage(node.presentImage, iconPath);
                node.presentName.text = this.GetPresentName(still.name, data.data_num);

                if (!isAccepted)
                {
                    AddDataToDictionary(node.Id, still.name, node.Count);
                }
                break;
            }
            case "item":
            {
                DBRecord.mstItem item = WebApiUtility.getMstItem(data.data_id);
                AssetBundleUtility.setItemIconImage(node.presentImage, item.image_id);
                node.presentName.text = this.GetPresentName(item.name, data.data_num);

                if (!isAccepted)
                {
                    AddDataToDictionary(node.Id, item.name, node.Count);
                }
                break;
            }
            case "job":
            {
                DBRecord.mstJob job = WebApiUtility.getMstJob(data.data_id);
                node.presentImage.texture = this.GetPresentTexture(string.Format("new/Icon/Job/job_icon_{0}_b", job.id));
                node.description.text = data.text;
                node.presentName.text = this.GetPresentName(job.name, data.data_num);

                if (!isAccepted)
                {
                    AddDataToDictionary(node.Id, job.name, node.Count);
                }
                break;
            }
            case "fureaiPoint":
            case "FureaiPoint":
            case "fureaipoint":
            case "fureai_point":
                node.presentImage.texture = this.GetPresentTexture("new/Icon/Item/item_icon_00");
                node.presentName.text = this.GetPresentName("ふれあいP", data.data_num);

                if (!isAccepted)
                {
                    AddDataToDictionary(node.Id, "ふれあいP", node.Count);
                }
                break;
        }
    }

    /// <summary>
    /// Returns true when the parsed date is at or before the server-synced time, so a present opens
    /// exactly at its open time. DateTime.Parse throws on a string it cannot read, including the
    /// default open date.
    /// </summary>
    bool IsOpen(string date)
    {
        DateTime presentDate = DateTime.Parse(date);
        DateTime now = WebApi.GI().nowSyncTimeServer;

        if (presentDate <= now)
        {
            return true;
        }

        return false;
    }

    private Texture GetPresentTexture(string path)
    {
        return Resources.Load<Texture>(path);
    }

    /// <summary>
    /// Summary name for a present that is missing from presentDatas. It covers the same data_type
    /// cases as SetData but without brackets, and an unknown type gives an empty string.
    /// </summary>
    private string getPresentName(DBRecord.trnUserPresent data)
    {
        switch (data.data_type)
        {
            case "free_gem":
            case "charge_gem":
                return GetPresentNameResult("ゆうしゃ石", data.data_num);
            case "coin":
                return GetPresentNameResult("コイン", data.data_num);
            case "equip":
            case "equipment":
            case "equip_material":
                {
                    DBRecord.mstEquip equipment = WebApiUtility.getMstEquip(data.data_id);
                    return GetPresentNameResult(equipment.name, data.data_num);
                }
            case "still":
                {
                    DBRecord.mstStill still = WebApiUtility.getMstStill(data.data_id);
                    string iconPath = TrnUserDataUtility.generateStillIconPath(still);
                    return GetPresentNameResult(still.name, data.data_num);
                }
            case "item":
                {
                    DBRecord.mstItem item = WebApiUtility.getMstItem(data.data_id);
                    return GetPresentNameResult(item.name, data.data_num);
                }
            case "job":
                {
                    DBRecord.mstJob job = WebApiUtility.getMstJob(data.data_id);
                    return GetPresentNameResult(job.name, data.data_num);
                }
            case "fureaiPoint":
            case "FureaiPoint":
            case "fureaipoint":
            case "fureai_point":
                return GetPresentNameResult("ふれあいP", data.data_num);
            default:
                break;
        }

        return string.Empty;
    }

    /// <summary>
    /// Summary form without brackets: "X" and 3 give "X × 3".
    /// </summary>
    private string GetPresentNameResult(string name, int count)
    {
        return string.Format("{0} × {1}", name, count);
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DBRecord;

public class ControlHeroStone : MonoBehaviour
{
    private const string SCENE_HOME = "Home";

    private enum BUTTONS
    {
        INVENTORY, POLICY, LAW_1, LAW_2, PURCHASE, AGE_16, AGE_16_20, AGE_OVER_20, POPUP_CANCEL, POPUP_OK, POPUP_KICK, AGE_EXTRA_NO, UNKNOWN = 100
    }

    [SerializeField]
    private ControlPurchase purchase;
    [SerializeField]
    private GameObject contentForProduct_pre;
    [SerializeField]
    private GameObject parentOfContent;
    [SerializeField]
    private WebviewManager webviewManager;
    [SerializeField]
    private GameObject popupAgeExtra;
    [SerializeField]
    private Text popupAgeExtraText;
    [SerializeField]
    private GameObject popupKick;
    [SerializeField]
    private GameObject popupConfirm;
    [SerializeField]
    private InitPurchasePopup initPurchasePopup;
    [SerializeField]
    private GameObject popupDetail;
    [SerializeField]
    private Text freeGemText;
    [SerializeField]
    private Text chargeGemText;
    [SerializeField]
    private Text totalGemText;
    

    private ResetContentPosition resetContent;
    private PopupController popupConfirmController;

    public void ControlButton(int buttonNo) {
        BUTTONS button = (BUTTONS)buttonNo;
        if (BUTTONS.POPUP_CANCEL == button) {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(false);
        } else {
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
        }

			switch (button) {
			case BUTTONS.INVENTORY:
				SetGemInfo();
				popupDetail.SetActive(true);
				break;
			case BUTTONS.POLICY:
				webviewManager.ShowWebview(WebviewManager.WEBVIEW.POLICY, 0, null);
				break;
			case BUTTONS.LAW_1:
				webviewManager.ShowWebview(WebviewManager.WEBVIEW.LAW_1, 0, null);
				break;
			case BUTTONS.LAW_2:
				webviewManager.ShowWebview(WebviewManager.WEBVIEW.LAW_2, 0, null);
				break;
			case BUTTONS.PURCHASE:
				popupConfirm.SetActive(true);
				break;
			case BUTTONS.AGE_16:
				popupAgeExtraText.text = "5000円";
				popupAgeExtra.SetActive(true);
				break;
			case BUTTONS.AGE_16_20:
				popupAgeExtraText.text = "20000円";
				popupAgeExtra.SetActive(true);
				break;
			case BUTTONS.POPUP_CANCEL:
				break;
			case BUTTONS.POPUP_OK:
				purchase.StartPurchase(initPurchasePopup.ProductId, initPurchasePopup.mstProductId, () => {
					if (!popupConfirmController) {
						popupConfirmController = popupConfirm.GetComponent<PopupController> ();
					}
					popupConfirmController.ClosePopup ();
				}, ()=>{
					addProduct ();
				});
				break;
			case BUTTONS.POPUP_KICK:
				MonoSingleton<SceneManager>.instance.moveScene (SCENE_HOME);
				break;
			case BUTTONS.AGE_EXTRA_NO:
				popupKick.SetActive (true);
				break;
			default:
				break;
			}
		}

    void Start() {
        init();
    }

    private void init() {
        
        resetContent = parentOfContent.GetComponent<ResetContentPosition>();

        addProduct();
    }

    private void addProduct()
    {
		foreach (Transform child in parentOfContent.transform) {
			Destroy (child.gameObject);
		}
        int test = 0;

        switch (Config.GI().getServerType())
        {
            case AppInit.ServerType.DEV:
            case AppInit.ServerType.FEATURE:
            case AppInit.ServerType.MASTER:
                test = 1;
                break;
            default:
                break;
        }

        int board = 1;
#if UNITY_IPHONE
        board = 2;
#elif UNITY_ANDROID
        board = 1;
#endif

        DBRecord.mstProduct[] mstProduct = WebApi.GI().masterDataTable.mst_product;

        for (int i = 0; i < mstProduct.Length; i++)
        {
            int extraCount = GetProductExtraCount(mstProduct[i].id);

            if (0 > extraCount)
            {
                continue;
            }

            if (board == mstProduct[i].device_type && test == mstProduct[i].test_flg)
            {
                GameObject product_pre = (GameObject)Instantiate(contentForProduct_pre);
                ProductNode product = product_pre.GetComponent<ProductNode>();
                product_pre.transform.SetParent(parentOfContent.transform);
                product_pre.transform.localScale = Vector3.one;

                product.productName.text = string.Format("【{0}】", mstProduct[i].name);
                product.productPrice.text = string.Format("{0}円", mstProduct[i].price.ToString());
                product.productId = mstProduct[i].product_id;
                product.chargeNum = mstProduct[i].charge_gem;
                product.mstProductId = mstProduct[i].id;
                product.button.onClick.AddListener(() => SetPopup(product));
                product.nodeButton.onClick.AddListener(() => SetPopup(product));

                // お得商品ではない場合
                if (extraCount == 0)
                {
                    DBRecord.mstProductExtra mstExtra = WebApiUtility.getMstProductExtra(mstProduct[i].id);
                    if (mstExtra != null && mstExtra.limit_num == 0 && mstExtra.free_gem > 0) {
                        product.extraNum = mstExtra.free_gem;
                    }else {
                        product.extraNum = 0;
                    }
                    product.productNum.text = string.Format("× {0}", (product.chargeNum + product.extraNum));
                    product.limitCount.gameObject.SetActive(false);
                    if (string.Empty != mstProduct[i].description)
                    {
                        product.productDescription.text = string.Format("※{0}", mstProduct[i].description);
                    }
                    else
                    {
                        product.productDescription.text = string.Empty;
                    }
                }
                else
                {
                    DBRecord.mstProductExtra mstExtra = WebApiUtility.getMstProductExtra(mstProduct[i].id);
                    product.sale.SetActive(true);
                    product.limitCount.text = string.Format("※限定{0}個", extraCount);
                    DBRecord.mstProductExtra[] mstExtraAll = WebApi.GI().masterDataTable.mst_product_extra;
                    List<DBRecord.mstProductExtra> extraList = new List<mstProductExtra>();
                    for (int j = 0; j < mstExtraAll.Length; j++) {

                        if (mstProduct[i].id == mstExtraAll[j].mst_product_id) {
                            extraList.Add(mstExtraAll[j]);
                        }
                    }
                    product.productDescription.text = string.Format("※{0}個 + おまけ{1}個", product.chargeNum, extraList[extraList.Count - 1].free_gem);
                    product.extraNum = extraList[extraList.Count - 1].free_gem;
                    product.productNum.text = string.Format("× {0}", (mstProduct[i].charge_gem + product.extraNum));
                }

            }
        }

        resetContent.ResetPosition();

    }

    private void SetPopup(ProductNode node) {

        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        string title = string.Format("{0} {1}個を{2}で購入します。", node.productName.text, (node.chargeNum + node.extraNum), node.productPrice.text);
        int storyGem = WebApi.GI().trnUserTable.trn_user_player[0].free_gem + WebApi.GI().trnUserTable.trn_user_player[0].charge_gem;
        int resultGem = storyGem + node.chargeNum + node.extraNum;
        string content = string.Format("{0}個 → {1}個", storyGem, resultGem);

        initPurchasePopup.SetPopupContent(title, content, node.productId, node.mstProductId);

        popupConfirm.SetActive(true);
    }

    private int GetProductExtraCount(int mstProductId) {

        List<DBRecord.mstProductExtra> extraList = new List<DBRecord.mstProductExtra>(
            Array.FindAll(WebApi.GI().masterDataTable.mst_product_extra, delegate (mstProductExtra extra) { return mstProductId == extra.mst_product_id; })
            );

        if (extraList.Count >= 1 && IsOpen(extraList[extraList.Count - 1].start_datetime, extraList[extraList.Count - 1].end_datetime)) {
            int extraCount = extraList[extraList.Count - 1].limit_num;

            if (extraCount == 0) {
                return 0;
            }

            DBRecord.trnUserCharge[] userCharge = WebApi.GI().trnUserTable.trn_user_charge;
            if (null == userCharge) {
                return extraCount;
            } else {
                int charegeCount = CalcChargetCount(mstProductId, extraList[extraList.Count - 1].start_datetime, extraList[extraList.Count - 1].end_datetime);
                extraCount -= charegeCount;

                if (0 >= extraCount) {
                    extraCount = -1;
                }
                return extraCount;
            }
        }
        else {
            return 0;
        }
    }

    private int CalcChargetCount(int mstProductId, string start, string end) {
        DBRecord.trnUserCharge[] charge = WebApi.GI().trnUserTable.trn_user_charge;
        if (null == charge) {
            return 0;
        }

        DateTime startDate = DateTime.Parse(start);
        DateTime endDate = DateTime.Parse(end);

        int count = 0;
        for (int i = 0; i < charge.Length; i++) {
            if (mstProductId == charge[i].mst_product_id)  {
                DateTime chargeDate = DateTime.Parse(charge[i].charge_datetime);
                if (startDate <= chargeDate && endDate > chargeDate) {
                    count++;
                }
            }
        }
        return count;
    }

    private string GetDescription(DBRecord.mstProduct mstProduct, DBRecord.mstProductExtra mstProductExtra) {
        string addText = string.Empty;
        DBRecord.trnUserCharge[] charge = WebApi.GI().trnUserTable.trn_user_charge;

        return addText;
    }

    private bool IsOpen (string start, string end) {
        DateTime startTime;
        DateTime.TryParse(start, out startTime);
        DateTime endTime;
        DateTime.TryParse(end, out endTime);
        DateTime now = WebApi.GI().nowSyncTimeServer;
        if (startTime <= now && now <= endTime) {
            return true;
            }

        return false;
    }

    private void SetGemInfo () {
        trnUserPlayer userPlayer = WebApi.GI().trnUserTable.trn_user_player[0];
        freeGemText.text = string.Format("{0}個", userPlayer.free_gem);
        chargeGemText.text = string.Format("{0}個", userPlayer.charge_gem);
        totalGemText.text = string.Format("{0}個", userPlayer.free_gem + userPlayer.charge_gem);
    }

    private void OnPressedPurchaseButton(string id) {
        popupConfirm.SetActive(true);
    }
}

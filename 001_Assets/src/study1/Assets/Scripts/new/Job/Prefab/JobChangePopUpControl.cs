/*
 * Drives the popups of the job screen: job change confirmation, the locked-job notice, needed
 * items, level-up confirmation, level-up result and item info. The focused character and job ids
 * come from OnChangeFocus, which the scroll control calls on every focus change. Each button
 * handler reads those ids, so focus must be set before any popup opens. Level-up goes from needed
 * items to OK, which fills the confirmation and opens it 0.3 s later, then to confirmation OK.
 * That sends the request, plays the level-up animation, fills the result and reloads the info
 * panel. Job change goes from confirmation OK to the request, the animation and then leaving the
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class JobChangePopUpControl : MonoBehaviour
{
    [SerializeField]
    PopupController _Conttoller_NeedItem;

    [SerializeField]
    PopupController _Conttoller_Confirmation;

    [SerializeField]
    PopupController _Conttoller_Result;

    [SerializeField]
    PopupController _Conttoller_ItemInfo;

    [SerializeField]
    PopupController _Conttoller_JobChange;

    [SerializeField]
    Text _JobChangeText;

    [SerializeField]
    Text _jobNotLeanText;

    [SerializeField]
    JobDirectionController _jobDirection;

    [SerializeField]
    PopupController _Controller_jobNotLean;

    [SerializeField]
    JobChangeScrollControl _scrollControl;

    [SerializeField]
    JobInformationSetting _jobInformationgSetting;

    /// <summary>
    /// Ids of the job currently in focus; every popup below is filled from these two values.
    /// </summary>
    int m_charaInfoId;
    int m_jobInfoId;

    public void OnChangeFocus(int charaInfoId, int jobInfoId)
    {
        this.m_charaInfoId = charaInfoId;
        this.m_jobInfoId = jobInfoId;
    }

    //infoアイコン タッチ
    public void OnPressJobImage(GameObject obj)
    {
        // UI上で述べられた内容に変更
        _JobChangeText.text = WebApiUtility.getMstJob(m_jobInfoId).name + "に変更しますか？";
        _Conttoller_JobChange.gameObject.SetActive(true);
        return;
    }
    //infoアイコン タッチ
    public void OnPressNotLeanJobImage()
    {
        // サウンド再生
        MonoSingleton<AudioManager>.instance.PlayButtonSE();

        _Controller_jobNotLean.gameObject.SetActive(true);
        // UI上で述べられた内容に変更
        
        _jobNotLeanText.text = string.Format("{0}は現在解放されていません", WebApiUtility.getMstJob(m_jobInfoId).name);
        return;
    }

    //レベルアップボタン　タッチ
    public void OnpressLevelUpButton()
    {
        // サウンド再生
        MonoSingleton<AudioManager>.instance.PlayButtonSE();

        _Conttoller_NeedItem.gameObject.SetActive(true);
        // The needed-items controller is filled after its object is activated. Its OK button is
        // disabled there when any item is short.
        _Conttoller_NeedItem.GetComponent<JobLevelUpItemControl>().setLevelUpItem(this.m_charaInfoId,this.m_jobInfoId);


        return;
    }

    //必要素材　OKボタンタッチ
    public void OnPressLevelUpOK()
    {
        // サウンド再生
        MonoSingleton<AudioManager>.instance.PlayButtonSE();

        _Conttoller_NeedItem.ClosePopup();

        _Conttoller_Confirmation.GetComponent<JobChangeLevelupConfirm>().setLevelupConfirm(this.m_charaInfoId, this.m_jobInfoId);
        // Invoke calls the method by its name string after 0.3 s, so renaming
        // OnEnableConfirmationPopUp silently breaks this delay; the same holds for the other
        // Invoke calls here.
        Invoke("OnEnableConfirmationPopUp", 0.3f);
    }

    //アイテムアイコン 長押し
    public void OnLongPress(GameObject obj)
    {
    }

    //アイテム　OKボタンタッチ
    public void OnPressItemInfoOkButton()
    {
        // サウンド再生
        MonoSingleton<AudioManager>.instance.PlayButtonSE();

        _Conttoller_ItemInfo.ClosePopup();
        // Returns to the needed-items popup after the item info popup closes.
        Invoke("OnEnableNeedItemPopUp", 0.3f);
    }

    //レベルアップ結果　OKボタンタッチ
    public void OnPressResultOkButton()
    {
        // サウンド再生
        MonoSingleton<AudioManager>.instance.PlayButtonSE();

        _Conttoller_Result.ClosePopup();
    }

    //レベルアップ確認　OKボタンタッチ
    public void OnPressConfirmationOKButton()
    {
        // サウンド再生
        MonoSingleton<AudioManager>.instance.PlayButtonSE();

        DBRecord.trnUserChara trnUserChara = WebApiUtility.getTrnUserChara_InfoId(this.m_charaInfoId);
        DBRecord.trnUserJob trnUserJob = WebApiUtility.getTrnUserJob_InfoId(this.m_jobInfoId, trnUserChara.id);
        // The ability snapshot is taken before the level-up request so that JobLevelupResult can
        // compare it with the abilities read after the request. Reading it inside the callback
        // would give no difference.
        DBRecord.trnUserAbility[] oldAbility = WebApiUtility.getTrnUserJobAbilityArray(this.m_charaInfoId, this.m_jobInfoId);

        _Conttoller_Confirmation.ClosePopup();

        // The lambda is the first argument and runs from Chara_levelupJob. The target level is
        // computed from the job level read above, before the request.
        WebApi.GI().Chara_levelupJob(
            () =>
            {
                // SE再生
                MonoSingleton<AudioManager>.instance.PlayInterfaceSE(AudioManager.SE_TYPE_IF.JOB_LV_UP);

                // ジョブレベルアップ演出
                Texture larditexture = this._scrollControl.findJobTexture(trnUserJob.job_info_id);
                this._jobDirection.runJobLevelUpAnimation(larditexture, () =>
                {
                    // 結果をセットして表示
                    this._Conttoller_Result.GetComponent<JobLevelupResult>().setResult(this.m_charaInfoId, this.m_jobInfoId, ref oldAbility);
                    // The result popup opens 0.3 s after it is filled, from inside the animation's
                    // end callback.
                    Invoke("OnEnableResultPopUp", 0.3f);

                    // 情報のリロード
                    this._jobInformationgSetting.OnChangeFocus(this.m_charaInfoId, this.m_jobInfoId);
                });
            },
            this.m_charaInfoId,
            this.m_jobInfoId,
            trnUserJob.job_level+1);
    }

    //ジョブチェンジ　OKボタンタッチ
    public void OnPressJobChangeConfirmationOKButton()
    {
        // サウンド再生
        MonoSingleton<AudioManager>.instance.PlayButtonSE();

        DBRecord.trnUserChara trnUserChara = WebApiUtility.getTrnUserChara_InfoId(this.m_charaInfoId);
        // The current job is saved before the request so the animation can show the job being
        // left.
        int beforeJobInfoId = trnUserChara.job_info_id;

        _Conttoller_JobChange.ClosePopup();

        WebApi.GI().Chara_ChangeJob(
            () =>
            {
				Texture beforejobTexture = this._scrollControl.findJobTexture(beforeJobInfoId);
				Texture afterjobTexture = this._scrollControl.findJobTexture(this.m_jobInfoId);
                this._jobDirection.runJobChangeAnimation(beforejobTexture, afterjobTexture, () =>
                {	
					// Leaves the scene only after the change animation ends.
					MonoSingleton<SceneManager>.instance.sceneBack();
                });
				// BGM再生
				MonoSingleton<AudioManager>.instance.PlayJingle(AudioManager.JINGLE_TYPE.JOB_CHANGE);
            },
            this.m_charaInfoId,
            this.m_jobInfoId);
    }

    /// <summary>
    /// Targets of the Invoke calls above, reached only by name.
    /// </summary>
    void OnEnableConfirmationPopUp()
    {
        // サウンド再生
        MonoSingleton<AudioManager>.instance.PlayButtonSE();

        _Conttoller_Confirmation.gameObject.SetActive(true);
    }

    void OnEnableResultPopUp()
    {
        _Conttoller_Result.gameObject.SetActive(true);
    }
    
    void OnEnableNeedItemPopUp()
    {
        _Conttoller_NeedItem.gameObject.SetActive(true);
    }
    
    void OnEnableItemInfoPopUp()
    {
        _Conttoller_ItemInfo.gameObject.SetActive(true);
    }
}

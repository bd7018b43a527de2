/*
 * Draws one area-select entry from a master world row and the player's world row. Awake caches
 * child widgets and initAssetBundle supplies the sprite bundles. Initialize then chooses active or
 * locked art, lays out the name row, and decides whether the new icon or the talk button shows. It
 * also picks a reward icon and a display mode. loadIconSprite applies that mode and fetches
 * sprites through setAssetBundleResource. isChalleng checks whether any dungeon of a world has
 * been challenged.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DBRecord;
using System;

public class AreaNode : MonoBehaviour
{
	private const string HeroStoneIconPath = "new/HeroStonePurchase/";
	private const string HeroStoneIconName = "buy_icon2";

	private const string REWARD_DATA_TYPE_STILL =		"still";
	private const string REWARD_DATA_TYPE_EQUIP =		"equip";
	private const string REWARD_DATA_TYPE_ITEM =		"item";
	private const string REWARD_DATA_TYPE_CION =		"coin";
	private const string REWARD_DATA_TYPE_GEM =			"free_gem";
	private const string REWARD_DATA_TYPE_JOB =			"job";


	private Image _nodeBg;
	private GameObject _still;
	private GameObject _stillMask;
	private Text _areaName;
	private Text _scenarioName;
	private GameObject _newIcon;
	private GameObject _tarkButton;
	private Image _areaIcon;
	private Image _line;
	private GameObject _frame;
	private Image _jobIcon;
	
	/// <summary>
	/// Call initAssetBundle before Initialize. setAssetBundleResource calls Load on these bundles
	/// directly for still, equip, item and coin rewards.
	/// </summary>
	private AssetBundle _stillIconAssetBundle;
	private AssetBundle _itemiconAssetBundle;
	private AssetBundle _equipmentAssetBundle;
	
	public void initAssetBundle(AssetBundle still, AssetBundle item, AssetBundle equip){
		_stillIconAssetBundle = still;
		_itemiconAssetBundle = item;
		_equipmentAssetBundle = equip;
	}

	private GameObject _areaNameObj;
	private GameObject _areaIconObj;

	/// <summary>
	/// Caches children by fixed names, so a missing child fails here. The job icon starts hidden
	/// and is shown only by the job branch of setAssetBundleResource.
	/// </summary>
	private void Awake()
	{
		_nodeBg = transform.GetComponent<Image>();
		_areaName = transform.FindChild("AreaName").GetComponent<Text>();
		_scenarioName = transform.FindChild("ScenarioName").GetComponent<Text>();
		_areaIcon = transform.FindChild("AreaIcon").GetComponent<Image>();
		_line = transform.FindChild("Line").GetComponent<Image>();
		_frame = transform.FindChild("Frame").gameObject;
		_still = transform.FindChild("StillImage").gameObject;
		_stillMask = transform.FindChild("StillImage/Mask").gameObject;
		_newIcon = transform.FindChild("NewIcon").gameObject;
		_tarkButton = transform.FindChild("Button").gameObject;
		_jobIcon = transform.FindChild("StillImage/JobIcon").GetComponent<Image>();
		_jobIcon.gameObject.SetActive(false);


		_areaNameObj = 	 transform.FindChild("AreaName").gameObject;
		_areaIconObj = 	 transform.FindChild("AreaIcon").gameObject;


	}

	public void Initialize(mstWorld mstWorld, trnUserWorld userWorld)
	{
		
		// A null user world marks the area as locked; the rest of Initialize keys off this flag.
		bool nodeIsActive = userWorld != null;

		if (nodeIsActive)
		{
			//선택할 수 있는 지역
			_nodeBg.sprite = Resources.Load<Sprite>("new/AreaSelect/quest_base_win1");
			_line.sprite = Resources.Load<Sprite>("new/AreaSelect/quest_base_line1");
			_areaIcon.sprite = Resources.Load<Sprite>("new/AreaSelect/area_icon1");
			this._tarkButton.transform.FindChild("Image").GetComponent<Image>().sprite =
				Resources.Load<Sprite>("new/AreaSelect/talk_icon1");
			
			// Sets the ScrollUiButton image color and its normalColor to the same value so the two
			// agree.
			this._tarkButton.GetComponent<ScrollUiButton>().image.color = new Color(0.8f,0.31f,0.45f);
			this._tarkButton.GetComponent<ScrollUiButton>().normalColor = new Color(0.8f,0.31f,0.45f);
			_tarkButton.transform.FindChild("Text").GetComponent<Text>().color = new Color(1, 1, 1) ;

			_areaName.text = mstWorld.name;
			RectTransform nameRect = _areaNameObj.GetComponent<RectTransform>();

			//名前とアイコン部分の位置を調整するための計算 START
			float nameRectWidth = _areaName.text.Length * _areaName.fontSize;

			// Width is estimated as character count times font size. For example, 5 characters at
			// size 24 give 120. That centres the name at x 60, puts the area icon at x -70 (half
			// width plus the 10 gap, negated) and the new icon at x 85 (half width plus 25).
			nameRect.sizeDelta = new Vector2(nameRectWidth,nameRect.rect.height);

			nameRect.localPosition = (Vector2)new Vector2(nameRectWidth/2,nameRect.localPosition.y);

			int iconOffset = 10;//アイコンと文字の隙間

			RectTransform areaIconRect = _areaIconObj.GetComponent<RectTransform>();
			
			areaIconRect.localPosition = (Vector2)new Vector2(-(nameRectWidth/2 +iconOffset),areaIconRect.rect.height);
			
			
			int areaNameIconOffset = 25;//エリア名とNewアイコンとの隙間
			RectTransform newIconRect = _newIcon.GetComponent<RectTransform>();

			newIconRect.localPosition = (Vector2)new Vector2(nameRectWidth/2 + areaNameIconOffset,newIconRect.localPosition.y);

		
			//名前とアイコン部分の位置を調整するための計算 END

			_scenarioName.text = mstWorld.title;
		}
		else
		{
			//選択できない場合（？
			_nodeBg.sprite = Resources.Load<Sprite>("new/AreaSelect/quest_base_win2");
			_line.sprite = Resources.Load<Sprite>("new/AreaSelect/quest_base_line2");
			_areaIcon.sprite = Resources.Load<Sprite>("new/AreaSelect/area_icon2");
			this._tarkButton.transform.FindChild("Image").GetComponent<Image>().sprite =
				Resources.Load<Sprite>("new/AreaSelect/talk_icon3");
			// Locked areas show the mask here. Only active areas hide it later, in mode 2 of
			// loadIconSprite.
			_stillMask.SetActive(true);
		}
    
		// Stays 0 for locked areas, because isChalleng reads the master tables and is only called
		// when a user row exists.
		int dungeonReward = 0;

		if (userWorld != null)
		{
			dungeonReward = this.isChalleng(userWorld.world_info_id);
		}

		// For an active area, the new icon and the talk button exclude each other. The new icon
		// shows when no dungeon has been challenged. The talk button shows only when one has and
		// the world has text.
		bool useNewIcon = nodeIsActive && dungeonReward == 0;
		_newIcon.SetActive(useNewIcon);
            
		bool useTalkButton = nodeIsActive && !string.IsNullOrEmpty(mstWorld.world_text_info) && dungeonReward != 0;
		_tarkButton.SetActive(useTalkButton);

		// Display mode is 2 for locked or uncleared areas and 3 for cleared ones. The reward chain
		// below sets 1 when no reward kind is recognised.
		int still = 2;
		if (nodeIsActive == false || userWorld.clear_flg == 0)
		{
			still = 2;
		}
		else
		{
			still = 3;
		}
        
		string iconName = string.Empty;
		string iconPath = string.Empty;
		string frameSpritePath = string.Empty;
		// The unlock-job fallback can rewrite rewardType to job, which is why loadIconSprite gets
		// rewardType rather than reward_data_type.
		string rewardType = mstWorld.reward_data_type;
		if (mstWorld.reward_data_type == REWARD_DATA_TYPE_STILL)
		{
			mstStill mstStill = WebApiUtility.getMstStill(mstWorld.reward_data_id);
			// Still rewards take the picture id with an ic_ prefix, so 012 becomes ic_012, and
			// they get no frame.
			iconName = mstWorld.reward_picture_id;
			iconName = "ic_" + iconName;
			frameSpritePath = string.Empty;
		}
		else if (mstWorld.reward_data_type == REWARD_DATA_TYPE_EQUIP)
		{
			mstEquip mstEquip = WebApiUtility.getMstEquip(mstWorld.reward_data_id);
			// Falls back to the world's picture id when no equip master row is found; the item
			// branch does the same.
			iconName = mstEquip != null ? mstEquip.image_id : mstWorld.reward_picture_id;
			frameSpritePath = "new/AreaSelect/strongbox_base";
		}
		else if (mstWorld.reward_data_type == REWARD_DATA_TYPE_ITEM)
		{
			mstItem mstItem = WebApiUtility.getMstItem(mstWorld.reward_data_id);
			iconName = mstItem != null ? mstItem.image_id : mstWorld.reward_picture_id;
			frameSpritePath = "new/AreaSelect/strongbox_base";
		}
		else if( mstWorld.reward_data_type == REWARD_DATA_TYPE_CION)
		{
			// setAssetBundleResource replaces this name with item_icon_03 and loads it from the
			// item bundle.
			iconName = "icon_coin";
			frameSpritePath = "new/AreaSelect/strongbox_base";
		}
		else if( mstWorld.reward_data_type == REWARD_DATA_TYPE_GEM )
		{
			// setAssetBundleResource has an empty case for this type, so the still keeps whatever
			// sprite it already had. The empty frame path hides the frame.
			iconName = HeroStoneIconName;
			frameSpritePath = string.Empty;
		} 
		else if (mstWorld.reward_data_type == REWARD_DATA_TYPE_JOB)
		{
			iconPath = "new/Icon/Job/";
			int jobId = mstWorld.reward_data_id;
			// The 0 format prints the id as a whole number, so id 7 gives job_icon_7_b, loaded
			// from Resources under new/Icon/Job/.
			iconName = string.Format("job_icon_{0:0}_b", jobId);
			frameSpritePath = "new/AreaSelect/strongbox_base";
		}
		else if (mstWorld.unlock_job_info_id != 0)
		{
			rewardType = REWARD_DATA_TYPE_JOB;
			iconPath = "new/Icon/Job/";
			int jobId = mstWorld.unlock_job_info_id;
			iconName = string.Format("job_icon_{0:0}_b", jobId);
			frameSpritePath = "new/AreaSelect/strongbox_base";
		}
		else
		{
			// Mode 1 hides both the still and the frame, so such worlds show no reward at all.
			still = 1;
		}
      
		this.loadIconSprite(still, rewardType, iconPath, iconName, frameSpritePath, nodeIsActive);
	}

	/// <summary>
	/// リソースの読み込み
	/// </summary>
	/// <param name="still"></param>
	/// <param name="iconName"></param>
	/// <param name="frameSpritePath"></param>
	private void loadIconSprite(int still, string rewardType, string iconPath, string iconName, string frameSpritePath, bool nodeIsActive)
	{
		// Only modes 1, 2 and 3 are handled, and any other value changes nothing. Modes 2 and 3
		// differ only in the mask: mode 3 always shows it, while mode 2 hides it for active areas.
		switch (still)
		{
			case 1:
				_still.gameObject.SetActive(false);
				_frame.SetActive(false);
				break;
                
			//未クリア画像
			case 2:
				_still.gameObject.SetActive(true);
				if (nodeIsActive)
				{
					_stillMask.SetActive(false);
				}
                
				// Job icons go into the separate JobIcon image under the still. Other rewards
				// replace the still's own sprite.
				if(rewardType == REWARD_DATA_TYPE_JOB)
				{
					this.setAssetBundleResource(rewardType, iconName, _jobIcon, iconPath);
				}
				else
				{
					this.setAssetBundleResource(rewardType, iconName, _still.GetComponent<Image>(), iconPath);
				}
                
				if (frameSpritePath.Length > 0)
				{
					Sprite frameSprite = Resources.Load<Sprite>(frameSpritePath);
					_frame.GetComponent<Image>().sprite = frameSprite;
				}
				else
				{
					_frame.SetActive(false);
				}
				break;
            
			//クリア画像
			case 3:
				this._still.gameObject.SetActive(true);
				this._stillMask.SetActive(true);
				if(rewardType == REWARD_DATA_TYPE_JOB)
				{
					this.setAssetBundleResource(rewardType, iconName, _jobIcon, iconPath);
				}
				else
				{
					this.setAssetBundleResource(rewardType, iconName, _still.GetComponent<Image>(), iconPath);
				}
				if (frameSpritePath.Length > 0)
				{
					Sprite frameSprite = Resources.Load<Sprite>(frameSpritePath);
					this._frame.GetComponent<Image>().sprite = frameSprite;
				}
				else
				{
					this._frame.SetActive(false);
				}
				break;
		}
	}
    
    private void setAssetBundleResource(string rewardType, string iconName, Image iconImage, string iconPath)
    {
        // free_gem, and any type with no case, leave iconImage untouched.
        switch(rewardType)
        {
			case REWARD_DATA_TYPE_STILL:
                iconImage.sprite = _stillIconAssetBundle.Load(iconName, typeof(Sprite)) as Sprite;
                break;
			case REWARD_DATA_TYPE_EQUIP:
                iconImage.sprite = _equipmentAssetBundle.Load(iconName, typeof(Sprite)) as Sprite;
                break;
			case REWARD_DATA_TYPE_ITEM:
                iconImage.sprite = _itemiconAssetBundle.Load(iconName, typeof(Sprite)) as Sprite;
                break;
			case REWARD_DATA_TYPE_JOB:
                string targetPath = iconPath + iconName;
				// Activating the image here is what reveals the job icon that Awake hid.
				iconImage.gameObject.SetActive(true);
				iconImage.sprite = Resources.Load<Sprite>(targetPath);
                break;
			case REWARD_DATA_TYPE_CION:
                iconName = "item_icon_03";
                iconImage.sprite = _itemiconAssetBundle.Load(iconName, typeof(Sprite)) as Sprite;
                break;
			case REWARD_DATA_TYPE_GEM:
			
				break;
		}
    }

	/// <summary>
	/// Returns 1 if the player has a dungeon row with a nonzero challenge_flg for any master
	/// dungeon of this world, otherwise 0. For example, three dungeons where only the second was
	/// challenged give 1. It scans every match and needs masterDataTable loaded.
	/// </summary>
	public int isChalleng(int worldInfoId)
	{
		int result = 0;
		var dungeons = WebApi.GI().masterDataTable.mst_dungeon.Where(dungeon => dungeon.world_info_id.Equals(worldInfoId));


		foreach (var dungeon in dungeons)
		{		
			var challDungeon = WebApiUtility.getTrnUserDungeon(dungeon.id);

			if (challDungeon != null)
			{
				if (challDungeon.challenge_flg != 0)
				{
					result = 1;
				}
			}
		}

		return result;
	}
}

/*
 * Builds the quest result screen: it loads the result data, shows the leader character, the clear
 * time and the star rank, then animates a line graph of party HP over elapsed time. Outside the
 * tutorial the data comes from the game data manager; during the tutorial a fixed four-event
 * result is built from the user's first party. InitResultPoint places one point per event and
 * starts a chain of tweens. In the chain, each completed segment triggers the next, and after the
 * last one createMesh fills the area under the line. The point list and position array fill once
 * in InitResultPoint and are then shared by every animation callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DBParam;
using UnityEngine.UI;
using Live2D;

[System.Serializable]
public class ResultGraphControl : MonoBehaviour {
	/// <summary>
	/// Graph size in local units: the final event sits 494 units left of the origin, and a party at
	/// full HP sits 113.5 units up.
	/// </summary>
	private const float _moveWidth = 494.0f;
	private const float _moveHeight = 113.5f;
    [SerializeField] private LineRenderer _lineRenderer = null;
	[SerializeField] private GameObject _meshRenderer = null;
	[SerializeField] private GameObject _characterImage = null;
    [SerializeField] private Image _clearImage = null;
    [SerializeField] private Text _ResultTimeText = null;
    [SerializeField] private GameObject _ClearRankBaseGo = null;
    private QuestResultData _resultData = null;
    private List<GameObject> _pointList;
    private Vector2[] _positionList;

    // Use this for initialization
    void Start () {
        // Before the tutorial ends there is no real quest result, so a fixed clear at 40 seconds
        // with rank 2 is built from the first party and its characters.
        if(GameData.IsTutorialEnd())
        {
            _resultData = SingletonMono<GameDataManager>.Instance.QuestResultData;
        }
        else{
            DBRecord.trnUserParty party = WebApi.GI().trnUserTable.trn_user_party[0];
            DBRecord.trnUserChara[] characters = WebApi.GI().trnUserTable.trn_user_chara;
            var totalHp = GetPartyHpTotal(party, characters);
            
            List<QuestEventStatus> events = new List<QuestEventStatus>();

            events.Add(new QuestEventStatus(new System.TimeSpan(0, 0, 0), totalHp, ActionType.Start));
            events.Add(new QuestEventStatus(new System.TimeSpan(0, 0, 9), totalHp, ActionType.Explore));
            events.Add(new QuestEventStatus(new System.TimeSpan(0, 0, 18), totalHp, ActionType.Battle));
            events.Add(new QuestEventStatus(new System.TimeSpan(0, 0, 40), totalHp, ActionType.End));
            var data = new QuestResultData
            {
                endType = (int)QuestEndType.Clear,
                clearTime = 40,
                clearRank = 2,
                exp = 90,
                fureaiPoint = 50,
                coin = 45,
                Party = party,
                PartyTotalHp = totalHp,
                Characters = characters,
                FinishedActionCount = 3,
                EventStatuses = events,
                MeetUsers = null
            };

            _resultData = data;
        }
        
        SetReaderCharaImage();
        InitClearTime();
        InitClearRank();
		// The clear image is shown for every end type except game over.
		_clearImage.gameObject.SetActive(_resultData.endType != (int)QuestEndType.Game_over);

		//头像置顶
		_lineRenderer.transform.renderer.sortingOrder = 10;

        _lineRenderer.enabled = true;
		// The party's total HP is the top of the Y axis, so a point at full HP lands at
		// _moveHeight.
		var maxPower = _resultData.PartyTotalHp;
        InitResultPoint(_resultData.clearTime, maxPower, _resultData.EventStatuses);
    }

    private void InitClearRank()
    {
        Sprite sp_gray = Resources.Load<Sprite>("new/Result/result_star_icon1");
        Sprite sp_color = Resources.Load<Sprite>("new/Result/result_star_icon2");
        
        for (int i = 0; i < _ClearRankBaseGo.transform.childCount ; ++i)
        {
            Image image = _ClearRankBaseGo.transform.GetChild(i).gameObject.GetComponent<Image>();
            // Stars are coloured by child index, so with clearRank 2 children 0 and 1 get the
            // coloured sprite and the rest stay gray.
            if(i < _resultData.clearRank)
            {
                image.sprite = sp_color;
            }
            else
            {
                image.sprite = sp_gray;
            }
        }
    }

    private void InitClearTime()
    {
        // Seconds are added to DateTime zero and shown as hour-of-day, so 40 gives "00:00:40" and
        // a time of 24 hours or more wraps around.
        System.DateTime date = new System.DateTime(0).AddSeconds(_resultData.clearTime);

		_ResultTimeText.text = date.ToString("HH:mm:ss");
    }
    
    private int GetPartyHpTotal(DBRecord.trnUserParty party, DBRecord.trnUserChara[] characters)
    {
        int totalHp = 0;

        // A party slot with no matching character adds nothing to the total, so an empty party
        // gives 0.
        DBRecord.trnUserChara charaL = characters.FirstOrDefault(chara => chara.id == party.chara_data_id_0);

        if (charaL != null)
        {
            var currentStatusL = new CharacterGuageStatus(charaL.chara_info_id);
            totalHp += currentStatusL.hp.calcTotal();
        }

        DBRecord.trnUserChara charaM = characters.FirstOrDefault(chara => chara.id == party.chara_data_id_1);

        if (charaM != null)
        {
            var currentStatusM = new CharacterGuageStatus(charaM.chara_info_id);
            totalHp += currentStatusM.hp.calcTotal();
        }

        DBRecord.trnUserChara charaR = characters.FirstOrDefault(chara => chara.id == party.chara_data_id_2);

        if (charaR != null)
        {
            var currentStatusR = new CharacterGuageStatus(charaR.chara_info_id);
            totalHp += currentStatusR.hp.calcTotal();
        }

        return totalHp;
    }

    private void SetReaderCharaImage()
    {
		var charaDataId = _resultData.Party.leader_chara_data_id;

        var leaderChara = System.Array.Find(_resultData.Characters, chara => chara.id == charaDataId);

		// The image stays hidden until the bundle callback has assigned its texture.
		_characterImage.SetActive (false);
		RawImage charaImage = _characterImage.GetComponent<RawImage> ();
		AssetBundleManager.instance.loadAssetBundle(delegate(AssetBundle ab) {
			if (charaImage == null) {
				return false;
			}
			int charaID = leaderChara.chara_info_id;
			// The texture name is built from the character id and the job id plus one.
			int animeID = leaderChara.job_info_id + 1;
			string textureName = string.Format("sd_cha_{0:0}_{1:0}", charaID, animeID);
			charaImage.texture = ab.Load(textureName, typeof(Texture)) as Texture;
			_characterImage.SetActive(true);
			return false;
		}, AssetBundleManager.ResourceType.CHARACTER, leaderChara.chara_info_id, -3, 0);
    }

    #region "line renderer"
    /// <summary>
    /// 绘制结果折线图
    /// </summary>
    private void InitResultPoint(int clearTime, int partyTotalHp, List<QuestEventStatus> eventStatuses)
    {
        _pointList = new List<GameObject>();
        // One graph position is stored per event, and the points are created in event order, so
        // the events must be sorted by time.
        _positionList = new Vector2[eventStatuses.Count];

        float moveX = clearTime;
        // The X scale is negative, so time runs leftward. For the tutorial data it is -494 / 40 =
        // -12.35, which puts the events at 9 s, 18 s and 40 s at x = -111.15, -222.3 and -494.
        float xTimePercent = -_moveWidth / moveX;

        float moveY = partyTotalHp;
        // HP scales so that partyTotalHp maps to 113.5; in the tutorial every event has the full
        // HP, so every y is 113.5.
        float yHpPercent = _moveHeight / moveY;
        int i = 0;

        foreach (var e in eventStatuses)
        {
            var time = (float)e.ElapsedTimeSpan.TotalSeconds;
            var hp = (float)e.PartyHp;

            var movePosX = xTimePercent * time;
            var movePosY = (float)yHpPercent * hp;

           //取最小值
            if (movePosY < 0)
            {
                // Negative HP values are clamped to the baseline so no point drops below the
                // graph's origin.
                movePosY = 0;
            }
            var graphPoint = Instantiate(Resources.Load<GameObject>("new/Result/Prefab/Point")) as GameObject;
            graphPoint.transform.SetParent(transform);

            graphPoint.transform.localScale = new Vector3(1f, 1f, 1f);
            graphPoint.transform.localPosition = new Vector2(movePosX, movePosY);

            // Only the first point is visible at first; each later point is shown when its segment
            // starts animating.
            if (i != 0)
            {
                graphPoint.gameObject.SetActive(false);
            }

            _positionList[i] = new Vector2(movePosX, movePosY);
            graphPoint.name = "Point_" + i;

            _pointList.Add(graphPoint);
            i++;
        }
        lineRender();
    }
    private void lineRender()
    {
        _lineRenderer.SetVertexCount(1);
        // The line starts as a single vertex at point 0, and lineAnimation(1) then needs at least
        // two events.
        _lineRenderer.SetPosition(0, _pointList[0].GetComponent<RectTransform>().localPosition);
        _lineRenderer.enabled = true;
        lineAnimation(1);
    }

    private void lineAnimation(int elementIndex)
    {
        _pointList[elementIndex].gameObject.SetActive(true);

        // MoveFrom slides point N from point N-1's position back to its own over 0.5 s. The update
        // and complete callbacks receive N, so the line's end follows the moving point.
        iTween.MoveFrom(_pointList[elementIndex], iTween.Hash(new object[]
            {"x", _positionList[elementIndex - 1].x,"y", _positionList[elementIndex - 1].y, "time", 0.5, "islocal", true,
                "onupdate", "UpdateHandler", "onupdateparams", elementIndex,"onupdatetarget", gameObject,"oncomplete","CompleteHandler","oncompleteparams",elementIndex,"oncompletetarget", gameObject
         }));

        // The leader image moves to point N at the same pace, so it rides on the tip of the line.
        iTween.MoveTo(_characterImage, iTween.Hash(new object[]
            {"x",_positionList[elementIndex].x, "y", _positionList[elementIndex].y, "time", 0.5, "islocal", true,
                "oncomplete","CompleteCharaAniem","oncompletetarget", gameObject
         }));
    }

    private void UpdateHandler(int elementIndex)
    {
        // Growing the vertex count to N+1 keeps the earlier vertices and sets the last one to the
        // point's current, mid-tween position.
        _lineRenderer.SetVertexCount(elementIndex + 1);
        _lineRenderer.SetPosition(elementIndex, _pointList[elementIndex].GetComponent<RectTransform>().localPosition);
    }

    private void CompleteHandler(int elementIndex)
    {
		AudioManager.instance.StopGraphSE ();
        elementIndex++;
        // Each finished segment starts the next one, and after the last point the filled area is
        // built, so the mesh only appears once the whole line is drawn.
        if (elementIndex < _positionList.Length)
        {
            lineAnimation(elementIndex);
        }
        else
        {
            createMesh();
        }
    }

    private void CompleteCharaAniem()
    {

    }
    #endregion

    private void createMesh() // 創建網格
    {

        // The polygon is the graph points plus two baseline corners, which closes the area under
        // the curve.
        Vector2[] mPoints = new Vector2[_positionList.Length + 2];

        for (int i = 0; i < mPoints.Length; ++i)
        {
            if (i < _positionList.Length)
            {
                mPoints[i] = _positionList[i];
            }
            else if (i == _positionList.Length)
            {
                // This corner lies 4 units past the final event's x on the baseline, and the last
                // corner is the origin below the first point.
                mPoints[i] = new Vector2(-_moveWidth - 4.0f, 0);
            }
            else
            {
                mPoints[i] = new Vector2(0, 0);
            }
        }

        Triangulator tr = new Triangulator(mPoints, GameObject.Find("Main Camera").transform.localPosition);
        int[] indices = tr.Triangulate();

        // Create the Vector3 vertices
        Vector3[] vertices = new Vector3[mPoints.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = new Vector3(mPoints[i].x, mPoints[i].y, 0);
        }
        Mesh msh = new Mesh();
        msh.vertices = vertices;
        msh.triangles = indices;
        // The UVs reuse the raw local positions, so texture coordinates follow graph units rather
        // than the 0 to 1 range.
        msh.uv = mPoints;
        msh.RecalculateNormals();
        msh.RecalculateBounds();

        // 設定圖片到網格樣
        _meshRenderer.renderer.sortingOrder = 9;
		_meshRenderer.GetComponent<MeshFilter>().sharedMesh = msh;
        _meshRenderer.GetComponent<MeshFilter>().sharedMesh.name = "myMesh";

        // Scaling from y = 0 makes the fill grow up from the baseline over 0.5 s.
        iTween.ScaleFrom(_meshRenderer, iTween.Hash
           (
               "y", 0,
               "time", 0.5
           ));
    }
}

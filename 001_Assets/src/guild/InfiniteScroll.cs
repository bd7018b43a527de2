/*
 * Recycles a fixed pool of cloned items to show a long list inside a ScrollRect. Start sets the
 * parent ScrollRect to one axis and hides the template. It then clones _instantiateItemCount
 * copies one ItemScale apart and lets IInfiniteScrollSetup components on the same GameObject fill
 * them and finish setup. In each Update, items that leave one end move to the other end, both in
 * _itemList and on screen, and OnUpdateItem fires with their new logical index. _currentItemNo is
 * the logical index of the first pooled item and ties pool slots to list positions.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// 生成したアイテムの位置を更新するコンポーネントが実装するインターフェイス
/// </summary>
public interface IInfiniteScrollSetup
{
    /// <summary>
    /// アイテム要素の初期化処理
    /// 生成したアイテムの数分実行されます
    /// </summary>
    /// <param name="itemNo">
    /// アイテム番号
    /// </param>
    /// <param name="itemObject">
    /// アイテムにアタッチされているGameObject
    /// </param>
    void OnUpdateItem(int itemNo, GameObject itemObject);

    /// <summary>
    /// 全アイテムの初期化後に実行される関数
    /// </summary>
    void OnPostSetupItems();
}


/// <summary>
/// 無限スクロール
/// </summary>
public class InfiniteScroll : UnityEngine.EventSystems.UIBehaviour
{
    /// <summary>
    /// アイテム位置変更イベント
    /// </summary>
    [System.Serializable]
    public class OnItemPositionChange : UnityEvent<int, GameObject>
    {

    }

    /// <summary>
    /// 複製する描画オブジェクト
    /// </summary>
    [SerializeField]
    RectTransform _itemBase;

    /// <summary>
    /// 複製するオブジェクトの数
    /// </summary>
    [Range(0, 30)]
    [SerializeField]
    int _instantiateItemCount = 9;

    /// <summary>
    /// アタッチされているRectTransformのキャッシュ
    /// </summary>
    RectTransform _rectTransform;

    /// <summary>
    /// アイテム位置変更イベント
    /// </summary>
    public OnItemPositionChange OnUpdateItem = new OnItemPositionChange();

    /// <summary>
    /// 生成したアイテム格納リスト
    /// </summary>
    [System.NonSerialized]
    public List<RectTransform> _itemList = new List<RectTransform>();

    /// <summary>
    /// スクロールの方向
    /// </summary>
    public InfiniteScroll.Direction direction;

    /// <summary>
    /// 直近フレームでの位置情報
    /// </summary>
    protected float _diffPreFramePosition;

    /// <summary>
    /// 先頭で表示しているアイテムの要素番号
    /// </summary>
    protected int _currentItemNo = 0;

    /// <summary>
    /// アイテムの幅
    /// </summary>
    float _itemScale = -1.0f;

    /// <summary>
    /// アタッチされているRectTransform
    /// </summary>
    protected RectTransform _RectTransform
    {

        get
        {

            return this._rectTransform != null ? this._rectTransform : this._rectTransform = GetComponent<RectTransform>();
        }
    }

    /// <summary>
    /// スクロール量の座標
    /// </summary>
    float AnchoredPosition
    {
        get
        {

            // Vertical uses -y, so in both directions scrolling forward through the list makes
            // this value decrease.
            return this.direction == Direction.Vertical ? -_RectTransform.anchoredPosition.y : _RectTransform.anchoredPosition.x;
        }
    }

    /// <summary>
    /// アイテムの幅
    /// </summary>
    public float ItemScale
    {

        get
        {
            //アイテムのサイズからスクロール量を算出
            if (this._itemBase != null && this._itemScale < 0)
            {
                this._itemScale = this.direction == Direction.Vertical ? this._itemBase.sizeDelta.y : this._itemBase.sizeDelta.x;
            }
            return this._itemScale;
        }
    }

    protected override void Start()
    {
        //アタッチされているコンポーネント取得
        //リストのアイテムの描画処理で実行されるインターフェイス
        var setupTargetList = GetComponents<MonoBehaviour>().OfType<IInfiniteScrollSetup>().ToList();

        //スクロールビューの設定
        var scrollRect = GetComponentInParent<ScrollRect>();
        // The parent ScrollRect is locked to this axis and uses this RectTransform as its content,
        // which is what AnchoredPosition measures.
        scrollRect.horizontal = this.direction == Direction.Horizontal;
        scrollRect.vertical = this.direction == Direction.Vertical;
        scrollRect.content = this._RectTransform;

        //複製起点となるオブジェクトを非表示に
        _itemBase.gameObject.SetActive(false);
        //アイテムの生成
        for (int i = 0; i < this._instantiateItemCount; i++)
        {
            //アイテムの複製
            var item = GameObject.Instantiate(this._itemBase) as RectTransform;
            //アイテムをスクロールビューの子要素に追加
            item.SetParent(this.transform, false);

            //要素番号を元にアイテム名を変更
            item.name = i.ToString();

            //アイテムの座標を位置する
            item.anchoredPosition = this.direction == Direction.Vertical ? new Vector2(0, -this.ItemScale * i) : new Vector2(this.ItemScale * i, 0);

            //アイテムをリストに登録
            this._itemList.Add(item);

            //表示
            item.gameObject.SetActive(true);

            //初期化
            foreach (var i2 in setupTargetList)
            {
                // Initial contents come from the setup components. The OnUpdateItem UnityEvent
                // fires only when Update or UpdateItem refreshes an item later.
                i2.OnUpdateItem(i, item.gameObject);
            }
        }

        //アイテムの初期化後、実行する後処理
        foreach (var i2 in setupTargetList)
        {
            i2.OnPostSetupItems();
        }
    }

    /// <summary>
    /// Both loops compare how far the content has moved with the offset already handled. They are
    /// while loops, so a large jump in one frame recycles several items. Example with ItemScale
    /// 100, 9 items and a zero start: at AnchoredPosition -250 the first loop runs once. It moves
    /// item 0 to 900, raises it as index 9, and sets _diffPreFramePosition to -100 and
    /// _currentItemNo to 1. The loop then stops, since -250 + 100 = -150 is not below -200.
    /// </summary>
    void Update()
    {
        //アイテムの更新処理
        while (this.AnchoredPosition - this._diffPreFramePosition < -this.ItemScale * 2.0f)
        {
            //生成が完了している場合で、スクロールビューの先頭アイテムが画面内から消えると、末尾のアイテムに更新処理を実施する

            //移動量を更新
            this._diffPreFramePosition -= this.ItemScale;

            //先頭アイテムを削除
            var instantiatedItem = this._itemList[0];
            this._itemList.RemoveAt(0);

            //先頭アイテムを末尾のインデックスに挿入
            this._itemList.Add(instantiatedItem);

            //描画位置の変更
            var itemOffsetPos = this.ItemScale * _instantiateItemCount + this.ItemScale * this._currentItemNo;
            // The new tail slot sits just past the pool at (count + first index) × ItemScale; for
            // example, 9 + 0 gives 900.
            instantiatedItem.anchoredPosition = this.direction == Direction.Vertical ? new Vector2(0, -itemOffsetPos) : new Vector2(itemOffsetPos, 0);

            //アイテムの描画更新処理
            this.OnUpdateItem.Invoke(this._currentItemNo + this._instantiateItemCount, instantiatedItem.gameObject);

            //先頭要素に表示されているアイテムの要素番号
            this._currentItemNo++;
        }

        // Scrolling back: with _diffPreFramePosition at -100 and AnchoredPosition at -50, the
        // difference is 50, above 0. The tail item moves to offset 0 as index 0, and the handled
        // offset returns to 0.
        while (this.AnchoredPosition - this._diffPreFramePosition > 0f)
        {
            //生成が完了している場合で、スクロールビューの末尾アイテムが画面内に戻ってくると、先頭のアイテムに更新処理を実施する
            this._diffPreFramePosition += this.ItemScale;

            //最後尾アイテムを先頭に追加
            var instantiatedItem = this._itemList[this._instantiateItemCount - 1];
            // Relies on _itemList holding exactly _instantiateItemCount items, as Start creates
            // and each swap keeps.
            this._itemList.RemoveAt(this._instantiateItemCount - 1);
            this._itemList.Insert(0, instantiatedItem);

            //先頭アイテムの位置を更新
            this._currentItemNo--;
            // Decrements first so the recycled item takes the new first index.
            var itemOffsetPos = this.ItemScale * this._currentItemNo;
            instantiatedItem.anchoredPosition = this.direction == Direction.Vertical ? new Vector2(0, -itemOffsetPos) : new Vector2(itemOffsetPos, 0);

            //アイテムの描画更新処理
            this.OnUpdateItem.Invoke(this._currentItemNo, instantiatedItem.gameObject);
        }
    }

    /// <summary>
    /// 外部指定での要素更新処理
    /// 
    /// スクロールビュー内のアイテム要素が更新された際などに、強制的に実行する想定
    /// 生成済みのアイテムの範囲外を指定した場合は何もしない
    /// </summary>
    /// <param name="itemCount">アイテム要素番号</param>
    public void UpdateItem(int itemCount)
    {
        //生成済みアイテムリスト内の位置
        var listIndex = itemCount - this._currentItemNo;
        // Maps a logical index to a pool slot: with _currentItemNo 5, item 7 is slot 2. Indexes
        // outside the pool do nothing.
        if (0 <= listIndex && listIndex < _itemList.Count)
        {
            //生成済みのアイテム内に目的のアイテムがあれば、アイテムの描画更新処理を実行する
            var instantiatedItem = this._itemList[listIndex];

            this.OnUpdateItem.Invoke(itemCount, instantiatedItem.gameObject);
        }
    }

    /// <summary>
    /// スクロールの方向
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// 縦
        /// </summary>
        Vertical,

        /// <summary>
        /// 横
        /// </summary>
        Horizontal,
    };
}

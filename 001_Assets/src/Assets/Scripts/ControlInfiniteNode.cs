/*
 * Recycles a fixed set of InfiniteNode rows so the scroll view seems endless. Update compares this
 * object's local Y against a window anchored at startY. When the content leaves that window it
 * moves one node from one end to the other and shifts the window by nodeHeight. Two ring indices,
 * always moved together, choose the next node for each direction; Start must set them before
 * Update runs.
 */
using UnityEngine;

/**
 *	@brief スクロールビュー制御
 *	- 無限スクロールするためのスクロールビュー実装
 */
public class ControlInfiniteNode : MonoBehaviour {
    private enum DIR { UP, DOWN }
    [SerializeField, Tooltip("スクロールビューに登録されるノードの高さ")] private float nodeHeight;
    [SerializeField, Tooltip("登録されるノードの合計")] private int totalNode;
    [SerializeField, Tooltip("回転させるオブジェクトをセット")] public InfiniteNode[] nodeList;

    private DIR currentDir;          //! 現在向いている方向(初期値 DIR.UP)
    private int indexForUp;         //! 上にスクロールしたときのリスト添字
    private int indexForDown;       //! 下にスクロールしたときのリスト添字
    private Transform tf;           //! このスクロールビューオブジェクトのトランスフォーム
    private float destinationY;     //! スクロールの終着点のY座標
    private float startY = 120.0f;

	void Start () {
        // totalNode is replaced by the array length, so the wrap-around limits in IndexUpdate and
        // IndexUpdateReverse always match the real node count.
        if(totalNode != nodeList.Length) {
            totalNode = nodeList.Length;
        }

        InitNodeList();
        currentDir = DIR.UP;
        indexForUp = 0;
        // Starting at 0 and totalNode - 1 makes indexForDown the element just before indexForUp in
        // ring order, and every update keeps that gap; with 5 nodes, one upward recycle turns 0/4
        // into 1/0.
        indexForDown = totalNode - 1;
        tf = this.transform;
	}

    private void InitNodeList() {
    }

    /**
     *  @brief スクロールビューの向きをセット
     *  - スクロールビュー用バナーのIndexクラスと連動して呼ばれる
     *  @param int dir 方向変数(上方向はDIR.Up, 下方向はDIR.DOWNの定数をキャストしてintにしたものを渡す)
     */
    public void SetDirection(int dir) {
        // Integers other than the two DIR values fall to default and leave currentDir unchanged.
        switch ((DIR)dir) {
            case DIR.UP:
                currentDir = DIR.UP;
                break;
            case DIR.DOWN:
                currentDir = DIR.DOWN;
                break;
            default:
                break;
        }
    }

    void Update () {
        // Nothing moves while localPosition.y stays between startY + nodeHeight and startY + 2 *
        // nodeHeight. With nodeHeight 100 and the initial startY 120 that is 220 to 320, and y =
        // 321 recycles one node upward and shifts the window to 320–420. At most one node moves
        // per frame.
        if (this.transform.localPosition.y - nodeHeight > startY + nodeHeight) {
            startY += nodeHeight;
            nodeList[indexForUp].ChangePositionToUp();
            IndexUpdate(DIR.UP);
        }
        else if (this.transform.localPosition.y - nodeHeight < startY) {
            startY -= nodeHeight;
            nodeList[indexForDown].ChangePositionToDown();
            IndexUpdate(DIR.DOWN);
        }
    }

    /**
     *  @brief 添字更新
     *  - 移動方向に合わせて、添字を更新
     *  @param DIR dir 方向変数(DIR.Up or DIR.DOWN)
     */
    private void IndexUpdate(DIR dir) {
        if (dir == DIR.UP) {
            indexForUp++;
            if (indexForUp > totalNode - 1) {
                indexForUp = 0;
            }
            IndexUpdateReverse(dir);
        }
        else {
            indexForDown--;
            if (indexForDown < 0) {
                indexForDown = totalNode - 1;
            }
            IndexUpdateReverse(dir);
        }
    }

    /**
     *  @brief 添字反転更新
     *  - もう一つの添字も更新する
     *  @param DIR dir 方向変数
     */
    private void IndexUpdateReverse(DIR dir) {
        if (dir == DIR.UP) {
            indexForDown++;
            if (indexForDown > totalNode - 1) {
                indexForDown = 0;
            }
        }
        else {
            indexForUp--;
            if (indexForUp < 0) {
                indexForUp = totalNode - 1;
            }    
        }
    }

    public int GetTotalNodeCnt() {
        return this.totalNode;
    }
}

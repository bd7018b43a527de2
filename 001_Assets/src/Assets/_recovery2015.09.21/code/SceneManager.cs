/*
 * A singleton that tracks the current scene name and a back stack, and switches scenes by loading
 * the new scene additively and destroying tagged objects of the old one. moveScene records history
 * through push and then calls move; sceneBack pops the stack, or falls back to Home when it is
 * empty. move first runs an optional one-shot pre-transition callback, then disables input, fades
 * out, runs transitionEnd and fades back in. Flags for home, Fureai release and album are
 * recomputed from the old and new names before each move.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.EventSystems;

using System.Collections.Generic;


public class SceneManager : MonoSingleton<SceneManager> {
	/// <summary>
	/// The handler receives the continuation, and the transition proceeds only once the handler
	/// invokes it.
	/// </summary>
	public delegate void OnPreTransition(OnPreTransitionEnd callback);
	public delegate void OnPreTransitionEnd();

    private const string SCENE_HOME = "Home";
    private const string SCENE_ALBUM = "Album";
    private const string SCENE_TOUCH = "Touch";
    private const string TAG_FUREAI = "Fureai";


    /// <summary>
    /// This is where sceneBack goes when the stack is empty.
    /// </summary>
    readonly static string TAIL_SCENE = SCENE_HOME;

    /// <summary>
    /// Holds the scenes to return to, with the next back target on top.
    /// </summary>
    private Stack<string> m_sceneNameStack = new Stack<string>();
	private string m_currentSceneName = SCENE_HOME;
	private OnPreTransition m_transitionCallback = null;
    private bool isHome = true;
    /// <summary>
    /// Decides whether Fureai-tagged objects are destroyed in transitionEnd.
    /// </summary>
    private bool isNeedRelease = false;
    private bool isGreetingDone = false;
    private bool isAlbumScene = false;

    /// <summary>
    /// 現在のシーン名を返す
    /// </summary>
	public string GetCurrentScene()
    {
        return m_currentSceneName;
    }

    /// <summary>
    /// ホームかどうか
    /// </summary>
    public bool IsHome()
    {
        return isHome;
    }

    /// <summary>
    /// あいさつ済みかどうか
    /// </summary>
    public bool IsGreetingDone()
    {
        return isGreetingDone;
    }

    /// <summary>
    /// シーン遷移時のあいさつ処理後に呼び出し
    /// </summary>
    public bool GreetingDone()
    {
        // Sets the flag and always returns true. Nothing in this class resets it.
        return isGreetingDone = true;
    }

    /// <summary>
    /// アルバムからシーンを遷移したかどうか
    /// </summary>
    /// <returns>アルバムから遷移した場合true,それ以外はfalse</returns>
    public bool IsAlbumScene()
    {
        return isAlbumScene;
    }

    /// <summary>
    /// データチェック用のメソッドです。削除しないでください。
    /// </summary>
	public string getSceneStackPeek()
	{
		return (m_sceneNameStack.Count != 0) ? m_sceneNameStack.Peek() : string.Empty;
	}

    /// <summary>
    /// 処定の画面に移動する。
    /// </summary>
    /// <param name="sceneName">画面名</param>
    public void moveScene(string sceneName)
    {
        // Null or empty names are ignored entirely: no flags change and no history is written.
        if (false == string.IsNullOrEmpty(sceneName)) {
            SetFureaiObjectDeleteFlag(sceneName);
            // Both arguments of push receive the scene being left, and m_currentSceneName keeps
            // that value until transitionEnd runs.
            push(m_currentSceneName, sceneName);
            move(sceneName);
        }

    }

    /// <summary>
    /// ホームの削除フラグをセットする
    /// </summary>
    private void SetFureaiObjectDeleteFlag(string sceneName)
    {
        if (SCENE_HOME == sceneName)
        {
            isHome = true;
        }else
        {
            isHome = false;
        }

        // 削除フラグ生成
        if (SCENE_TOUCH == m_currentSceneName || SCENE_HOME == m_currentSceneName)
        {
            // Moving between Home and Touch keeps Fureai objects, except while the unfinished
            // tutorial is at progress 5. For example, Home to Touch after the tutorial gives
            // false, while Home to Quest gives true.
            if (SCENE_HOME == sceneName || SCENE_TOUCH == sceneName)
            {
                if (false == GameData.IsTutorialEnd() && GameData.GetTutorialProgress() == 5)
                {
                    isNeedRelease = true;
                }
                else
                {
                    isNeedRelease = false;
                }
            } else
            {
                // リリースする
                isNeedRelease = true;
            }
        }else
        {
            // リリースする
            isNeedRelease = true;
        }
    }

    /// <summary>
    /// 前の画面に戻る
    /// </summary>
    public void sceneBack() {
        if (0 < m_sceneNameStack.Count) {
            // The scene being left is not pushed, so there is no forward history.
            string sceneName = m_sceneNameStack.Pop();
            
            SetFureaiObjectDeleteFlag(sceneName);

            move(sceneName);

            debugPrint();
        } else if (TAIL_SCENE != m_currentSceneName) {
            SetFureaiObjectDeleteFlag(TAIL_SCENE);
            move(TAIL_SCENE);
            m_currentSceneName = TAIL_SCENE;
        }
    }


    /// <summary>
    /// シーン遷移前に実行するメソッドを登録する
    /// </summary>
    /// <param name="callback"></param>
	public void setTransitionCallback(OnPreTransition callback)
	{
		m_transitionCallback = callback;
	}

    /// <summary>
    /// シーン遷移前のアニメーションイベントを実行
    /// </summary>
	public void executeTransitionCallback()
	{
		// Invoked with a no-op continuation and then cleared, so a registered handler fires at
		// most once.
		if (m_transitionCallback != null) {
			m_transitionCallback( () => { });
            m_transitionCallback = null;
		}
	}



    private void move(string sceneName) {
		// Runs before transitionEnd updates the current name, so the flag describes the scene
		// being left.
		setAlbumFlg();

		OnPreTransitionEnd callback = () => {
			// Input stays off during the fade and is turned back on only when fadeIn completes.
			enableEventSystem(false);
			if (null != SingletonMonoBehaviour<FadeCamera>.Instance) {
				SingletonMonoBehaviour<FadeCamera>.Instance.FadeOut(0.5f, () => {
					transitionEnd(sceneName);
					enableEventSystem(false);
					StartCoroutine(fadeIn());
				});
			} else {
				transitionEnd(sceneName);
			}
		};
		if (m_transitionCallback != null) {
			m_transitionCallback(callback);
		} else {
			callback();
		}
    }

	private IEnumerator fadeIn ()
	{
		yield return new WaitForSeconds (0.1f); 
		SingletonMonoBehaviour<FadeCamera>.Instance.FadeIn(0.7f, () => {
			enableEventSystem(true);
		});
	}

    private void transitionEnd(string sceneName) {

		// Bundles and unused assets are released before the next scene is loaded.
		AssetBundleManager.instance.unloadAll();
		Resources.UnloadUnusedAssets();

		m_currentSceneName = sceneName;

		// The arrays are captured now, but destruction waits until the end of the frame in
		// removeOldObjects.
		removeObject(GameObject.FindGameObjectsWithTag ("RootObject"));
		removeObject(GameObject.FindGameObjectsWithTag ("MainCamera"));

        if (isNeedRelease)
        {
            removeObject(GameObject.FindGameObjectsWithTag(TAG_FUREAI));
        }

        Application.LoadLevelAdditive(sceneName);
        // Cleared so that a handler registered for this transition is not reused by the next one.
        m_transitionCallback = null;

        AudioManager am = MonoSingleton<AudioManager>.instance;
        am.UpdateBGM(sceneName);

    }

	private void removeObject(GameObject[] objects)
	{
		StartCoroutine(removeOldObjects(objects));
	}

	private IEnumerator removeOldObjects(GameObject[] objects)
	{
		int count = objects.Length;
		yield return new WaitForEndOfFrame();

		for (int i=0; i < count; i++) {
			GameObject obj = objects[i];
			Destroy(obj);
		}
	}

    private void push(string sceneName, string nextSceneName) {
        string currentSceneName = m_currentSceneName;
        // History is cleared when the target is in the first list or the scene being left is
        // Quest, Result or Review. For example, Menu to Talk pushes Menu, and Talk to Home clears
        // the stack.
        bool removeFlg = checkIgnoreScene(nextSceneName, new string[]{SCENE_HOME, "AreaSelect", "Room", "Gacha", "Menu", "Quest", "Result"})
            || checkIgnoreScene(sceneName, new string[]{"Quest", "Result", "Review"});
        if (removeFlg) {
            m_sceneNameStack.Clear();
        } else if (isStack(sceneName, new string[]{"Talk"})) {
            m_sceneNameStack.Push(currentSceneName);
        }

        debugPrint();

        m_currentSceneName = sceneName;
    }
	
	private bool checkIgnoreScene(string sceneName, string[] list) {
        // Uses string.Equals, an exact, case-sensitive match.
        int index = Array.FindIndex(list, delegate(string obj) { return sceneName.Equals(obj); });
        // 重複チェック
        return (index == -1) ? false : true;
    }

    /// <summary>
    /// Returns false for names in the list and true for all others.
    /// </summary>
    private bool isStack(string sceneName, string[] list) {
        foreach (string ngScene in list) {
            if (sceneName == ngScene) {
                return false;
            }
        }
        return true;
    }

	private void debugPrint() {
		string debugDataList = string.Empty;
		string[] array = m_sceneNameStack.ToArray();
		foreach (string scene in array) {
            debugDataList += " - " + scene;
		}
	}

	private void setAlbumFlg() {
		// Leaving Album or Home sets the flag. Leaving any other scene clears it.
		if (SCENE_ALBUM == m_currentSceneName || SCENE_HOME == m_currentSceneName) {
			this.isAlbumScene = true;
		} else {
			this.isAlbumScene = false;
		}
	}

	private void enableEventSystem(bool enable) {
		GameObject obj = GameObject.Find ("EventSystem");
		if (null != obj) {
			// All three input components are toggled together, and only if an object named
			// EventSystem exists.
			obj.GetComponent<TouchInputModule>().enabled = enable;
			obj.GetComponent<StandaloneInputModule>().enabled = enable;
			obj.GetComponent<EventSystem>().enabled = enable;
		}
	}
}

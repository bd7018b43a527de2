/*
 * Static helpers for Unity scenes and loose Hashtable data. Most child helpers find a direct child
 * by name with Transform.FindChild and then read or change its transform, renderer, text or active
 * flag. They report a missing child through a null or false return rather than an exception.
 * Prefab helpers load assets from Resources, and createPrefab tries several name forms before it
 * falls back to adding a component by name; addTextButton builds on it. The Hashtable helpers read
 * typed values with defaults, walk nested key paths and merge one nested table into another, with
 * updateHashtable recursing through matching sub-tables.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// //------------------------------------------------------------------------------------------------
// 概要：GameObject・Scene関連使用関数群
// //------------------------------------------------------------------------------------------------
public static partial class Util
{
	#region Static variable.
	private static Dictionary<string, int> oldHashKeys;
	private static Dictionary<string, int> oldHashValues;
	#endregion
   	
	/// <summary>
    /// 子オブジェクトを取得する
    /// </summary>
    /// <param name="go">ゲームオブジェクト.</param>
    /// <param name="name">子オブジェクト名.</param>
    /// <returns>子オブジェクト</returns>
    public static GameObject getChildGo(GameObject go, string name)
    {
        // 子から探す
        Transform child = go.transform.FindChild(name);
        // FindChild looks only at direct children, unless given a slash-separated path, so a
        // grandchild name alone is not found and yields null here.
        if (child == null) return null;

        return child.gameObject;
    }
	
    /// <summary>
    /// 親オブジェクトを取得する
    /// </summary>
    /// <param name="go">ゲームオブジェクト.</param>
    /// <returns>親オブジェクト</returns>
    public static GameObject getParentGo(GameObject go)
    {
        // 親を探す
        Transform parent = go.transform.parent;
        // A root object has no parent transform, so null is returned for it.
        if (parent == null) return null;

        return parent.gameObject;
    }

	/// <summary>
    /// オブジェクトの下に子オブジェクトにする。
    /// </summary>
    /// <param name="go">親ゲームオブジェクト.</param>
    /// <param name="child">子ゲームオブジェクト.</param>
    public static GameObject addChild(GameObject go, GameObject child)
    {
        // A null argument on either side leaves the hierarchy unchanged and yields null.
        if (go    == null) return null;
        if (child == null) return null;

        // 下に入れる
        child.transform.parent = go.transform;

        // Returns the parent rather than the child; assigning transform.parent keeps the child's
        // world position, so its local values change to match.
        return go;
    }
	
	/// <summary>
    /// 子オブジェクトのトランスフォームを設定
    /// </summary>
    /// <param name="go">ゲームオブジェクト.</param>
    /// <param name="childName">子供オブジェクト名</param>
    /// <param name="pos">位置</param>
    /// <param name="scale">大きさ</param>
    public static bool setChildLocalPoscale(GameObject go, string childName, Vector3 pos, Vector3 scale)
    {
        // 子から探す
        Transform child = go.transform.FindChild(childName);
        // Position and scale are set relative to the parent, overwriting whatever the child had.
        if (child == null) return false;

        // シーン位置、サイズ変更
        child.localPosition = pos;
        child.localScale    = scale;

        return true;
    }
	
    /// <summary>
    /// 子供のコンポーネントを取得する
    /// </summary>
    /// <param name="go">ゲームオブジェクト.</param>
    /// <param name="childName">子供オブジェクト名</param>
    /// <param name="componentName">コンポーネント名</param>
    /// <returns>コンポーネント</returns>
    public static Component getChildComponent(GameObject go, string childName, string componentName)
    {
        // 子から探す
        Transform child = go.transform.FindChild(childName);
        if (child == null) return null;
		// The component is looked up by its type name string; a child without it yields null.
		Component com = child.gameObject.GetComponent(componentName);
        return com;
    }
	
	
	/// <summary>
    /// 子供のテキスト関連を設定
    /// </summary>
    /// <param name="go">ゲームオブジェクト.</param>
    /// <param name="childName">子供オブジェクト名</param>
    /// <param name="str">テキスト</param>
    public static bool setChildText(GameObject go, string childName, string str)
    {
        // A missing child or a child without a TextMesh both reach the null check below and give
        // false.
        TextMesh text = (TextMesh)getChildComponent(go, childName, "TextMesh");
        if (text == null) return false;
		
        text.text = str;
        // Line spacing is forced to 0.5 on every call, replacing any value set on the prefab.
        text.lineSpacing = 0.5f;
        return true;
    }
    public static bool setChildUiText(GameObject go, string childName, string str, bool colorString = false)
    {

        return true;
    }


    public static string getChildUiText(GameObject go, string childName)
    {
        string str = string.Empty;
        return str;
    }
	

    /// <summary>
    /// 子供のテクスチャ関連を設定
    /// </summary>
    /// <param name="go">ゲームオブジェクト.</param>
    /// <param name="childName">子供オブジェクト名</param>
    /// <param name="tex">テキスト</param>
    public static bool setChildUiTexture(GameObject go, string childName, Texture2D tex)
    {
        return true;
    }
	
    /// <summary>
    /// 子供のカラーを設定
    /// </summary>
    /// <param name="go">ゲームオブジェクト.</param>
    /// <param name="childName">子供オブジェクト名</param>
    /// <param name="col">カラー</param>
    /// <returns></returns>
    public static bool setChildColor(GameObject go, string childName, Color col)
    {
        Transform child = go.transform.FindChild(childName);
        if (child == null) return false;

        // Reading renderer.material gives this renderer its own material instance, so the colour
        // change does not spread to other objects sharing the asset.
        child.gameObject.renderer.material.color = col;
        return true;
    }
	
    /// <summary>
    /// 子供のカラーを設定する(UI)
    /// </summary>
    /// <param name="go">ゲームオブジェクト.</param>
    /// <param name="childName">子供オブジェクト名</param>
    /// <param name="col">カラー</param>
    /// <returns></returns>
    public static bool setChildUiColor(GameObject go, string childName, Color col)
    {
        return false;
    }
    /// <summary>
    /// 子供のアクティブを設定
    /// </summary>
    /// <param name="go">ゲームオブジェクト.</param>
    /// <param name="childName">子供オブジェクト名</param>
    /// <param name="b">アクティブ</param>
    /// <returns></returns>
    public static bool setChildEnable(GameObject go, string childName, bool b)
    {
        Transform child = go.transform.FindChild(childName);
        if (child == null) return false;

        // SetActive also hides or shows every descendant of the child.
        child.gameObject.SetActive(b);
        return true;
    }
    public static bool toggleChildEnable(GameObject go, string childName)
    {
        Transform child = go.transform.FindChild(childName);
        if (child == null) return false;

        // Flips the child's own activeSelf flag, not its state in the hierarchy, and returns the
        // new flag; a missing child also gives false.
        child.gameObject.SetActive(!child.gameObject.activeSelf);
        return child.gameObject.activeSelf;
    }

    /// <summary>
    /// 子供のテキストメッシュ関連を設定
    /// </summary>
    /// <param name="go">ゲームオブジェクト.</param>
    /// <param name="childName">子供オブジェクト名</param>
    /// <param name="_textMesh">テキストメッシュ情報</param>
    public static bool setChildTextMeshParam(GameObject go, string childName, TextMesh _textMesh)
    {
        Transform child = go.transform.FindChild(childName);
        if (child == null) return false;

        //子供テキストメッシュ取得
        TextMesh text = child.gameObject.GetComponent("TextMesh") as TextMesh;
        // Only anchor and alignment are copied from the template TextMesh; its text, font and size
        // are left alone.
        text.anchor = _textMesh.anchor;
        text.alignment = _textMesh.alignment;

        return true;
    }
    
    public static void setChildPanelDepth(GameObject go, string childName, int depth)
    {
        return;
    }

    /// <summary>
    /// オブジェクトをプレハブから作り直して置き換える
    /// </summary>
    /// <param name="src">ゲームオブジェクト.</param>
    /// <param name="path">参照先のプレハブのパス.</param>
    /// <param name="isCopyTrans">参照先のトランスフォームをコピーするか.</param>
    public static GameObject changeObject(GameObject src, string path, bool isCopyTrans = false)
    {
        UnityEngine.Object prefab = Resources.Load(path);
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        go.name = src.name;
        go.transform.parent = src.transform.parent;
        go.transform.localPosition = go.transform.position;
        // Without isCopyTrans the new object keeps the prefab's own rotation and scale.
        if (isCopyTrans) {
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localRotation = src.transform.localRotation;
        }
        // Destroy takes effect only at the end of the frame, so the old object is renamed first to
        // keep name lookups in this frame from finding it instead of the replacement.
        src.name = "dmy";
        UnityEngine.GameObject.Destroy(src);
        return go;
    }

    /// <summary>
    /// テクスチャのセット
    /// </summary>
    /// <param name="go">ゲームオブジェクト.</param>
    /// <param name="childName">tex.</param>
    public static void setChildTexture(GameObject go, string childName, Texture tex)
    {
        Transform child = go.transform.FindChild(childName);
        if (child == null) return;
        GameObject childGo = child.gameObject;
        if (childGo == null) return;
        // As with colours, the texture goes onto this renderer's own material instance.
        childGo.renderer.material.mainTexture = tex;
    }


    public static string printHashtable(Hashtable table, string offset = " ")
    {
        string str = string.Empty;

        // A null table prints as the offset followed by "null".
        if (table == null) return offset + "null";
        // Every key must be a string, since the loop casts each one.
        foreach (string str2 in table.Keys)
        {
            if (table[str2] == null)
            {
                str += string.Format("{0}{1}:null\n", offset, str2);
                continue;
            }
            string typeString = table[str2].GetType().ToString();
            // Nested tables print their key on its own line, then recurse with one more space of
            // indent; {a:1, b:{c:2}} prints " a:1", " b", "  c:2", in whatever order the Hashtable
            // enumerates.
            switch (typeString)
            {
                case "System.Collections.Hashtable":
                    str = str + offset + str2 + "\n";
                    str += printHashtable(table[str2] as Hashtable, offset + " ");
                    break;

                default:
                    str += string.Format("{0}{1}:{2}\n", offset, str2, table[str2].ToString());
                    break;
            }
        }
        return str;
    }

    public static string printHashtableKey(Hashtable table, string offset = " ")
    {
        string str = string.Empty;

        // Key order follows Hashtable enumeration, which does not keep insertion order.
        foreach (string str2 in table.Keys)
        {
            str = str + str2 + "\n";
        }

        return str;
    }
	
	/// <summary>
    /// 0～255 の色味を0～1 に変換する
    /// </summary>
    /// <param name="r"></param>
    /// <param name="g"></param>
    /// <param name="b"></param>
    /// <returns></returns>
	public static Color Color32ToColor(float r, float g, float b)
    {
        // Alpha is left at 1; for example (255, 128, 0) becomes (1, about 0.502, 0).
        Color col = new Color(r/255.0f, g/255.0f, b/255.0f);
        return col;
    }
	
	/// <summary>
    /// レイヤー設定を子供に再帰的にも行う
    /// </summary>
    /// <param name="_obj">ゲームオブジェクト</param>
    /// <param name="_layer">レイヤー</param>
    public static void setLayerRecursive(GameObject obj, int _layer)
    {

        obj.layer = _layer;
        // Depth-first, so every descendant at any depth gets the layer.
        for (int i = 0; i < obj.transform.childCount; i ++)
		{
            GameObject go = obj.transform.GetChild(i).gameObject;
            setLayerRecursive(go, _layer);
        }

    }
	
	/// <summary>
    /// プレハブを複製して子供として登録する
    /// </summary>
    /// <param name="path">プレハブは Resources 下に</param>
    /// <param name="parent">親に登録する場合は指定する</param>
    /// <returns>生成したオブジェクト</returns>
    public static GameObject createPrefab(string path, GameObject parent=null)
    {
        // The last path segment becomes the object name, so "UI/Dialog" names the object "Dialog".
        string name = System.IO.Path.GetFileName(path);
        GameObject go = null;
        // ゲームオブジェクト
        UnityEngine.Object prefab = Resources.Load(path);
        if (prefab != null)
        {
            // Instantiate's result is cast with as, so an asset that is not a GameObject leaves go
            // null and the next form is tried.
            go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        }
		
        // "プレハブ名+PF"
        if (go == null)
        {
            // Second form: for "UI/Dialog" this loads "UI/DialogPF".
            prefab = Resources.Load(path+"PF");
            if (prefab != null)
            {
                go = UnityEngine.Object.Instantiate(prefab) as GameObject;
                name = name+"PF";
            }
        }
        // "プレハブ名+PF"
        if (go == null)
        {
            // Third form: a folder of the same name, "UI/Dialog/DialogPF".
            prefab = Resources.Load(path+"/"+name+"PF");
            if (prefab != null)
            {
                go = UnityEngine.Object.Instantiate(prefab) as GameObject;
                name = name+"PF";
            }
        }
		
        // コンポーネント
        if (go == null)
        {
            // Last resort: an empty object with a component whose type name is the file name, for
            // example "Dialog"; if no such type exists, the object is destroyed and null is
            // returned.
            go = new GameObject();
            if (go != null)
            {
                Component com = go.AddComponent(name);
                if (com == null)
                {
                    GameObject.Destroy(go);
                    go = null;
                }
                else
                {
                    name = name+"PF";
                }
            }
        }
        if (go == null) return null;

        // Reparenting keeps the world transform, which changes localScale under a scaled parent,
        // so the scale is saved before and restored after.
        if (parent != null)
        {
            // 位置を設定
            Vector3 scale = go.gameObject.transform.localScale;

            // 親に登録
            go.gameObject.transform.parent = parent.gameObject.transform;

            // 位置を再設定
            go.gameObject.transform.localScale = scale;
        }
        // In every fallback case the name gets "PF" appended, even when a component was added
        // instead of a prefab.
        go.name = name;
        // Local position is zeroed after parenting, so a new child sits on its parent's origin.
        go.transform.localPosition = Vector3.zero;
		
        return go;
    }
	
	/// <summary>
    /// 改行文字列存在チェック
    /// @brief 改行文字列を置き換える
    /// </summary>
    /// <returns>置き換えた文字列</returns>
    /// <param name="text">確認文字列</param>
    public static string getChangeLfStr(string text)
    {
        // Every two-letter "LF" marker becomes a newline, including any inside words; "AbLFcd"
        // becomes "Ab" and "cd" on two lines.
        if (text.IndexOf("LF") >= 0)
        {
            text = text.Replace("LF", "\n");
        }
        return text;
    }
	
	
	
	//----------------------------------------------
	//音声合成呼び出し
	//----------------------------------------------
	public static void callTts(string str = "Hi")
	{
    }

	

    //----------------------------------------------

    public static void waitWWW(WWW _www)
    {

        while (!_www.isDone)
        {
			waitWWWcore(_www);
			
        }

    }


    public static System.Collections.IEnumerator waitWWWcore(WWW _www)
    {
		yield return _www;

    }
		
	//付加子を除いたファイル名を返す
    public static string getWithoutExt(string path)
    {
        // "a/b/c.png" becomes "a/b/c"; a path with no folder such as "c.png" gives "/c".
        return System.IO.Path.GetDirectoryName(path) + "/" + System.IO.Path.GetFileNameWithoutExtension(path);
    }

    //テクスチャーセット
    public static void setTexture(GameObject go, Texture tex)
    {
        // A scale of (-1,-1) with an offset of (1,1) maps each UV u to 1 - u, flipping the texture
        // on both axes; u 0 samples 1.
        go.renderer.material.mainTexture = tex;
        go.renderer.material.mainTextureScale = new Vector2(-1, -1);
        go.renderer.material.mainTextureOffset = new Vector2(1, 1);
    }

    /// <summary>
    /// 対象物タッチ判定
    /// </summary>
    /// <returns><c>true</c>, タッチしていたら.<c>false</c> タッチしてなかったら.</returns>
    /// <param name="go">ゲームオブジェクト.</param>
    /// <param name="size">やばそうなピクセル範囲.<</param>
    public static bool checkHit(GameObject go,float size, Camera camera)
    {
        // Tests against the object's pivot position, not its bounds.
        return checkHit(go.transform.position, size, camera);
    }

    /// <summary>
    /// 対象物タッチ判定
    /// </summary>
    /// <returns><c>true</c>, タッチしていたら.<c>false</c> タッチしてなかったら.</returns>
    /// <param name="pos">位置情報.</param>
    /// <param name="size">やばそうなピクセル範囲.<</param>
    public static bool checkHit(Vector3 pos, float size, Camera camera)
    {
        //タッチをカウント
        ArrayList list = new ArrayList();
        // The mouse counts only while the left button is held.
        if (Input.GetMouseButton(0))
            list.Add(Input.mousePosition);

        // Each touch position is widened to a Vector3 so it sits in the same list as the mouse
        // position.
        foreach (Touch t in Input.touches)
            list.Add((Vector3)t.position);

        //タッチしているか
        if (list.Count > 0)
        {
            //坐標取得
            Vector3 p = camera.WorldToScreenPoint(pos);
            
            // The distance test uses screen x and y only, and size is a pixel radius; any pointer
            // strictly closer than size counts as a hit.
            foreach (Vector3 v in list)
            {
                //タッチチェック
                if (Vector2.Distance(new Vector2(v.x, v.y), new Vector2(p.x, p.y)) < size)
                    return true;
            }
        }

        return false;
    }
	

    /// <summary>
    /// 指定された整数が、指定された整数の範囲内にあるかを判断する。
    /// </summary>
    /// <param name="val">判断したい整数</param>
    /// <param name="min">指定された整数の範囲内にあるかを判断する、指定された整数</param>
    /// <param name="max">指定された整数の範囲内にあるかを判断したい、指定された整数</param>
    /// <returns>指定された整数が、指定された整数の範囲内にある場合は true。</returns>
    public static bool isInside(int val, int min, int max)
    {
        // Both ends are inclusive, so isInside(5, 5, 10) is true.
        return (min <= val && val <= max);
    }

    public static bool isInsideOffset(float val, float target, float offset)
    {
        float max = target + offset;
        float min = target - offset;
        // Inclusive band around target; val 4.5 with target 5 and offset 0.5 is true.
        return (min <= val && val <= max);
    }

    //名前かコンポーネントで親を探す
    public static GameObject findParentGo(GameObject go, string name, string type)
    {


        // The search starts at the parent, so go itself is never matched.
        if (go == null) return null;
        // コンポーネントで親を探す
        for (Transform target = go.transform.parent; target != null; target = target.parent)
        {
            // Only "GameObject" (match by name) and "Component" (match by component type name) are
            // handled; any other type string walks to the root and returns null.
            switch (type)
            {
                case "GameObject":
                    if (target.gameObject.name == name)
                    {
                        return target.gameObject;
                    }
                    break;

                case "Component":
                    // The found component converts to true through UnityEngine.Object's bool
                    // operator when present.
                    if (target.gameObject.GetComponent(name))
                    {
                        return target.gameObject;
                    }
                    break;
            }

        }
        return null;
    }



    // ゲームオブジェクトのツリーを再帰的にコールバックさせる
    static public void recursiveCallback(GameObject go, GameObject cbgo, string cbf)
    {
        // 自分自身
        if (cbgo != null)
        {
            // cbf is sent to cbgo once per node, with that node as the argument; receivers need
            // not exist.
            cbgo.SendMessage(cbf, go, SendMessageOptions.DontRequireReceiver);
        }

        // 子
        for (int i = 0; i < go.transform.childCount; i ++)
		{
            // Pre-order: each node is reported before its children, starting with go itself.
            GameObject child_go = go.transform.GetChild(i).gameObject;

            // 再帰的に実行
            recursiveCallback(child_go, cbgo, cbf);
        }
    }

    // 親から数えたゲームオブジェクトの深さを得る
    public static int checkDepth(GameObject root, GameObject target)
    {
        int depth = 0;
        // 親を取得して、同じであったら抜ける
        for (; ; )
        {
            // Reference match; root equal to target gives 0, a direct child gives 1.
            if (object.Equals(root, target))
            {
                return depth;
            }
            if (target.transform.parent == null)
            {
                // Reaching the top without meeting root means target is not under root, reported
                // as -1.
                return -1;
            }
            target = target.transform.parent.gameObject;
            depth++;

        }
    }

    /// <summary>
    /// レイヤー設定を子供のパネルに再帰的にも行う深度もつける
    /// </summary>
    /// <param name="_obj">親ゲームオブジェクト</param>
    /// <param name="_layer">レイヤー</param>
    public static void recursiveSetPanelDepth(GameObject go, int depth = -1)
    {
        return;
    }
	
/** 

引数で指定されたテキストボタンを作成し、親ゲームオブジェクトに追加する 
texture 	: テキストボタン
parent		: 親オブジェクト
*/
    public static GameObject addTextButton(string text, GameObject parent)
    {
        // The object is renamed to the label so it can be found later with FindChild by its text.
        GameObject go = Util.createPrefab("Lib/DefaultPrefs/TextButtonPF", parent);
        Util.setChildUiText(go, "Text", text);
        go.name = text;
        return go;
    }

    public static System.Collections.Hashtable checkDefaultHashtable(System.Collections.Hashtable args, System.Collections.Hashtable defaultArgs)
    {
        // With no defaults, args comes back unchanged.
        if (defaultArgs == null)
        {
            return args;
        }

        // A null args is returned as null rather than a new table.
        if (args == null)
        {
            return args;
        }

        foreach (string key in defaultArgs.Keys)
        {
            if (args.Contains(key) == false)
            {
                // Fills only missing keys, changing args in place; existing values, nulls
                // included, are kept.
                args.Add(key, defaultArgs[key]);
            }
        }

        return args;
    }

    /// <summary>
    /// Each htp reader returns def when the table is null or lacks the key; otherwise it parses the
    /// value's ToString, so a stored 5 and a stored "5" both give 5.
    /// </summary>
    public static int htpInt(Hashtable ht, string key, int def = 0)
    {
        if (ht == null) return def;
        if (!ht.Contains(key))
        {

            return def;
        }
        // A value that does not parse as an int throws FormatException.
        return int.Parse(ht[key].ToString());
    }
    public static long htpLong(Hashtable ht, string key, long def = 0)
    {
        if (ht == null) return def;
        if (!ht.Contains(key))
        {

            return def;
        }
        return long.Parse(ht[key].ToString());
    }

    /// <summary>
    /// Unlike the others the default is true.
    /// </summary>
    public static bool htpBool(Hashtable ht, string key, bool def = true)
    {
        if (ht == null) return def;
        if (!ht.Contains(key))
        {

            return def;
        }
        return bool.Parse(ht[key].ToString());
    }

    public static float htpFloat(Hashtable ht, string key, float def = 0f)
    {
        if (ht == null) return def;
        if (!ht.Contains(key))
        {

            return def;
        }
        return float.Parse(ht[key].ToString());
    }


    public static string htpString(Hashtable ht, string key, string def = "")
    {
        if (ht == null) return def;
        if (!ht.Contains(key))
        {

            return def;
        }
        return ht[key].ToString();
    }

    public static Hashtable htpHashtable(Hashtable ht, string key, bool isEmptyListCheck = false)
    {
        // A null table gives null.
        if (ht == null) return ht;
        if (!ht.Contains(key))
        {

            return null;
        }
        // A value that is not a Hashtable becomes null through the as cast.
        Hashtable ret = ht[key] as Hashtable;

        // With isEmptyListCheck a stored null comes back as a new empty table, which is not
        // written back into ht.
        if (isEmptyListCheck) {
            if (ht[key] == null) {
                ret = new Hashtable();
            }
        }

        return ret;
    }

    public static void htpSetValue(Hashtable ht, string key, object obj)
    {
        // Overwrites an existing key or adds a new one.
        if (ht.Contains(key))
        {
            ht[key] = obj;
        }
        else {
            ht.Add(key, obj);
        }
    }

    /// <summary>
    /// Follows keys through nested tables; ("a","b") returns baseHt["a"]["b"] cast to Type.
    /// </summary>
    public static Type getHashtableValue<Type>(Hashtable baseHt, params string[] keys)
    {

        object buff = (object)baseHt;

        foreach (string key in keys)
        {
            // Every key but the last must lead to a Hashtable, or the cast throws; a missing key
            // gives null and the next lookup throws.
            Hashtable currentHt = (Hashtable)buff;
            buff = currentHt[key];
        }

        // No keys returns baseHt itself cast to Type.
        return (Type)buff;
    }

    public static Type getHashtableValueSafe<Type>(Hashtable baseHt, string[] keys)
    {
        Type ret;
        try
        {
            ret = getHashtableValue<Type>(baseHt,keys);
        }catch{
            return default(Type);
        }
        return ret;
    }

    public static void clearTargetHt(Hashtable baseht, string[] keys = null)
    {
        Hashtable buff = baseht;

        // Without a key path nothing is cleared.
        if(keys == null){
            return;
        }

        foreach (string key in keys)
        {
            // A missing key on the path stops silently and clears nothing.
            if (buff.Contains(key) == false)
            {
                return;
            }
            buff = buff[key] as Hashtable;
        }

        // The table at the end of the path is emptied in place, so other references to it see it
        // empty; an empty keys array clears baseht itself.
        buff.Clear();

        return;
    }

    /// <summary>
    /// Merges src into dst: a null value deletes the key, a new key is added, matching sub-tables
    /// merge recursively and any other value overwrites.
    /// </summary>
    public static void updateHashtable(Hashtable src, ref Hashtable dst)
    {
        if (src == null) return;

        // A REPLACEMENT marker makes dst refer to src itself, and removing the marker also changes
        // src, since both now point at the same table.
        if (src.ContainsKey("REPLACEMENT") && ((string)src["REPLACEMENT"] == "REPLACEMENT") )
        {
            dst = src;
            dst.Remove("REPLACEMENT");
            return;
        }

        // Changes are collected first and applied afterwards, so every src key is classified
        // against dst as it was before the merge.
        ArrayList removeKeys = new ArrayList();
        Hashtable addHt = new Hashtable();
        Hashtable replaceHt = new Hashtable();

        // 先に削除リストアップ＋追加リストアップ
        // 削除リストアップ
        foreach (string key in src.Keys)
        {
            // srcのnullは削除すべきキーになる
            object srcObj = src[key];

            // Example: dst {a:1, b:{x:1, y:2}} with src {a:null, b:{y:3}, c:5} gives {b:{x:1,
            // y:3}, c:5}.
            if (srcObj == null)
            {
                removeKeys.Add(key);
                continue;
            }

            if (dst.Contains(key) == false)
            {
                addHt.Add(key, srcObj);
                continue;
            }

            object dstObj = dst[key];

            // 両方ハッシュテーブルは再起的に行う。
            if (srcObj is Hashtable && dstObj is Hashtable)
            {
                Hashtable updateDst = (Hashtable)dstObj;
                updateHashtable((Hashtable)srcObj, ref updateDst);
                // 変更
                replaceHt.Add(key, updateDst);

            }
            else
            {
                // 変更
                replaceHt.Add(key, srcObj);
            }

        }

        // 削除
        foreach (var key in removeKeys)
        {
            dst.Remove(key);
        }
        // 追加
        foreach (string key in addHt.Keys)
        {
            object addValue = addHt[key];
            dst.Add(key, addValue);
        }

        // 置き換え
        foreach (string key in replaceHt.Keys)
        {
            object replaceValue = replaceHt[key];
            // Replacements run last, after deletions and additions.
            dst[key] = replaceValue;
        }
    }

    //include self
    public static IEnumerable<T> orderByRandom<T>(IEnumerable<T> target)
    {
        // Works on a copy, so target is not changed and the result holds the same items in random
        // order.
        LinkedList<T> list = new LinkedList<T>();
        foreach (T t in target)
        {
            list.AddLast(t);
        }
        LinkedList<T> retList = new LinkedList<T>();
        T buff;
        LinkedListNode<T> targetNode;
        for (; list.Count > 0; )
        {
            targetNode = list.First;
            // Random.Range with ints excludes the upper bound, so n runs from 0 to Count-1 and the
            // walk lands on the n-th node; with 3 items and n = 2 the third is taken.
            for (int i = 0, n = UnityEngine.Random.Range(0, list.Count); i < n; i ++ )
            {
                if (targetNode.Next == null)
                {
                    targetNode = list.First;
                }
                else
                {
                    targetNode = targetNode.Next;
                }
            }
            buff = targetNode.Value;
            list.Remove(targetNode);
            // Each picked item is removed from the pool, so every item appears exactly once.
            retList.AddLast(buff);
        }
        return retList;

    }

    public static bool RandomResult(int number, int min = 1, int max = 100){
        // The integer Range covers min to max inclusive, so number is the count of winning values;
        // with the defaults, RandomResult(30) succeeds in 30 of 100 cases, 0 never does and 100
        // always does.
        return UnityEngine.Random.Range(min, max+1) <= number? true : false;
    }

    /// <summary>
    /// A mutable record of a type name, a value and a count, with the count defaulting to 1.
    /// </summary>
    public class UnionValue
    {

        public int data_value = 0;
        public string data_type = string.Empty;
        public int data_num = 1;

        public UnionValue()
        {
        }

        public void set(string type, int value, int num = 1)
        {
            data_type = type;
            data_value = value;
            data_num = num;
        }
    }

    /// <summary>
    /// A value type, so copies are independent and all fields start at 0.
    /// </summary>
    public struct TimeInfo
    {
        public int day;
        public int hour;
        public int minute;
        public int second;
    }

    public delegate bool WaitCondition();
    /// <summary>
    /// Polls condition about every 0.1 seconds on behaviour's coroutine runner; it checks once
    /// before the first wait, so a condition already true ends at once, and the polling stops if
    /// behaviour is destroyed or its object deactivated.
    /// </summary>
    public static Coroutine wait(WaitCondition condition, MonoBehaviour behaviour)
    {
        return behaviour.StartCoroutine(waitForSeconds(condition));
    }
    private static IEnumerator waitForSeconds(WaitCondition condition, float waitSeconds = 0.1f)
    {
        while (!condition())
        {
            yield return new WaitForSeconds(waitSeconds);
        }
        yield break;
    }

    /// <summary>
    /// A heap box for a value, usable where ref parameters are not allowed, such as in iterator
    /// coroutines, so several holders see the same value.
    /// </summary>
    public class Ref<T>
    {
        public Ref()
        {
        }
        public T Value
        {
            set;
            get;
        }
    }
}

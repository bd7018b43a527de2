/*
 * Wraps one mutable Hashtable and exposes key-path reads, clearing and merging through Util
 * helpers, or wholesale replacement through reset.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class Document
{
    private Hashtable document_ = new Hashtable();

    public Document()
    {
    }

    public Hashtable json
    {
        // Returns the live table, not a copy, so changes made through it change this document.
        get { return document_; }
    }

    public Type getElement<Type>(string[] keys = null)
    {
        return Util.getHashtableValue<Type>(document_, keys);
    }

    public Type getElementSafe<Type>(string[] keys = null)
    {
        return Util.getHashtableValueSafe<Type>(document_, keys);
    }

    public void clearElement(string[] keys = null)
    {
        Util.clearTargetHt(document_, keys);
    }

    /// <summary>
    /// ハッシュテーブル内のデータを上書き
    /// </summary>
    /// <param name="newDocument">更新するデータ</param>
    public void update(Hashtable newDocument)
    {
        if (newDocument == null)
        {
            return;
        }

        // The ref parameter allows Util.updateHashtable to assign a new table to the field as well
        // as change the existing one; a null input never reaches it.
        Util.updateHashtable(newDocument, ref document_);
    }

    /// <summary>
    /// データの更新
    /// </summary>
    /// <param name="newDocument">更新するデータ</param>
    public void reset(Hashtable newDocument)
    {
        // Replaces the table outright instead of merging. Unlike update, it accepts null, after
        // which json returns null.
        document_ = newDocument;
    }
}

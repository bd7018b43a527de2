/*
 * Callbacks an implementer supplies: one after items are set up, and one per item update with a
 * count and a GameObject.
 */
using UnityEngine;

public interface IInfiniteScrollSetup
{
    void OnPostSetupItems();
    void OnUpdateItem(int itemCount, GameObject obj);
}

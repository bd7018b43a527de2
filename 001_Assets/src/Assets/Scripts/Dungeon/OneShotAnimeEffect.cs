/*
 * Plays one named SpriteStudio animation on a part root under this object; when it ends, the
 * animation jumps to its "_end" label and pauses there. If the link-prefab component is disabled,
 * ShowAnimation only enables it, and Update then polls GetComponentInChildren every frame until a
 * part root appears and starts playback. DestroyAnimation removes the part root and disables the
 * link prefab, so a later ShowAnimation goes through the same path again. The optional callback
 * can veto the end handling by returning false.
 */
using System;
using UnityEngine;

public class OneShotAnimeEffect : MonoBehaviour
{
  [SerializeField]
  private Script_SpriteStudio_LinkPrefab _linkPrefab;
  [SerializeField]
  private Script_SpriteStudio_PartsRoot _partsRoot;
  [SerializeField]
  private string _animationName;
  private int _animationIndex;
  /// <summary>
  /// Returns false to stop the jump to "_end"; when null, the end handling always runs.
  /// </summary>
  private Func<bool> _playEndCallback;

  public void ShowAnimation(string animationName, Func<bool> playEndCallback)
  {
    this._animationName = animationName;
    this._playEndCallback = playEndCallback;
    if ((bool) (UnityEngine.Object) this._linkPrefab)
    {
      // Enabling is the only step taken here; playback then starts from Update once a part root is
      // found.
      if (!this._linkPrefab.enabled)
        this._linkPrefab.enabled = true;
      else if ((UnityEngine.Object) this._partsRoot != (UnityEngine.Object) null)
        this.AnimationPlay();
      else
        Debug.LogError((object) "partsRoot is null");
    }
    else if ((UnityEngine.Object) this._partsRoot != (UnityEngine.Object) null)
      this.AnimationPlay();
    else
      Debug.LogError((object) "LinkPrefab is null");
  }

  public void HideAnimation()
  {
    if (!(bool) (UnityEngine.Object) this._partsRoot)
      return;
    // Hides the part root without stopping it; AnimationPlay unhides it again.
    this._partsRoot.HideSetForce(true, false, false);
  }

  public void DestroyAnimation()
  {
    if ((bool) (UnityEngine.Object) this._linkPrefab)
    {
      // A disabled link prefab means nothing was created, so there is nothing to destroy.
      if (!this._linkPrefab.enabled)
        return;
      if ((bool) (UnityEngine.Object) this._partsRoot)
      {
        UnityEngine.Object.Destroy((UnityEngine.Object) this._partsRoot.gameObject);
        this._partsRoot = (Script_SpriteStudio_PartsRoot) null;
      }
      this._linkPrefab.enabled = false;
    }
    else
    {
      if (!(bool) (UnityEngine.Object) this._partsRoot)
        return;
      UnityEngine.Object.Destroy((UnityEngine.Object) this._partsRoot.gameObject);
      this._partsRoot = (Script_SpriteStudio_PartsRoot) null;
    }
  }

  private void Start()
  {
    // Replaces any serialized reference with the component on this same object.
    this._linkPrefab = this.GetComponent<Script_SpriteStudio_LinkPrefab>();
    if (!((UnityEngine.Object) this._linkPrefab == (UnityEngine.Object) null))
      return;
    Debug.LogError((object) "LinkPrefab is null");
  }

  private void Update()
  {
    // Polling stops once a part root is held and resumes after DestroyAnimation clears it.
    if (!((UnityEngine.Object) this._partsRoot == (UnityEngine.Object) null))
      return;
    this._partsRoot = this.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
    if ((UnityEngine.Object) this._partsRoot == (UnityEngine.Object) null)
      return;
    this.AnimationPlay();
  }

  private void AnimationPlay()
  {
    // The handler reads _animationIndex when it runs, so it uses the index set just below.
    this._partsRoot.FunctionPlayEnd = (Library_SpriteStudio.FunctionCallBackPlayEnd) (control =>
    {
      if (this._playEndCallback != null && !this._playEndCallback())
        return false;
      // Restarts the same animation at the "_end" label and pauses it at once, so it stays on that
      // frame.
      if (!this._partsRoot.AnimationPlay(this._animationIndex, 0, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, "_end", int.MinValue, string.Empty, int.MaxValue))
        Debug.LogError((object) "endAnimation fail");
      this._partsRoot.AnimationPause(true);
      return true;
    });
    this._animationIndex = this._partsRoot.AnimationGetIndexNo(this._animationName);
    // A negative index means the name was not found, and the part root's visibility is left as it
    // was.
    if (this._animationIndex < 0)
    {
      Debug.LogErrorFormat("animationName : {0} not found.", (object) this._animationName);
    }
    else
    {
      this._partsRoot.HideSetForce(false, false, false);
      if (this._partsRoot.AnimationPlay(this._animationIndex, 1, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue))
        return;
      Debug.LogError((object) "play fail");
    }
  }
}

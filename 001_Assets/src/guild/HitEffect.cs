/*
 * Each frame, looks for a SpriteStudio parts root among its children until one appears, then plays
 * animation on it.
 */
using UnityEngine;

public class HitEffect : MonoBehaviour {

    Script_SpriteStudio_PartsRoot	_PartsRoot;

	void Start () {
	
	}
	
	void Update () {
	
		// The search stops once a parts root is found, so AnimationPlay runs only once.
		if( _PartsRoot == null ) {
			_PartsRoot	= GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
			if( _PartsRoot != null ) {
				AnimationPlay();
			}
		}
	
	}

	private void	AnimationPlay()
	{
		_PartsRoot.FunctionPlayEnd = OnPlayEnd;

		
		if(_PartsRoot.AnimationPlay(0, 1, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue) == false) {
		}

	}

	/// <summary>
	/// Registered as the play-end callback; it always returns false.
	/// </summary>
	public bool	OnPlayEnd(GameObject objectControl)
	{
		return(false);
	}
}

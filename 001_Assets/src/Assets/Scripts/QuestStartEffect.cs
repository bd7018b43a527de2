/*
 * Plays the quest start animation with up to three member faces. Start requests each member's
 * character asset bundle, and every load callback stores its texture by slot and counts
 * completions. When all loads have finished, _canUpdate lets Update find the child animation root,
 * swap in the textures or hide empty face parts, attach the end callback and play. ShowAnimation
 * replaces the member list and replays an idle root, and OnDestroy unloads the stored textures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class QuestStartEffect : MonoBehaviour
{
	/// <summary>
	/// Texture slots in the animation root, one per member. Its length caps the member count at
	/// three.
	/// </summary>
	private static readonly int[] MemberTextureIndexes = new[]
	{
		0,
		1,
		2
	};
	
	private static readonly string[] CharaFacePartsNames = new[]
	{
		"face_banner1",
		"face_banner2",
		"face_banner3"
	};
	
	private const string QuestStartTextureResourcePath = "Textures/Characters/QuestStart/";
	
	[SerializeField]
	private Member[] _members;
	
	private readonly Texture2D[] _questStartTextures = new Texture2D[MemberTextureIndexes.Length];
	private Script_SpriteStudio_PartsRoot _partsRoot;
	private Action _playEndCallback;
	private bool _canUpdate;

	public void ShowAnimation(List<Member> members, Action playEndCallback)
	{
		var length = members.Count;
		// Trims the caller's own list in place. For example, 5 members leads to RemoveRange(3, 2).
		if (MemberTextureIndexes.Length < length)
		{
			var removeCount = length - MemberTextureIndexes.Length;
			length = MemberTextureIndexes.Length;
			members.RemoveRange(length, removeCount);
		}
		
		_members = members.ToArray();
        _playEndCallback = playEndCallback;

        if (_partsRoot != null && !_partsRoot.AnimationCheckPlay())
        {
            _partsRoot.AnimationPlay(0, 1);
        }
	}

	public void EraseAnimation()
	{
		if (_partsRoot != null)
		{
			Destroy(_partsRoot.gameObject);
			_partsRoot = null;
		}
	}
	
	void OnDisable()
	{
		
	}

    void Start()
    {
        _canUpdate = false;
		LoadMemberTextures();
    }

	void LoadMemberTextures()
	{
		var i = 0;
		var loadComplete = 0;
		foreach(var member in _members)
		{
			var charaId = member.MstCharaId;
			var jobId = member.MstJobId;
			var identifier = member.Identifier;
			
			// The loop index is copied so each callback writes to its own slot, not to the final
			// value of i.
			var index = i;
			AssetBundleManager.instance.loadAssetBundle((assetBundle) => 
			{
				// For example, identifier "a" with jobId 0 gives "quest_start-a-001", because the
				// job number is 1-based and zero-padded to three digits.
				var textureName = string.Format("quest_start-{0}-{1:000}", identifier, jobId + 1);
				var texture = assetBundle.Load(textureName, typeof(Texture2D)) as Texture2D;
				if (texture != null)
				{
					texture.wrapMode = TextureWrapMode.Clamp;
					_questStartTextures[index] = texture;
				}
				
				++loadComplete;
				// With no members, no callback ever runs, so _canUpdate stays false and Update
				// never starts the animation.
				_canUpdate = _members.Length <= loadComplete;
				return false;
			}, AssetBundleManager.ResourceType.CHARACTER, charaId, -1);
			++i;
		}
	}

    void Update()
    {
		// Retries each frame until the animation root exists as a child. After that, _partsRoot is
		// non-null and this setup runs only once.
		if (_canUpdate && _partsRoot == null)
		{
			_partsRoot = GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
			if (_partsRoot == null)
			{
				return;
			}
			MemberTextureSetup();
            _partsRoot.FunctionPlayEnd = control =>
            {
                if (_playEndCallback != null)
                {
                    _playEndCallback();
                }
                return true;
            };
            _partsRoot.AnimationPlay(0, 1);
        }
    }

    void MemberTextureSetup()
    {
		for(int i = 0 ; i < _questStartTextures.Length ; i ++)
		{	
			// A slot with no texture, from a failed load or fewer than three members, has its face
			// part hidden instead.
			if(_questStartTextures[i] == null)
			{
				HideSetSpriteParts(CharaFacePartsNames[i], true);
				continue;
			}
			else
			{
				_partsRoot.TextureChange(MemberTextureIndexes[i], _questStartTextures[i]);
			}	
		}
    }

	private void HideSetSpriteParts(string partsName, bool hideFlag)
	{
		var spriteStudioPartses = _partsRoot.GetComponentsInChildren<Script_SpriteStudio_Triangle2>();
		// Takes the first child triangle whose name matches exactly. No match leaves everything
		// visible.
		var spriteStudioParts = spriteStudioPartses.FirstOrDefault(part => part.name.Equals(partsName));
		if (spriteStudioParts != null)
		{
			spriteStudioParts.HideSetForce(hideFlag);
		}
	} 

	public void OnDestroy()
	{
		for(var i = 0; i < _questStartTextures.Length; ++i)
		{
			var texture = _questStartTextures[i];
			if (texture == null)
			{
				continue;
			}
			Resources.UnloadAsset(texture);
			_questStartTextures[i] = null;
		}
	}
	
	[Serializable]
	public class Member
	{
		/// <summary>
		/// Identifier and MstJobId form the texture name, and MstCharaId selects the asset bundle
		/// to load.
		/// </summary>
		public string Identifier;
		public int MstJobId;
		public int MstCharaId;
	}
}

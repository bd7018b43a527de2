// Stand-in for the SpriteStudio 5 player for Unity (a renderer, not rebuilt): the root of a played animation.
// There is no animation data: an animation that is played (not as an endless loop) ends at the root's next Update
// and calls FunctionPlayEnd; when that answers false the control object (the LinkPrefab holding this root, or the
// root itself) is destroyed, as in SpriteStudio. An endless loop (TimesPlay 0) plays until stopped.
// Every animation name asked for gets an index of its own. Textures, hiding and color blending are held.
using System.Collections.Generic;
using UnityEngine;

public class Script_SpriteStudio_PartsRoot : MonoBehaviour
{
	public enum PlayStyle
	{
		NO_CHANGE = -1,
		NORMAL = 0,
		PINGPONG,
	}

	/// <summary>モンスターのアニメーション番号(MonsterEffectの並びと同じ)</summary>
	public enum AnimeId
	{
		MOVE = 0,
		WAIT,
		ATTACK,
		SIDESTEP,
		DEAD,
	}

	/// <summary>
	/// 色の上書き(全体): 設定された演算と色を持つ
	/// </summary>
	public class ColorBlendOverwrite
	{
		private Library_SpriteStudio.KindColorOperation operation = Library_SpriteStudio.KindColorOperation.NON;
		private Color color = Color.white;

		public bool SetOverall(Library_SpriteStudio.KindColorOperation KindOperation, ref Color DataColor)
		{
			operation = KindOperation;
			color = DataColor;
			return true;
		}
	}

	/// <summary>
	/// テクスチャ×合成方法(4種)ごとのマテリアル: データがないので、使われた番号のものを作る
	/// </summary>
	public class MaterialTable
	{
		private static readonly string[] ShaderNames = new string[]
		{
			"Custom/SpriteStudio5/Mix",
			"Custom/SpriteStudio5/Add",
			"Custom/SpriteStudio5/Sub",
			"Custom/SpriteStudio5/Mul",
		};

		private List<Material> materials = new List<Material>();

		public Material this[int index]
		{
			get
			{
				while (materials.Count <= index)
				{
					materials.Add(new Material(Shader.Find(ShaderNames[materials.Count % ShaderNames.Length])));
				}
				return materials[index];
			}
		}
	}

	public Library_SpriteStudio.FunctionCallBackPlayEnd FunctionPlayEnd = null;
	public Library_SpriteStudio.AnimationInformationPlay[] ListInformationPlay = new Library_SpriteStudio.AnimationInformationPlay[0];
	public MaterialTable TableMaterial = new MaterialTable();

	internal GameObject InstanceGameObjectControl = null;

	private List<string> animationNames = new List<string>();
	private ColorBlendOverwrite colorBlendOverwrite = null;
	private int animationNo = 0;
	private int timesPlay = 1;
	private float rateSpeed = 1.0f;
	private bool isPlaying = false;
	private bool isPausing = false;
	private bool flagHideForce = false;

	void Update()
	{
		if (!isPlaying || isPausing)
		{
			return;
		}

		if (timesPlay == 0)
		{
			// 無限ループ
			return;
		}

		// アニメーションデータがないので、ここで再生し終わる
		isPlaying = false;

		if (FunctionPlayEnd != null)
		{
			GameObject control = ObjectControl();
			if (!FunctionPlayEnd(control))
			{
				Destroy(control);
			}
		}
	}

	private GameObject ObjectControl()
	{
		if (InstanceGameObjectControl != null)
		{
			return InstanceGameObjectControl;
		}
		Transform parent = transform.parent;
		if (parent != null && parent.GetComponents<Script_SpriteStudio_LinkPrefab>().Length > 0)
		{
			return parent.gameObject;
		}
		return gameObject;
	}

	/// <summary>
	/// 再生を始める(引数-1/0.0f/NO_CHANGEは「変えない」)
	/// </summary>
	public bool AnimationPlay(int No = -1, int TimesPlay = -1, int FrameInitial = -1, float RateSpeed = 0.0f,
			PlayStyle KindStylePlay = PlayStyle.NO_CHANGE, string LabelStart = "", int FrameOffsetStart = int.MinValue,
			string LabelEnd = "", int FrameOffsetEnd = int.MaxValue)
	{
		if (No < -1)
		{
			return false;
		}
		if (No >= 0)
		{
			animationNo = No;
		}
		if (TimesPlay >= 0)
		{
			timesPlay = TimesPlay;
		}
		if (RateSpeed != 0.0f)
		{
			rateSpeed = RateSpeed;
		}

		isPlaying = true;
		isPausing = false;
		return true;
	}

	public bool AnimationStop()
	{
		isPlaying = false;
		isPausing = false;
		return true;
	}

	public bool AnimationPause(bool FlagSwitch)
	{
		if (!isPlaying)
		{
			return false;
		}
		isPausing = FlagSwitch;
		return true;
	}

	public bool AnimationCheckPlay()
	{
		return isPlaying;
	}

	/// <summary>
	/// アニメーション名の番号: 初めての名前には新しい番号を振る
	/// </summary>
	public int AnimationGetIndexNo(string Name)
	{
		int index = animationNames.IndexOf(Name);
		if (index >= 0)
		{
			return index;
		}

		animationNames.Add(Name);
		Library_SpriteStudio.AnimationInformationPlay[] list = new Library_SpriteStudio.AnimationInformationPlay[animationNames.Count];
		for (int i = 0; i < list.Length; i++)
		{
			list[i] = new Library_SpriteStudio.AnimationInformationPlay();
			list[i].Name = animationNames[i];
		}
		ListInformationPlay = list;
		return animationNames.Count - 1;
	}

	public void HideSetForce(bool FlagSwitch, bool FlagSetChild = false, bool FlagSetInstance = false)
	{
		flagHideForce = FlagSwitch;
	}

	/// <summary>
	/// テクスチャを差し替える(そのテクスチャ番号の4つのマテリアル)
	/// </summary>
	public bool TextureChange(int Index, Texture2D DataTexture)
	{
		if (Index < 0 || DataTexture == null)
		{
			return false;
		}
		for (int i = 0; i < 4; i++)
		{
			TableMaterial[Index * 4 + i].mainTexture = DataTexture;
		}
		return true;
	}

	public ColorBlendOverwrite DataGetColorBlendOverwrite()
	{
		if (colorBlendOverwrite == null)
		{
			colorBlendOverwrite = new ColorBlendOverwrite();
		}
		return colorBlendOverwrite;
	}
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スキルを使った時のカットイン
/// パーティの並びごとに立ち絵を読んでおき、使ったキャラクターの立ち絵とスキル名を表示する
/// </summary>
public class SkillCutIn : MonoBehaviour
{
	/// <summary>
	/// カットインの引数
	/// </summary>
	public class Args
	{
		public Args(int index, int mstCharaId, int jobId, string skillName, bool isAbility)
		{
			Index = index;
			MstCharaId = mstCharaId;
			JobId = jobId;
			SkillName = skillName;
			IsAbility = isAbility;
		}

		/// <summary>パーティの並び</summary>
		public int Index { get; private set; }

		/// <summary>キャラクター</summary>
		public int MstCharaId { get; private set; }

		/// <summary>ジョブ</summary>
		public int JobId { get; private set; }

		/// <summary>スキル名</summary>
		public string SkillName { get; private set; }

		/// <summary>ジョブの能力か（false は装備・固有スキル）</summary>
		public bool IsAbility { get; private set; }
	}

	/// <summary>
	/// 立ち絵の元（パーティの並びごとに複製する）
	/// </summary>
	[SerializeField]
	private RawImage _standImage;

	/// <summary>
	/// スキル名
	/// </summary>
	[SerializeField]
	private Text _skillNameText;

	/// <summary>
	/// ジョブの能力の時に表示する
	/// </summary>
	[SerializeField]
	private GameObject _abilityMark;

	/// <summary>
	/// 表示時間(秒)
	/// </summary>
	[SerializeField]
	private float _displayTime = 1.5f;

	/// <summary>
	/// パーティの並び → 立ち絵
	/// </summary>
	private readonly Dictionary<int, RawImage> _standImages = new Dictionary<int, RawImage>();

	/// <summary>
	/// 立ち絵を読む
	/// </summary>
	public void LoadStandCharaImage(int index, int charaInfoId, int jobId)
	{
		RawImage image;
		if (!_standImages.TryGetValue(index, out image))
		{
			image = (RawImage)Instantiate(_standImage);
			image.transform.SetParent(_standImage.transform.parent, false);
			_standImages.Add(index, image);
		}
		image.gameObject.SetActive(false);
		AssetBundleUtility.setCharacterStandImage(image, charaInfoId, jobId, true);
	}

	/// <summary>
	/// 表示内容を設定する
	/// </summary>
	public void Initialize(Args args)
	{
		_standImage.gameObject.SetActive(false);
		foreach (var pair in _standImages)
		{
			pair.Value.gameObject.SetActive(pair.Key == args.Index);
		}
		_skillNameText.text = args.SkillName;
		_abilityMark.SetActive(args.IsAbility);
	}

	/// <summary>
	/// カットインを表示して、表示時間の後に隠す
	/// </summary>
	public void Play()
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(HideCoroutine());
	}

	private IEnumerator HideCoroutine()
	{
		yield return new WaitForSeconds(_displayTime);
		gameObject.SetActive(false);
	}
}

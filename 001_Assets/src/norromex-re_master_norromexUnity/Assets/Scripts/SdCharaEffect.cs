/*
 * Drives a battle character's SpriteStudio animations and its floating damage and heal numbers.
 * Initialize requests the character texture from an asset bundle. Update waits until both that
 * texture and a child PartsRoot exist, swaps the texture in, and starts the looping default motion
 * (Wait, or Walk while walking). Public actions such as Attack or Damage start a one-shot motion
 * and may store an end callback. When that motion ends, OnAnimeEnd sets _animeEnd, and the next
 * Update restores the default motion and runs the callback once. Dead blocks that recovery until
 * another non-Dead motion is set.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SdCharaEffect : MonoBehaviour
{
    private const string SdCharaTextureResourcePath = "Textures/Characters/Sd/";

    [SerializeField]
    private int _charaId;

    /// <summary>
    /// ジョブ
    /// </summary>
    [SerializeField]
    private int _jobId;

    /// <summary>
    /// テクスチャ
    /// </summary>
    [SerializeField]
    private Texture2D _texture;

    /// <summary>
    /// 現在のモーション種類
    /// </summary>
    [SerializeField]
    private AnimationType _nowMotion;

    /// <summary>
    /// ダメージ表示ルートトランスフォーム
    /// </summary>
    public Transform DamageEffectRootTransform;

    /// <summary>
    /// ダメージ表示プレハブ
    /// </summary>
    [SerializeField]
    private NumberEffect _numberEffectPrefab;

    /// <summary>
    /// スプライトスタジオ
    /// </summary>
    private Script_SpriteStudio_PartsRoot _spriteStudioRoot;

    private Vector3 _originPosition;

    /// <summary>
    /// アニメーション終了通知
    /// </summary>
    private bool _animeEnd;

    /// <summary>
    /// 終了時通知
    /// </summary>
    private System.Action _onEndCallback;

    /// <summary>
    /// defaultアニメを復帰させるか
    /// </summary>
    private bool _recoveryDefaultMotion = true;

    /// <summary>
    /// 歩き判定
    /// </summary>
    private bool _walking = false;
    /// <summary>
    /// Setting this while the current motion counts as ended switches between Walk and Wait at
    /// once; a looping default always counts as ended. During a one-shot motion, the value is only
    /// stored and takes effect when that motion ends.
    /// </summary>
    public bool Walking
    {
        get
        {
            return _walking;
        }
        set
        {
            _walking = value;

            if (_animeEnd)
            {
                SetDefaultMotion();
            }
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(int charaId, int jobId)
    {
        //二重実行ならスルー
        if (_spriteStudioRoot != null)
        {
            // A found PartsRoot means setup already finished, so repeated calls are ignored.
            // Before that point, a second call starts another texture load.
            return;
        }

        //不正な値ならなし
        if (charaId <= 0 || jobId <= 0)
        {
            // A character or job id of zero or below removes the whole GameObject.
            Destroy(this.gameObject);
            return;
        }

        _charaId = charaId;
        _jobId = jobId;

        //ダウンロードテクスチャから読み込み
        LoadSdCharaTexture(charaId, jobId);
    }

    /// <summary>
    /// 各キャラSDダウンロード
    /// </summary>
    private void LoadSdCharaTexture(int charaId, int jobId)
    {
        // The job number is shifted by one in the texture name: charaId 12 with jobId 3 loads
        // sd_cha_12_4.
        var charaTextureName = String.Format("sd_cha_{0}_{1:D}", charaId, jobId + 1);

        AssetBundleManager.instance.loadAssetBundle(
          (assetBundle) =>
          {
              // Runs when the CHARACTER bundle for charaId is loaded. Setting _texture here is
              // what lets Update begin setup.
              _texture = assetBundle.Load(charaTextureName, typeof(Texture2D)) as Texture2D;

              if (_texture == null)
              {
              }
              return false;
          }, AssetBundleManager.ResourceType.CHARACTER, charaId);
    }

    /// <summary>
    /// テクスチャ切り替え
    /// </summary>
    private void TextureChange(Script_SpriteStudio_PartsRoot partsRoot)
    {
        // Replaces texture slot 1 of the SpriteStudio parts with the downloaded texture.
        if (!partsRoot.TextureChange(1, _texture))
        {
        }
    }

    private void Start()
    {
        _originPosition = transform.localPosition;
    }

    private void Update()
    {
        // Setup waits for the texture as well as the PartsRoot, so the default motion starts only
        // after the downloaded texture has been applied.
        if (_spriteStudioRoot == null
         && null != _texture)
        {
            _spriteStudioRoot = GetComponentInChildren<Script_SpriteStudio_PartsRoot>();

            if (_spriteStudioRoot != null)
            {
                TextureChange(_spriteStudioRoot);
                // OnAnimeEnd is registered before the first motion, so every later motion end is
                // reported.
                _spriteStudioRoot.FunctionPlayEnd = OnAnimeEnd;

                SetDefaultMotion();
            }
        }

        if (_animeEnd)
        {
            if (_recoveryDefaultMotion)
            {
                SetDefaultMotion();
                // Must follow SetDefaultMotion, which sets _animeEnd back to true for the looping
                // default. Clearing it afterwards stops this block from repeating every frame.
                _animeEnd = false;
            }

            if (_onEndCallback != null)
            {
                // Cleared before the call, so it runs once, and a callback that starts a new
                // action can store its own callback.
                var callback = _onEndCallback;
                _onEndCallback = null;
                callback();
            }
        }
    }

    /// <summary>
    /// モーションを設定する
    /// </summary>
    private void SetMotion(AnimationType nowMotion, System.Boolean loop)
    {
        // Before setup, no motion plays and _nowMotion keeps its old value.
        if (_spriteStudioRoot == null)
        {
            return;
        }

        _animeEnd = false;

        // Asking for the motion that is already current does not restart it; only the flags below
        // are updated.
        if (_nowMotion != nowMotion)
        {
            if (!_spriteStudioRoot.AnimationPlay(
                    (Int32)nowMotion,
                    loop ? 0 : 1,
                    0,
                    1.0f,
                    Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
                    String.Empty,
                    System.Int32.MinValue,
                    String.Empty,
                    System.Int32.MaxValue))
            {
            }
            _nowMotion = nowMotion;
        }

        // Any motion except Dead turns the return to the default motion back on, so after Dead,
        // Resurrection or an attack lets the character idle again.
        if (_nowMotion != AnimationType.Dead)
        {
            _recoveryDefaultMotion = true;
        }

        //常時再生がわかりやすいように
        if (loop)
        {
            // A looping motion is marked ended at once. This lets the Walking setter switch it
            // directly and lets Update run a pending callback on the next frame.
            _animeEnd = true;
        }
    }

    private bool OnAnimeEnd(GameObject contGameObject)
    {
        // The end of Dead is ignored, so the character stays in its death pose and Update runs no
        // end callback for it.
        if (_nowMotion != AnimationType.Dead)
        {
            _animeEnd = true;
        }
        return true;
    }

    /// <summary>
    /// かっこよく立つモーションを設定
    /// </summary>
    private void SetDefaultMotion()
    {
        SetMotion(_walking ? AnimationType.Walk : AnimationType.Wait, true);
    }

    //ここから　直接呼ばれるメソッド

    /// <summary>
    /// 攻撃
    /// </summary>
    public void Attack(int attackType, Action onAttackEndAction)
    {
        //動作終了後
        SetMotion(AnimationType.Attack1, false);
        // The callback is stored after SetMotion, and Update runs it when Attack1 ends. A second
        // Attack before then replaces the earlier callback.
        _onEndCallback = onAttackEndAction;
    }

    /// <summary>
    /// 攻撃演出に合わせて、SE再生
    /// </summary>
    /// <param name="hitEffectType"></param>
    public static void PlayAttackSe(int hitEffectType)
    {
        AudioManager.SE_TYPE_QUEST seType;
        // Maps the hit effect type to a weapon sound: 0 sword, 1 spear, 2 gun, 3 bow, 4 staff. Any
        // other value, including negatives, plays the bare-hand sound.
        switch (hitEffectType)
        {
            case 0:
                seType = AudioManager.SE_TYPE_QUEST.NORMAL_ATTACK_SWORD;
                break;
            case 1:
                seType = AudioManager.SE_TYPE_QUEST.NORMAL_ATTACK_SPEAR;
                break;
            case 2:
                seType = AudioManager.SE_TYPE_QUEST.NORMAL_ATTACK_GUN;
                break;
            case 3:
                seType = AudioManager.SE_TYPE_QUEST.NORMAL_ATTACK_BOW;
                break;
            case 4:
                seType = AudioManager.SE_TYPE_QUEST.NORMAL_ATTACK_STAFF;
                break;
            default:
                seType = AudioManager.SE_TYPE_QUEST.NORMAL_ATTACK_HAND;
                break;
        }

        MonoSingleton<AudioManager>.instance.PlayQuestSE(seType, false);
    }

    /// <summary>
    /// スキル攻撃
    /// </summary>
    public void SkillAttack(Action onAttackEndAction)
    {
        //SEは外部
        SetMotion(AnimationType.Attack2, false);
        // Same flow as Attack but with Attack2; the caller plays the sound.
        _onEndCallback = onAttackEndAction;
    }

    /// <summary>
    /// ダメージ
    /// </summary>
    public void Damage(int damage, bool damageVisible = true)
    {
        // A dead character keeps its pose and plays no damage sound, but the number is still shown
        // unless damageVisible is false.
        if (_nowMotion != AnimationType.Dead)
        {
            SetMotion(AnimationType.Back, false);
            MonoSingleton<AudioManager>.instance.PlayQuestSE(AudioManager.SE_TYPE_QUEST.DAMAGED, false);
        }

        if (!damageVisible)
        {
            return;
        }

        var damageNumObj = (NumberEffect)Instantiate(_numberEffectPrefab);
        var rectTransform = damageNumObj.GetComponent<RectTransform>();
        rectTransform.SetParent(DamageEffectRootTransform, false);

        // Positive damage is passed to Initialize as a red number. Zero or negative damage uses
        // the boolean overload of Initialize instead of passing the value.
        if (0 < damage)
        {
            damageNumObj.Initialize(NumberEffect.NumColor.Red, damage, 0);
        }
        else
        {
            damageNumObj.Initialize(NumberEffect.NumColor.Red, true);
        }
    }

    /// <summary>
    /// ダメージ
    /// </summary>
    public void Damage(int[] damages)
    {
        if (_nowMotion != AnimationType.Dead)
        {
            SetMotion(AnimationType.Back, false);
            MonoSingleton<AudioManager>.instance.PlayQuestSE(AudioManager.SE_TYPE_QUEST.DAMAGED, false);
        }

        // Numbers are spawned by a coroutine, while the motion and sound play once for the whole
        // array.
        StartCoroutine(CreateDamageNumEffectCoroutine(DamageEffectRootTransform, damages));
    }

    //コルーチンで、時間をずらす
    private IEnumerator CreateDamageNumEffectCoroutine(Transform parentTransform, int[] damages)
    {
        for (var i = 0; i < damages.Length; ++i)
        {
            var damageNumObj = (NumberEffect)Instantiate(_numberEffectPrefab);
            var rectTransform = damageNumObj.GetComponent<RectTransform>();
            rectTransform.SetParent(parentTransform, false);

            var damage = damages[i];
            if (0 < damage)
            {
                damageNumObj.Initialize(NumberEffect.NumColor.Red, damage, 0);
            }
            else
            {
                damageNumObj.Initialize(NumberEffect.NumColor.Red, true);
            }

            // Spaces hits 0.233 s apart, so three damages appear at about 0, 0.233 and 0.466 s. An
            // empty array shows no number.
            yield return new WaitForSeconds(0.233f);
        }
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public void Dead()
    {
        SetMotion(AnimationType.Dead, false);
        // Set after SetMotion so recovery stays off even when SetMotion returned early before
        // setup.
        _recoveryDefaultMotion = false;
    }

    /// <summary>
    /// ダメージ終了時
    /// </summary>
    public void WaitMotion()
    {
        // Writes the field rather than the Walking property, so the default motion is chosen once,
        // as Wait.
        _walking = false;
        SetDefaultMotion();
    }

    /// <summary>
    /// HP回復演出
    /// </summary>
    public void Heal(int healHp)
    {
        var healNumObj = (NumberEffect)Instantiate(_numberEffectPrefab);
        var rectTransform = healNumObj.GetComponent<RectTransform>();
        rectTransform.SetParent(DamageEffectRootTransform, false);

        // A heal shows a green number and plays the recovery sound without changing the motion.
        healNumObj.Initialize(NumberEffect.NumColor.Green, healHp, 0);

        MonoSingleton<AudioManager>.instance.PlayQuestSE(AudioManager.SE_TYPE_QUEST.HP_RECOVERY, false);
    }

    /// <summary>
    /// 勝利
    /// </summary>
    public void Win()
    {
        // Win and Resurrection are one-shot motions; when they end, Update returns to the default
        // motion.
        SetMotion(AnimationType.Win, false);
    }

    /// <summary>
    /// 復活
    /// </summary>
    public void Resurrection()
    {
        SetMotion(AnimationType.Resurrection, false);
    }

    /// <summary>
    /// Declaration order sets the animation index that SetMotion passes, from Attack1 as 0 to Win
    /// as 7, so it has to follow the SpriteStudio animation list.
    /// </summary>
    private enum AnimationType
    {
        Attack1,
        Attack2,

        Back,
        Dead,
        Resurrection,
        Wait,
        Walk,
        Win,
    }
}

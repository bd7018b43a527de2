/*
 * Plays a monster's SpriteStudio animations, sounds and damage numbers in the quest view.
 * Initialize records tribe, tint and scale, and picks Move as the first motion when engaging.
 * Update polls each frame until a SpriteStudio root appears among the children with play data
 * ready; it then hooks the play-end callback, starts the first motion and applies the tint as a
 * multiply blend. Attack and Damage switch motions and play sounds. The play-end callback only
 * raises a flag, and the next Update returns to the looping Wait motion, unless a death turned
 * that off, and then runs any pending attack callback once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonsterEffect : MonoBehaviour
{
	private Script_SpriteStudio_PartsRoot _spriteStudioRoot = null;

	/// <summary>
	/// Each value is cast to int and passed to AnimationPlay as the animation index, so the order
	/// of the members matters.
	/// </summary>
	private enum AnimationType
	{
		Move,
		Wait,
		Attack,
		SideStep,
		Dead,
      DeadBoss,
	};
	private AnimationType _firstMotion = AnimationType.Wait;
	[SerializeField]
	private AnimationType _nowMotion = AnimationType.Wait;
    [SerializeField]
    private Library_SpriteStudio.KindColorOperation _kindOperation;

	[SerializeField]
	private Color _color = Color.white;

    public Transform DamageEffectRootTransform;
    [SerializeField]

	private NumberEffect _numberEffectPrefab;

	private Script_SpriteStudio_PartsRoot.ColorBlendOverwrite _colorBlendOverwrite;
	int _scale = 0;

	/// <summary>
	/// Cleared by every death path so the death pose stays rather than returning to Wait.
	/// </summary>
	private bool _recoveryDefaultMotion = true;

	public int Tribe { get; private set; }

	/// <summary>
	/// Does nothing once the SpriteStudio root has been found, so it only takes effect if called
	/// before the Update that finds it.
	/// </summary>
	public void Initialize( int tribe, Color color, Vector3 scale, bool isEngage )
	{
		if ( this._spriteStudioRoot != null ) {
			return;
		}

		this.Tribe = tribe;
		this._color = color;
		base.transform.localScale = scale;

		if ( isEngage == true ) {
			this._firstMotion = AnimationType.Move;
			MonoSingleton<AudioManager>.instance.PlayMonsterSE( AudioManager.SE_TYPE_MONSTER.MOVE, this.Tribe );
		}
	}

	private void Start()
	{
		base.transform.localPosition = new Vector3( -160.0f, 0.0f, 0.0f );
	}

	private void Update()
	{
		if ( this._spriteStudioRoot == null ) {
			this._spriteStudioRoot = GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
			if ( this._spriteStudioRoot != null ) {
				//初回描画が終了するまでまつ
				var infomations = this._spriteStudioRoot.ListInformationPlay;
				// No play data yet means the first draw has not finished; clearing the root makes
				// the next frame search again.
				if ( infomations == null ) {
					this._spriteStudioRoot = null;
					return;
				}

				this._spriteStudioRoot.FunctionPlayEnd = OnAnimeEnd;
				this.SetMotion( this._firstMotion, false, true );


				this._colorBlendOverwrite = this._spriteStudioRoot.DataGetColorBlendOverwrite();
				this._colorBlendOverwrite.SetOverall( Library_SpriteStudio.KindColorOperation.MUL, ref this._color );
			}
		}

		// The flag is reset only while recovery is on, so after a death it stays set and this
		// block runs on every later frame.
		if ( this._animeEnd == true ) {
			if ( this._recoveryDefaultMotion == true ) {
				this.SetDefaultMotion();
				this._animeEnd = false;
			}
			if ( this._onEndCallback != null ) {
				// The callback is cleared before it is invoked, so a callback that starts another
				// Attack keeps the new callback it registers.
				var callback = this._onEndCallback;
				this._onEndCallback = null;
				callback();
			}
		}
	}

	/// <summary>
	/// The same motion is not restarted unless force is set. Looping passes a play count of 0 and
	/// one-shot passes 1; the result of AnimationPlay is ignored.
	/// </summary>
	private void SetMotion( AnimationType nowMotion, bool loop, bool force = false )
	{
		if ( this._spriteStudioRoot == null )
			return;

		if ( this._nowMotion != nowMotion || force == true ) {
			if ( !this._spriteStudioRoot.AnimationPlay( (int)nowMotion, loop == true ? 0 : 1, 0, 1.0f ) ) {
			}
			this._nowMotion = nowMotion;
		}
	}

	private bool _animeEnd = false;
	private System.Action _onEndCallback;

	/// <summary>
	/// Called by SpriteStudio when a play ends; it only raises the flag so the real work happens in
	/// Update.
	/// </summary>
	private bool OnAnimeEnd( GameObject contGameObject )
	{
		this._animeEnd = true;
		return true;
	}

	private void SetDefaultMotion()
	{
		this.SetMotion( AnimationType.Wait, true );
	}

	/// <summary>
	/// 攻撃アニメ
	/// </summary>
	public void Attack( System.Action onAttackEndAction )
	{
		this.SetMotion( AnimationType.Attack, false );
		MonoSingleton<AudioManager>.instance.PlayMonsterSE( AudioManager.SE_TYPE_MONSTER.ATTACK, this.Tribe );
		this._onEndCallback = onAttackEndAction;
	}

	/// <summary>
	/// 食らいエフェクト
	/// </summary>
	/// <param name="damage"></param>
	public void Damage( int damage, int damageExtra, bool isDead )
	{
		if ( isDead == true ) {
			this.SetMotion( AnimationType.Dead, false );
			this._recoveryDefaultMotion = false;
			MonoSingleton<AudioManager>.instance.PlayMonsterSE( AudioManager.SE_TYPE_MONSTER.DEAD, this.Tribe );
		} else {
			this.SetMotion( AnimationType.SideStep, false );
			MonoSingleton<AudioManager>.instance.PlayMonsterSE( AudioManager.SE_TYPE_MONSTER.DAMAGED, this.Tribe );
		}

       
        // Each call spawns one number under DamageEffectRootTransform without keeping world
        // position; damage of zero or less uses the other Initialize overload.
        var NumberEffect = ( NumberEffect )UnityEngine.Object.Instantiate( this._numberEffectPrefab );
		var rectTransform = NumberEffect.GetComponent<RectTransform>();
        rectTransform.SetParent( this.DamageEffectRootTransform, false);


		if ( 0 < damage ) {
			NumberEffect.Initialize( NumberEffect.NumColor.Red, damage, damageExtra );
		} else {
			NumberEffect.Initialize( NumberEffect.NumColor.Red, true );
		}
    
	}

	/// <summary>
	/// 複数ダメージ
	/// </summary>
	/// <param name="damages"></param>
	/// <param name="isDead"></param>
	public void Damage(int[] damages, bool isDead)
	{
			if (isDead == true)
			{
					this.SetMotion(AnimationType.Dead, false);
					this._recoveryDefaultMotion = false;
					MonoSingleton<AudioManager>.instance.PlayMonsterSE(AudioManager.SE_TYPE_MONSTER.DEAD, this.Tribe);
			}
			else
			{
					this.SetMotion(AnimationType.SideStep, false);
					MonoSingleton<AudioManager>.instance.PlayMonsterSE(AudioManager.SE_TYPE_MONSTER.DAMAGED, this.Tribe);
			}
		// Numbers appear 0.1 s apart, e.g. three hits finish spawning 0.2 s after the first. Like
		// any Unity coroutine it stops if this object is disabled or destroyed.
		StartCoroutine(CreateDamageNumEffectCoroutine( this.DamageEffectRootTransform, damages));

	}
	IEnumerator CreateDamageNumEffectCoroutine(Transform parentTransform, int[] damages)
	{
		for (var index = 0; index < damages.Length; index++)
		{
			var damageNumObj = (NumberEffect)UnityEngine.Object.Instantiate(this._numberEffectPrefab);
			var rectTransform = damageNumObj.GetComponent<RectTransform>();
			rectTransform.SetParent(parentTransform, false);
			var damage = damages[index];
			if (0 < damage)
			{
				damageNumObj.Initialize(NumberEffect.NumColor.Red, damage, 0);
			}
			else
			{
				damageNumObj.Initialize(NumberEffect.NumColor.Red, true);
			}
			yield return new WaitForSeconds(0.1f);
		}
		yield break;
	}

	/// <summary>
	/// Switches to the death pose without a sound or a number, and keeps that pose.
	/// </summary>
	public void Dead()
	{
		this.SetMotion( AnimationType.Dead, false );
		this._recoveryDefaultMotion = false;
	}

	public void Wait()
	{
		this.SetMotion( AnimationType.Wait, true );
	}
}

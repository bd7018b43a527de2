/*
 * Drives the quest screen's visuals: party and monster sprites, hit effects, treasure and trap
 * animations, and the scrolling floor and background. Start takes the displayed quest from
 * QuestManager and sets up party sprites, status icons and cut-in portraits before starting the
 * floor. Battle methods play the actor's animation, and in its callback apply damage or healing to
 * the target, spawn hit effects and refresh life bars and icons through QuestMenuManager.
 * OnQuestEffect dispatches non-battle effects by QuestEffectArgs.EffectType. _quest,
 * _monsterEffect and _passingCharaEffect are shared state that later calls depend on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Common.App;
using QuaviRex.DataModel.Master;
using UnityEngine;
using Skill = QuaviRex.DataModel.Master.Skill;

/// <summary>
/// クエストエフェクト コントローラー
/// </summary>
public class QuestEffectController : MonoBehaviour
{
    /// <summary>
    /// Party members use the first three entries (InitializeStatusIcons); the enemy uses the last
    /// entry (EncountEnemy and the win path of AttackPartyToMonster).
    /// </summary>
    [SerializeField]
    private StatusIcon[] _statusIcons = new StatusIcon[4];
    [SerializeField]
    private QuestMenuManager _questMenuManager;
    [SerializeField]
    private Script_SpriteStudio_DrawManagerView _stageEffectView;
    [SerializeField]
    private Script_SpriteStudio_DrawManagerView _preSceneEffectView;
    [SerializeField]
    private Animation _stageFloor;
    [SerializeField]
    private Animation _bgObj;
    [SerializeField]
    private SdCharaEffect _sdCharaPrefab;
    [SerializeField]
    private MonsterEffect[] _monsterPrefabs;
    [SerializeField]
    private TreasureEffect _treasureEffectPrefab;
    [SerializeField]
    private TreasureEffect _trapEffectPrefab;
    /// <summary>
    /// Indexed by party slot; the attacker and target indices passed to the battle methods index
    /// this array directly.
    /// </summary>
    [SerializeField]
    private SdCharaEffect[] _charaEffects;
    /// <summary>
    /// Only the last entry is used, as the monster's damage root.
    /// </summary>
    [SerializeField]
    private Transform[] _damageEffectRoots;
    [SerializeField]
    private SkillCutIn _skillCutIn;

    /// <summary>
    /// The current monster; LoadSsAnimeMonster destroys and replaces it, and the methods that check
    /// it do nothing without one.
    /// </summary>
    private MonsterEffect _monsterEffect;
    /// <summary>
    /// At most one passing character exists; it is destroyed when replaced or when its walk-off
    /// tween completes.
    /// </summary>
    private SdCharaEffect _passingCharaEffect;
    private Quest _quest;

    /// <summary>
    /// Cached so the floor and background can be paused and resumed by changing speed instead of
    /// stopping.
    /// </summary>
    private AnimationState _stageFloorAnimeState;
    private AnimationState _bgObjAnimeState;

    /// <summary>
    /// Caching here lets PauseStageFloor work even before PlayStageFloor has run.
    /// </summary>
    public void Awake()
    {
        _stageFloorAnimeState = _stageFloor["StageFloor"];
        _bgObjAnimeState = _bgObj["StageBgObj"];
    }

    /// <summary>
    /// A hit effect type is an index into this table. Per the BattleEventArgs comments, 0 to 4 are
    /// the weapon effects and 6 is the impact used for no weapon and traps; 8 is the cure effect
    /// used for heals. Any other index yields no effect.
    /// </summary>
    static readonly string[] EffectPrefabPath = {
        "SpriteStudio/HitEffect/sword_eff/sword_eff_Control",
        "SpriteStudio/HitEffect/eff_spear/eff_spear_Control",
        "SpriteStudio/HitEffect/eff_gunshot/eff_gunshot_Control",
        "SpriteStudio/HitEffect/eff_arrow/eff_arrow_Control",
        "SpriteStudio/HitEffect/eff_magic/eff_magic_Control",
        "SpriteStudio/HitEffect/eff_claw/eff_claw_Control",
        "SpriteStudio/HitEffect/eff_smash/eff_smash_Control",
        "SpriteStudio/HitEffect/eff_smog/eff_smog_Control",
        "SpriteStudio/cure_effect/cure_effect_Control"
    };

    private void Start()
    {
        // If there is no displayed quest, _quest stays null and nothing is initialized or
        // subscribed.
        var quest = QuestManager.GetDisplayQuest();
        _quest = quest;
        if (quest == null)
        {
            return;
        }

        // These setup steps all read _quest.PartyMembers, so _quest must be assigned before them.
        InitializeSdChara();

        InitializeStatusIcons();

        // パーティのスキルカットイン用立ち絵を読む
        InitializeSkillCutinImage();

        PlayStageFloor();

        // The handler is removed again in OnDestroy.
        quest.QuestEffectEvent += QuestOnQuestEffectEvent;
    }

    private void InitializeSdChara()
    {
        var party = _quest.PartyMembers;
        // Every sprite slot is initialized: with a party of 2 and 3 slots, the third slot gets (0,
        // 0).
        for (var i = 0; i < _charaEffects.Length; i++)
        {
            var sdChara = _charaEffects[i];
            if (i < party.Count)
            {
                var partyMember = party[i];
                sdChara.Initialize(partyMember.CharaInfoId, partyMember.JobId);
            }
            else
            {
                sdChara.Initialize(0, 0);
            }
        }
    }

    private void InitializeSkillCutinImage()
    {
        var party = _quest.PartyMembers;
        for (var i = 0; i < party.Count; i++)
        {
            var partyMember = party[i];
            _skillCutIn.LoadStandCharaImage(partyMember.Index, partyMember.CharaInfoId, partyMember.JobId);
        }
    }

    public void InitializeSdCharaForTutorial()
    {
        // Holds exactly three fixed character/job pairs, indexed by sprite slot, so _charaEffects
        // must not have more than three entries.
        var array = new Tuple<int, int>[] { new Tuple<int, int>(1, 1), new Tuple<int, int>(5, 1), new Tuple<int, int>(4, 1) };
        for (var i = 0; i < _charaEffects.Length; i++)
        {
            var sdChara = _charaEffects[i];
            sdChara.Initialize(array[i].Item1, array[i].Item2);
        }
    }

    private void InitializeStatusIcons()
    {
        var party = _quest.PartyMembers;
        // Covers a fixed three slots; icons past the party size are left untouched, and
        // _statusIcons needs at least three entries.
        for (var i = 0; i < 3; i++)
        {
            var statusIcon = _statusIcons[i];
            if (i < party.Count)
            {
                var partyMember = party[i];
                statusIcon.Initialize(partyMember.GetBuffStatus);
            }
        }
    }

    private void Update()
    {
    }

    public void OnDestroy()
    {
        // Unsubscribes only while the QuestManager singleton still exists and Start captured a
        // quest.
        if (SingletonMono<QuestManager>.Instance != null)
        {
            if (_quest != null)
            {
                _quest.QuestEffectEvent -= QuestOnQuestEffectEvent;
            }
        }
    }

    /// <summary>
    /// クエスト演出イベント
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="questEffectArgs"></param>
    private void QuestOnQuestEffectEvent(object sender, QuestEffectArgs questEffectArgs)
    {
    }

    /// <summary>
    /// エネミーを生成
    /// </summary>
    /// <param name="enemy">エネミー</param>
    /// <param name="isEngage">不意討ちならtrue</param>
    public void EncountEnemy(Enemy enemy, bool isEngage)
    {
        // The tribe is 1-based (see LoadSsAnimeMonster). If it is out of range, no new monster is
        // loaded and the current _monsterEffect is initialized again.
        LoadSsAnimeMonster(enemy.Tribe);

        _monsterEffect.Initialize(enemy.Tribe, enemy.Color, enemy.Scale, isEngage);
        _monsterEffect.DamageEffectRootTransform = _damageEffectRoots.Last();
        var statusIcon = _statusIcons.Last();
        statusIcon.Initialize(enemy.GetBuffStatus);

        // Once the enemy is shown, the party stops and the floor scroll pauses.
        ChangeCharactersMotionWait();

        PauseStageFloor();
    }

    /// <summary>
    /// 走らせるのをやめる
    /// </summary>
    public void ChangeCharactersMotionWait(bool forceUpdate = false)
    {
        foreach (var character in _charaEffects)
        {
            // Unity's bool conversion skips slots that are unassigned or destroyed.
            if (character)
            {
                // forceUpdate switches to the wait motion at once; otherwise only the Walking flag
                // is cleared.
                if (forceUpdate)
                {
                    character.WaitMotion();
                }
                else
                {
                    character.Walking = false;
                }
            }
        }
    }

    /// <summary>
    /// キャラ走らせる
    /// </summary>
    public void ChangeCharactersMotionWalk()
    {
        foreach (var character in _charaEffects)
        {
            if (character)
            {
                character.Walking = true;
            }
        }
    }

    /// <summary>
    /// フレンドの1体を読み込む
    /// </summary>
    public void LoadSsAnimeSdChara(int charaId, int jobId)
    {
        // Replacing a passing character destroys the old one first, so only one exists.
        if (_passingCharaEffect)
        {
            Destroy(_passingCharaEffect.gameObject);
            _passingCharaEffect = null;
        }

        var effect = _sdCharaPrefab;
        var instance = (SdCharaEffect)Instantiate(effect);
        instance.Initialize(charaId, jobId);
        // Parented under the stage effect view, like the monster, treasure and hit effects.
        instance.transform.SetParent(_stageEffectView.transform);
        _passingCharaEffect = instance;
    }

    /// <summary>
    /// モンスターを生成
    /// </summary>
    /// <param name="tribe"></param>
    public void LoadSsAnimeMonster(int tribe)
    {
        // Converts to a 0-based index: tribe 1 selects _monsterPrefabs[0], while 0 or anything
        // above Length returns and keeps the current monster.
        tribe--;
        if (tribe < 0 || _monsterPrefabs.Length <= tribe)
        {
            return;
        }

        if (_monsterEffect)
        {
            Destroy(_monsterEffect.gameObject);
            _monsterEffect = null;
        }

        var effect = _monsterPrefabs[tribe];
        var instance = (MonsterEffect)Instantiate(effect);
        instance.transform.SetParent(_stageEffectView.transform);
        _monsterEffect = instance;
    }

    /// <summary>
    /// クエスト残量があれば帰路へ、なければクエスト終了へ
    /// </summary>
    private void WinBattle()
    {
        // Reports the win first. If the quest has finished successfully, the finish screen follows
        // after about 3.67 seconds. Otherwise the party celebrates, walks on and the floor
        // resumes.
        _questMenuManager.OnBattleEnd(true);
        if (_quest.Finished && _quest.Result == QuestResult.Success)
        {
            StartCoroutine(DelayMethodCoroutine(3.66666675f, () =>
            {
                _questMenuManager.OnQuestFinish();
            }));
        }
        else
        {
            foreach (var character in _charaEffects)
            {
                if (character)
                {
                    character.Win();
                    character.Walking = true;
                }
            }

            PlayStageFloor();
        }
    }

    /// <summary>
    /// 戦闘不能、リザルト処理へ
    /// </summary>
    public void LoseBattle()
    {
        // Every sprite plays its death motion and the monster idles; two seconds later the finish
        // screen is opened.
        foreach (var character in _charaEffects)
        {
            if (character)
            {
                character.Dead();
            }
        }

        if (_monsterEffect)
        {
            _monsterEffect.Wait();
        }

        StartCoroutine(DelayMethodCoroutine(2f, () =>
        {
            _questMenuManager.OnQuestFinish();
        }));
    }

    /// <summary>
    /// エネミー攻撃
    /// </summary>
    /// <param name="targetParty">攻撃を受けるキャラ</param>
    /// <param name="hitEffectType">攻撃を受ける側の演出種別</param>
    /// <param name="damage">攻撃を受けるキャラが受けるダメージ</param>
    /// <param name="damages"></param>
    /// <param name="isAll">全体か True = 全体攻撃 False = 通常攻撃</param>
    /// <param name="isLose">敗北判定 True = 負け</param>
    public void AttackMonsterToParty(int targetParty, int hitEffectType, int damage, int[] damages, bool isAll,
        bool isLose, bool damageVisible)
    {
        // Does nothing without a monster. Damage is applied in the attack animation's callback so
        // the hits line up with it.
        if (_monsterEffect)
        {
            _monsterEffect.Attack(() =>
            {
                var attackedCharacter = _charaEffects[targetParty];
                // With no damages array, the single damage goes to targetParty. With isAll,
                // damages[i] goes to sprite i. Otherwise every entry hits targetParty, with one
                // staggered hit effect per entry.
                if (damages != null)
                {
                    if (isAll)
                    {
                        for (var i = 0; i < damages.Length; i++)
                        {
                            // ダメージ配列がキャラ数より長い場合は飛ばす
                            if (_charaEffects.Length <= i) { continue; }
                            // Entries past the number of sprites are skipped by the check above,
                            // so a longer array cannot index past _charaEffects.
                            var actor = _charaEffects[i];
                            actor.Damage(damages[i]);
                            CreateHitEffectCharacter(hitEffectType, actor.transform.localPosition);
                        }
                    }
                    else
                    {
                        attackedCharacter.Damage(damages);
                        CreateManyHitEffectCharacter(hitEffectType, attackedCharacter.transform.localPosition,
                            damages.Length);
                    }
                }
                else
                {
                    attackedCharacter.Damage(damage, damageVisible);

                    CreateHitEffectCharacter(hitEffectType, attackedCharacter.transform.localPosition);
                }

                // Bars and icons are refreshed after the damage; defeat is handled last.
                UpdatePartyLifeBar();
                UpdateStatusIcons();

                if (isLose)
                {
                    LoseBattle();
                }
            });
        }
    }

    /// <summary>
    /// パーティの攻撃
    /// </summary>
    /// <param name="attacker">攻撃してるキャラ</param>
    /// <param name="hitEffectType">攻撃をうける側の演出種別</param>
    /// <param name="damage">攻撃を受ける側が受けるダメージ</param>
    /// <param name="damageExtra">追加ダメージ</param>
    /// <param name="isWin">勝利判定</param>
    /// <param name="healHp">Exスキルを使った場合の回復量</param>
    public void AttackPartyToMonster(int attacker, int hitEffectType, int damage, int[] damages, int damageExtra,
        bool isWin, int healHp = 0)
    {
        // An unassigned attacker slot does nothing; the rest happens when the attack animation
        // calls back.
        if (!_charaEffects[attacker]) { return; }
        _charaEffects[attacker].Attack(hitEffectType, () =>
        {
            SdCharaEffect.PlayAttackSe(hitEffectType);
            var attackEffectType = hitEffectType;
            var attackedPosition = _monsterEffect.transform.localPosition;
            // Monster hit effects sit 80 units above its position, while character hit effects use
            // 64.
            const int addEffectOffsetY = 80;
            // A damages array means multi-hit with one staggered effect per entry; otherwise
            // damage and damageExtra are shown as a single hit.
            if (damages != null)
            {
                _monsterEffect.Damage(damages, isWin);
                CreateManyHitEffect(attackEffectType, attackedPosition.x,
                    attackedPosition.y + addEffectOffsetY, damages.Length);
            }
            else
            {
                _monsterEffect.Damage(damage, damageExtra, isWin);
                CreateHitEffect(attackEffectType, attackedPosition.x, attackedPosition.y + addEffectOffsetY);
            }

            // A positive healHp heals the attacker and plays the cure effect (index 8) on it.
            if (0 < healHp)
            {
                var healParty = _charaEffects[attacker];
                healParty.Heal(healHp);

                CreateHitEffectCharacter(8 /*EFFECT_TYPE_CURE*/, healParty.transform.localPosition);
            }

            UpdatePartyLifeBar();
            UpdateEnemyLifeBar();
            UpdateStatusIcons();

            // On a win the enemy's status icon is reset before WinBattle moves on.
            if (isWin)
            {
                var icon = _statusIcons.Last();
                icon.Reset();
                WinBattle();
            }
        });
    }

    /// <summary>
    /// After a party skill animation, only the status icons are refreshed.
    /// </summary>
    public void SkillActionParty(int attacker)
    {
        if (!_charaEffects[attacker]) { return; }
        _charaEffects[attacker].SkillAttack(() =>
        {
            UpdateStatusIcons();
        });
    }

    /// <summary>
    /// 敵スキルアクション
    /// </summary>
    public void SkillActionEnemy()
    {
        if (_monsterEffect)
        {
            _monsterEffect.Attack(() =>
            {
                UpdateStatusIcons();
            });
        }
    }

    /// <summary>
    /// Plays the caster's skill animation, then heals the target through the overload below.
    /// </summary>
    public void HealParty(int attacker, int target, int healHp)
    {
        if (!_charaEffects[attacker]) { return; }
        _charaEffects[attacker].SkillAttack(() =>
        {
            HealParty(target, healHp);
        });
    }

    public void HealParty(int target, int healHp)
    {
        // Out-of-range targets and missing sprites are ignored; only the party bar is refreshed.
        if (target < 0 || _charaEffects.Length <= target) { return; }
        var healParty = _charaEffects[target];
        if (healParty == null) { return; }
        healParty.Heal(healHp);
        CreateHitEffectCharacter(8 /*EFFECT_TYPE_CURE*/, healParty.transform.localPosition);
        UpdatePartyLifeBar();
    }


    /// <summary>
    /// パーティーの体力バーを更新する
    /// </summary>
    private void UpdatePartyLifeBar()
    {
        // Without a menu manager the bar refresh is skipped.
        if (_questMenuManager != null)
        {
            _questMenuManager.UpdatePartyLifeBar();
        }
    }

    /// <summary>
    /// エネミーの体力バーを更新する
    /// </summary>
    private void UpdateEnemyLifeBar()
    {
        if (_questMenuManager != null)
        {
            _questMenuManager.UpdateEnemyLifeBar();
        }
    }

    /// <summary>
    /// ステータスアイコン更新
    /// </summary>
    private void UpdateStatusIcons()
    {
        // Refreshes every icon, enemy slot included.
        foreach (var icon in _statusIcons)
        {
            icon.UpdateIcons();
        }
    }

    /// <summary>
    /// 攻撃をやめるモーションを行う
    /// </summary>
    public void ContinueMotion()
    {
        // Forces all party sprites into the wait motion, unlike ChangeCharactersMotionWait's
        // default of clearing Walking only.
        foreach (var character in _charaEffects)
        {
            if (character)
            {
                character.WaitMotion();
            }
        }
    }

    /// <summary>
    /// ユウシャブとの遭遇演出
    /// </summary>
    public void EncountPassing(bool isFriend, int charaMstId, int jobMstId)
    {
        // Spawns the passing character at x = -320, turned 180 degrees about Y. One tween walks it
        // to x = -160 over 3 seconds. A second tween, delayed 4 seconds, walks it to x = 320 over
        // 9 seconds, then OnEncountMoveComplete removes it.
        LoadSsAnimeSdChara(charaMstId, jobMstId);

        _passingCharaEffect.Walking = true;
        _passingCharaEffect.transform.localPosition = new Vector3(-320, 0, 10);
        _passingCharaEffect.transform.Rotate(0, 180, 0);

        var firstMoveOption = new Hashtable();
        firstMoveOption.Add("x", -160);  //x座標を-160に動かす
        firstMoveOption.Add("time", 3.0f);        //timeの時間で動かす
        firstMoveOption.Add("islocal", true);
        firstMoveOption.Add("easetype", iTween.EaseType.linear);    // 動きのタイプを指定

        iTween.MoveTo(_passingCharaEffect.gameObject, firstMoveOption);

        Action onEncountMoveComplete = OnEncountMoveComplete;
        var secondMoveOption = new Hashtable();
        secondMoveOption.Add("x", 320);  //x座標を320に動かす
        secondMoveOption.Add("time", 9f);        //timeの時間で動かす
        secondMoveOption.Add("islocal", true);
        secondMoveOption.Add("easetype", iTween.EaseType.linear);    // 動きのタイプを指定
        secondMoveOption.Add("delay", 4.0f);        //delayの時間待ってから動かす
        // iTween calls the completion method by name on oncompletetarget, so the name is taken
        // from the delegate, not written as a string.
        secondMoveOption.Add("oncomplete", onEncountMoveComplete.Method.Name);
        secondMoveOption.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(_passingCharaEffect.gameObject, secondMoveOption);
    }

    /// <summary>
    /// すれ違い演出の終了
    /// </summary>
    private void OnEncountMoveComplete()
    {
        // Destroys whichever instance _passingCharaEffect holds when the tween completes.
        Destroy(_passingCharaEffect.gameObject);
        _passingCharaEffect = null;
    }

    /// <summary>
    /// テスト用
    /// </summary>
    public void TestPassing()
    {
        EncountPassing(true, 3, 3);
    }

    /// <summary>
    /// クエスト演出 ※UI演出
    /// </summary>
    /// <param name="questEffectArgs">イベント引数</param>
    public void OnQuestEffect(QuestEffectArgs questEffectArgs)
    {
        float effectWaitTime = 1.5000001f; // BaseEffect.EffectWaitTime

        switch (questEffectArgs.Effect)
        {
            // Stops the floor and party, then plays the chest animation. Its callback updates the
            // log, plays the chest sound and resumes walking.
            case QuestEffectArgs.EffectType.EncountTreasure:
                {
                    PauseStageFloor();
                    ChangeCharactersMotionWait();

                    var treasureEffect = InstantiateTreasureEffect(_treasureEffectPrefab);
                    {
                        treasureEffect.InitializeEncountTreasureAnime(questEffectArgs.TreasureColor, () =>
                        {
                            _questMenuManager.UpdateQuestLog();
                            MonoSingleton<AudioManager>.instance.PlayInterfaceSE(AudioManager.SE_TYPE_IF.OPEN_TREASURE_BOX);
                            PlayStageFloor();
                            ChangeCharactersMotionWalk();
                        });
                    }
                    break;
                }

            case QuestEffectArgs.EffectType.EncountTrap:
                {
                    var trapEffectArgs = questEffectArgs.TrapEffectArgs;
                    PauseStageFloor();
                    ChangeCharactersMotionWait();
                    // Same flow with the trap prefab. In the callback, unless the trap was evaded,
                    // each party slot gets the impact effect (index 6) and the damage, or a hidden
                    // 0 when damage is not positive. The party only resumes walking if the trap
                    // did not defeat it.
                    var treasureEffect = InstantiateTreasureEffect(_trapEffectPrefab);
                    {
                        treasureEffect.InitializeEncountTrapAnime(trapEffectArgs.TrapType, () =>
                        {
                            if (!trapEffectArgs.IsEvasion)
                            {
                                for (var i = 0; i < _charaEffects.Length; i++)
                                {
                                    // Sprite slots beyond the party size get no effect or damage.
                                    if (i < _quest.PartyMembers.Count)
                                    {
                                        var charaEffect = _charaEffects[i];
                                        CreateHitEffectCharacter(6, charaEffect.transform.localPosition);
                                        if (0 < trapEffectArgs.Damage)
                                        {
                                            charaEffect.Damage(trapEffectArgs.Damage);
                                        }
                                        else
                                        {
                                            charaEffect.Damage(0, false);
                                        }
                                    }
                                }

                                UpdateStatusIcons();
                                UpdatePartyLifeBar();
                            }

                            _questMenuManager.UpdateQuestLog();
                            MonoSingleton<AudioManager>.instance.PlayQuestSE(AudioManager.SE_TYPE_QUEST.TRAP);
                            if (trapEffectArgs.IsLose)
                            {
                                foreach (var character in _charaEffects)
                                {
                                    if (character)
                                    {
                                        character.Dead();
                                    }
                                }
                            }
                            else
                            {
                                PlayStageFloor();
                                ChangeCharactersMotionWalk();
                            }
                        });
                    }

                    break;
                }

            case QuestEffectArgs.EffectType.EnemyTreasure:
                {
                    // Handled by a coroutine that waits before showing the drop.
                    StartCoroutine(EnemyTreasureEffectCoroutine(questEffectArgs.TreasureColor));
                    break;
                }

            case QuestEffectArgs.EffectType.EncountPassing:
                {
                    var passingInfo = questEffectArgs.PassingFriendData;

                    // Shows the friend's leader character and job, then updates the log.
                    EncountPassing(false, passingInfo.leader_chara_info_id, passingInfo.leader_job_info_id);
                    _questMenuManager.UpdateQuestLog();
                    break;
                }
            // Plays the cut-in, the skill-use voice of the character in SkillCutInArgs, and the
            // skill sound.
            case QuestEffectArgs.EffectType.SkillCutIn:
                _skillCutIn.Initialize(questEffectArgs.SkillCutInArgs);
                _skillCutIn.Play();
                _questMenuManager.PlayCharaVoice((int)CharaVoiceController.CharaVoiceType.USE_TOKUGI, questEffectArgs.SkillCutInArgs.MstCharaId);
                MonoSingleton<AudioManager>.instance.PlayQuestSE(AudioManager.SE_TYPE_QUEST.USE_SKILL);
                break;
            // Refreshes the log before opening the finish screen.
            case QuestEffectArgs.EffectType.FinishCheck:
                _questMenuManager.UpdateQuestLog();
                _questMenuManager.OnQuestFinish();
                break;
            case QuestEffectArgs.EffectType.QuestLogUpdate:
                _questMenuManager.UpdateQuestLog();
                break;
            default:
                break;
        }
    }

    private IEnumerator EnemyTreasureEffectCoroutine(int treasureColor)
    {
        // Waits 1.5 seconds, then runs the same flow as EncountTreasure but without the chest
        // sound.
        yield return new WaitForSeconds(1.5000001f); //BaseEffect.EffectWaitTime
        PauseStageFloor();
        ChangeCharactersMotionWait();

        var treasureEffect = InstantiateTreasureEffect(_treasureEffectPrefab);
        {
            treasureEffect.InitializeEnemyTreasureAnime(treasureColor, () =>
            {
                _questMenuManager.UpdateQuestLog();
                PlayStageFloor();
                ChangeCharactersMotionWalk();
            });
        }
    }

    /// <summary>
    /// Instantiates the prefab under the stage effect view and returns it for the caller to start.
    /// </summary>
    private TreasureEffect InstantiateTreasureEffect(TreasureEffect treasureEffectPrefab)
    {
        var treasureEffect = (TreasureEffect)Instantiate(treasureEffectPrefab);
        treasureEffect.transform.SetParent(_stageEffectView.transform);
        return treasureEffect;
    }

    /// <summary>
    /// ステージの地面を動かす
    /// </summary>
    public void PlayStageFloor()
    {
        // A stopped floor is started from the beginning and the cached states are refreshed. A
        // playing one only has its speed reset to 1, which resumes it after PauseStageFloor. The
        // walking sound plays on every call.
        if (!_stageFloor.isPlaying)
        {
            _stageFloor.Play();
            _stageFloorAnimeState = _stageFloor["StageFloor"];
            _bgObj.Play();
            _bgObjAnimeState = _bgObj["StageBgObj"];
        }
        else
        {
            _stageFloorAnimeState.speed = 1f;
            _bgObjAnimeState.speed = 1f;
        }

        MonoSingleton<AudioManager>.instance.PlayQuestSE(AudioManager.SE_TYPE_QUEST.WALK_STONE);
    }

    /// <summary>
    /// ステージの地面を止める
    /// </summary>
    public void PauseStageFloor()
    {
        // Speed 0 freezes both animations in place without stopping them, so PlayStageFloor
        // resumes from the same frame.
        _stageFloorAnimeState.speed = 0f;
        _bgObjAnimeState.speed = 0f;
    }

    /// <summary>
    /// ヒットエフェクトのロード
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private static GameObject LoadHitEffectPrefab(int type)
    {
        // Out-of-range types return null, and so does a path with no asset, since Resources.Load
        // returns null then. Callers treat null as "no effect".
        if (type < 0 || EffectPrefabPath.Length <= type)
        {
            return null;
        }

        var path = EffectPrefabPath[type];
        var effectPrefab = Resources.Load<GameObject>(path);
        return effectPrefab;
    }

    /// <summary>
    /// ヒットエフェクト
    /// </summary>
    public void CreateHitEffect(int type, float x, float y)
    {
        var effectPrefab = LoadHitEffectPrefab(type);
        if (effectPrefab == null)
        {
            return;
        }

        // Because SetParent keeps local values when worldPositionStays is false, (x, y, -1) and
        // the 0.75 scale end up relative to the stage view.
        var obj = Instantiate(effectPrefab, new Vector3(x, y, -1), Quaternion.identity) as GameObject;
        if (obj)
        {
            obj.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            obj.transform.SetParent(_stageEffectView.transform, false);
        }
    }

    private void CreateHitEffectCharacter(int hitEffectType, Vector3 position)
    {
        // Character hit effects sit 64 units above the sprite's local position.
        const int damageOffsetY = 64;
        var effectType = hitEffectType;
        CreateHitEffect(effectType, position.x, position.y + damageOffsetY);
    }

    /// <summary>
    /// Loads the prefab once, then spawns num copies over time through the coroutine.
    /// </summary>
    private void CreateManyHitEffectCharacter(int hitEffectType, Vector3 position, int num)
    {
        const int damageOffsetY = 64;
        var effectType = hitEffectType;

        var effectPrefab = LoadHitEffectPrefab(effectType);
        if (effectPrefab == null)
        {
            return;
        }

        StartCoroutine(CreateHitEffectCoroutine(effectPrefab, new Vector2(position.x, position.y + damageOffsetY), num));
    }

    public void CreateManyHitEffect(int type, float x, float y, int num)
    {
        var effectPrefab = LoadHitEffectPrefab(type);
        if (effectPrefab == null)
        {
            return;
        }

        StartCoroutine(CreateHitEffectCoroutine(effectPrefab, new Vector2(x, y), num));
    }

    /// <summary>
    /// Each copy lands at a random point within 50 units of position, 0.1 seconds apart. For
    /// example, num = 3 spawns three effects across 0.2 seconds, and num of 0 or less spawns none.
    /// </summary>
    IEnumerator CreateHitEffectCoroutine(GameObject original, Vector2 position, int num)
    {
        for (int i = 0; i < num; i++)
        {
            var randPos = UnityEngine.Random.insideUnitCircle * 50;
            var pos = randPos + position;

            var obj = Instantiate(original, new Vector3(pos.x, pos.y, -1), Quaternion.identity) as GameObject;
            if (obj)
            {
                obj.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                obj.transform.SetParent(_stageEffectView.transform, false);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Runs the action after the wait. The coroutine belongs to this component, so if its
    /// GameObject is destroyed first, the action never runs.
    /// </summary>
    private IEnumerator DelayMethodCoroutine(float waitTime, Action action)
    {
        yield return new WaitForSeconds(waitTime);
        action();
    }
}

/*
 * Runtime enemy model built from a master enemy record by FromMasterEnemy, which also converts the
 * packed color, the tribe-and-size scale and the tribe's hit effect. Attack, Defence and Speed
 * apply any active status buff when read, scaling the stored base value by 1 + rate and flooring
 * the result. TakeBuff, TakeStop and TakeCounterBuff set timed effects; UpdateBuff counts them
 * down and drops each one once its time goes negative. IsStop toggles the stop effect, so an
 * active stop blocks every other check, and GetBuffStatus turns the active effects into icon
 * arguments for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace QuaviRex.DataModel.Master
{
	public class Enemy
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public string SubType { get; set; }

		public int Tribe { get; set; }

		public Color Color { get; set; }

		public Vector3 Scale { get; set; }

		public int Hp { get; set; }

		private int _attack;

		/// <summary>
		/// Reading this requires StatusBuffEffects to be set, as FromMasterEnemy does; on an enemy
		/// created another way the dictionary is null and this getter throws
		/// NullReferenceException.
		/// </summary>
		public int Attack {
			get
			{
				// Example: base 100 with rate 0.25 reads as floor(125.0) = 125, and a rate of -0.5
				// gives 50.
				if(StatusBuffEffects.ContainsKey(StatusUtility.StatusType.Attack))
				{
					float effectRate = StatusBuffEffects[StatusUtility.StatusType.Attack].EffectRate;
					return Mathf.FloorToInt(_attack * (1f + effectRate));
				}
				else
				{
					return _attack;
				}
			}
			set
			{
				// The setter stores the unbuffed base, so a buff never changes it.
				_attack = value;
			}
		}

		private int _defence;

		public int Defence {
			get {
				if(StatusBuffEffects.ContainsKey(StatusUtility.StatusType.Defence))
				{
					float effectRate = StatusBuffEffects[StatusUtility.StatusType.Defence].EffectRate;
					// Defence and Speed follow the same buff rule as Attack.
					return Mathf.FloorToInt(_defence * (1f + effectRate));
				}
				else
				{
					return _defence;
				}
			}
			set {
				_defence = value;
			}
		}

		private int _speed;

		public int Speed {
			get {
				if(StatusBuffEffects.ContainsKey(StatusUtility.StatusType.Speed))
				{
					float effectRate = StatusBuffEffects[StatusUtility.StatusType.Speed].EffectRate;
					return Mathf.FloorToInt(_speed * (1f + effectRate));
				}
				else
				{
					return _speed;
				}
			}
			set {
				_speed = value;
			}
		}

		public int DropRate { get; set; }

		public int Coin { get; set; }

		public int Exp { get; set; }

		public int FureaiPoint { get; set; }

		public Dictionary<Quest.EnemyAttackAction, int> AttackAcionLots { get; private set; }

		public int HitEffect { get; private set; }

		public Dictionary<StatusUtility.StatusType, BuffEffect> StatusBuffEffects { get; private set; }

		public BuffEffect StopBuffEffect { get; private set; }

		public BuffEffect CounterBuffEffect { get; private set; }

		/// <summary>
		/// Rows are indexed by tribe minus 1 and columns by size minus 1; the last three rows use a
		/// smaller range.
		/// </summary>
		private static readonly float[][] Scales = { new float[]{0.6f, 0.8f, 1.0f, 1.2f, 1.4f}//スライム
			, new float[]{0.6f, 0.8f, 1.0f, 1.2f, 1.4f}//ケモノ
			, new float[]{0.6f, 0.8f, 1.0f, 1.2f, 1.4f}//デーモン
			, new float[]{0.6f, 0.8f, 1.0f, 1.2f, 1.4f}//ビースト
			, new float[]{0.6f, 0.8f, 1.0f, 1.2f, 1.4f}//デッド
			, new float[]{0.6f, 0.8f, 1.0f, 1.2f, 1.4f}//ドラゴン
			, new float[]{0.5f, 0.6f, 0.8f, 1.0f, 1.2f}//ゴースト
			, new float[]{0.5f, 0.6f, 0.8f, 1.0f, 1.2f}//マシン
			, new float[]{0.5f, 0.6f, 0.8f, 1.0f, 1.2f}//パラサイト
		};

		/// <summary>
		/// Mst敵データから初期化する
		/// </summary>
		/// <param name="mstEnemy">DB敵データ</param>
		/// <param name="attackActionLots">攻撃行動用のルーレットの割合</param>
		/// <returns>敵のデータ構造</returns>
		public static Enemy FromMasterEnemy(DBRecord.mstEnemy mstEnemy, Dictionary<Quest.EnemyAttackAction, int> attackActionLots)
		{
			// Attack, Defence and Speed go through their setters and store base values;
			// StopBuffEffect and CounterBuffEffect start null.
			var enemy = new Enemy
			{
				Id = mstEnemy.id,
				Name = mstEnemy.name,
				SubType = mstEnemy.s_type,
				Tribe = mstEnemy.tribe_info_id,
				Color = CreateColor(mstEnemy.color),
				Scale = GetScale(mstEnemy.tribe_info_id, mstEnemy.size),
				Hp = mstEnemy.hp,
				Attack = mstEnemy.attack,
				Defence = mstEnemy.defense,
				Speed = mstEnemy.speed,
				DropRate = mstEnemy.drop_rate,
				Coin = mstEnemy.gold,
				Exp = mstEnemy.exp,
				FureaiPoint = mstEnemy.touch_point,
				AttackAcionLots = attackActionLots,
				HitEffect = GetHitEffectType(mstEnemy.tribe_info_id),
				StatusBuffEffects = new Dictionary<StatusUtility.StatusType, BuffEffect>()
			};
			return enemy;
		}

		/// <summary>
		/// バフを受ける
		/// </summary>
		/// <param name="buffEffect">敵に与える影響</param>
		public void TakeBuff(StatusUtility.StatusType statusType, BuffEffect buffEffect)
		{
			// Replaces any existing buff for the same status, so each status holds at most one
			// buff.
			this.StatusBuffEffects[statusType] = buffEffect;
		}

		public void TakeStop(StatusUtility.EffectType type, int mstId, int effectTime) 
		{
			// Rate 1.0 arms IsStop so that its next call reports the enemy as stopped.
			StopBuffEffect = new BuffEffect(1.0f, effectTime, type, mstId);
		}

		public bool IsStop()
		{
			if (StopBuffEffect == null) 
			{
				return false;
			}
			else if (0 < StopBuffEffect.EffectRate) 
			{
				// The rate works as a toggle: 1 means the next call blocks and 0 means it passes,
				// so an active stop returns true, false, true and so on.
				StopBuffEffect.EffectRate = 0.0f;
				return true;
			}

			// After a passing call the toggle is armed again for the next one.
			StopBuffEffect.EffectRate = 1.0f;
			return false;
		}

		public void TakeCounterBuff(int effectTime)
		{
			// Only the presence of this effect is read by GetBuffStatus; its rate is not used
			// there.
			CounterBuffEffect = new BuffEffect(1.0f, effectTime, StatusUtility.EffectType.EnemySkill, 2002);
		}

		/// <summary>
		/// バフの経過を更新
		/// </summary>
		/// <remarks>
		/// メインループごとに呼ぶ
		/// </remarks>
		/// <param name="deltaTime">関数が呼ばれてからの経過</param>
		public void UpdateBuff(int deltaTime)
		{
			//更新と削除の同時に行うため、配列化してコピー
			foreach(var status in StatusBuffEffects.ToArray())
			{
				BuffEffect effect = status.Value;

				//時間を経過
				effect.EffectTime -= deltaTime;
				// The test is strictly less than zero, so an effect that reaches exactly 0
				// survives one more update; for example, time 100 with delta 60 leaves 40, and the
				// next delta of 60 gives -20 and removes it.
				if(effect.EffectTime < 0)
				{
					//効果時間が無くなったら削除
					StatusBuffEffects.Remove(status.Key);
					continue;
				}
				else
				{
					//バフの更新
					StatusBuffEffects[status.Key] = effect;
				}
			}

			//行動不能状態の更新
			if(StopBuffEffect != null) 
			{
				// The stop and counter effects follow the same countdown rule and are set to null
				// when they expire.
				StopBuffEffect.EffectTime -= deltaTime;
				if(StopBuffEffect.EffectTime < 0) 
				{
					StopBuffEffect = null;
				}
			}

			//反撃状態の更新
			if(CounterBuffEffect != null) 
			{
				CounterBuffEffect.EffectTime -= deltaTime;
				if(CounterBuffEffect.EffectTime < 0) 
				{
					CounterBuffEffect = null;
				}
			}
		}

		/// <summary>
		/// 付与されているバフ情報の取得
		/// </summary>
		/// <remarks>
		/// 戦闘画面でUI表示に使用する
		/// </remarks>
		/// <returns>付与されているバフ情報</returns>
		public BuffIconArgs[] GetBuffStatus()
		{
			List<BuffIconArgs> buffIconList = new List<BuffIconArgs>();

			// The null check covers enemies not created by FromMasterEnemy.
			if(StatusBuffEffects != null)
			{
				foreach(var effect in StatusBuffEffects)
				{
					var status = effect.Key;
					var value = effect.Value.EffectRate;

					switch(status)
					{
						case StatusUtility.StatusType.Hp:
							// Hp buffs are shown as an Other icon, and statuses outside these five
							// cases get no icon.
							buffIconList.Add(new BuffIconArgs(BuffIconType.Other, value));
							break;
						case StatusUtility.StatusType.Attack:
							buffIconList.Add(new BuffIconArgs(BuffIconType.Attack, value));
							break;
						case StatusUtility.StatusType.Defence:
							buffIconList.Add(new BuffIconArgs(BuffIconType.Defence, value));
							break;
						case StatusUtility.StatusType.Speed:
							buffIconList.Add(new BuffIconArgs(BuffIconType.Speed, value));
							break;
						case StatusUtility.StatusType.Search:
							buffIconList.Add(new BuffIconArgs(BuffIconType.Search, value));
							break;
						default:
							break;
					}
				}
			}

			if(StopBuffEffect != null)
			{
				// The stop and the counter each add an Other icon with value 0, so their arguments
				// alone cannot tell them apart.
				buffIconList.Add(new BuffIconArgs(BuffIconType.Other, 0f));
			}

			if(CounterBuffEffect != null) {
				buffIconList.Add(new BuffIconArgs(BuffIconType.Other, 0f));
			}

			return buffIconList.ToArray();
		}

		/// <summary>
		/// 対象のスケールを取得
		/// </summary>
		/// <param name="tribe">対象の種族</param>
		/// <param name="size">サイズ種別</param>
		/// <returns>敵画像用のスケール</returns>
		private static Vector3 GetScale(int tribe, int size)
		{
			try
			{
				// Example: tribe 7 with size 2 reads row 6, column 1, giving 0.6 and the scale
				// (0.6, 0.6, 1).
				float[] scaleTribe= Scales[tribe - 1];
				float scale = scaleTribe[size - 1];

				return new Vector3(scale, scale, 1.0f);
			}
			catch(IndexOutOfRangeException)
			{
				// A tribe or size outside 1 to 9 or 1 to 5, including 0 or a negative value, falls
				// back to this fixed vector.
				return new Vector3(1.0f, 2.0f, 1.0f);
			}
		}

		/// <summary>
		/// 数値から色を生成する
		/// </summary>
		/// <param name="colorCode">#FFFFFFの16進数表現</param>
		/// <returns></returns>
		public static Color CreateColor(int colorCode)
		{
			// Example: 0x3366CC gives r = 51/255 = 0.2, g = 102/255 = 0.4, b = 204/255 = 0.8; bits
			// above the low 24 are ignored and alpha is 1.
			float r = ((colorCode & 0xFF0000) >> 16) / 255f;
			float g = ((colorCode & 0x00FF00) >> 8) / 255f;
			float b = (colorCode & 0x0000FF) / 255f;
			return new Color(r, g, b);
		}

		public static int GetHitEffectType(int tribe)
		{
			// Tribes 1 to 3 map to 5, 4 to 6 map to 6, 7 to 9 map to 7, and any other value maps
			// to 0.
			switch(tribe)
			{
				case 1:
				case 2:
				case 3:
					return 5;
				case 4:
				case 5:
				case 6:
					return 6;
				case 7:
				case 8:
				case 9:
					return 7;
				default:
					return 0;
			}
		}

		public override string ToString()
		{
			// Attack, Defence and Speed appear here with active buffs applied.
			string str = string.Format("Id={0} Name={1} SubType={2} Tribe={3} Color={4} Scale={5} Hp={6} Attack={7} Defence={8} Speed={9} DropRate={10} Coin={11} Exp={12} FureaiPoint={13}",
				Id, Name, SubType, Tribe, Color, Scale, Hp, Attack, Defence, Speed, DropRate, Coin, Exp, FureaiPoint
			);
			return str;
		}
	}
}

using System;
using System.Collections.Generic;
using Xunit;

// The quest core (Character, BuffEffect, CharacterStatus, StatusUtility) seen through first-commit rules.
public class QuestCoreTests
{
	Type Script(string name)
	{
		Type t = typeof(Util).Assembly.GetType(name);
		Assert.NotNull(t);
		return t;
	}

	[Fact]
	public void CharacterAttackRisesWithAStatusBuffUntilItsTimeRunsOut()
	{
		Type character = Script("Character");
		Type characterStatus = Script("CharacterStatus");
		Type attackAction = Script("Quest+CharacterAttackAction");
		Type buffEffect = Script("BuffEffect");
		Type statusType = Script("StatusUtility+StatusType");
		Type effectType = Script("StatusUtility+EffectType");
		Type userChara = Script("DBRecord.trnUserChara");

		dynamic original = Activator.CreateInstance(userChara);
		original.id = 409;
		original.chara_info_id = 4;
		original.job_info_id = 1;
		object status = Activator.CreateInstance(characterStatus, (object)original, new DateTime(2015, 5, 8));
		object lots = Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(attackAction, typeof(KeyValuePair<int, int>)));
		dynamic chara = Activator.CreateInstance(character, status, 0, lots);
		chara.Attack = 200;

		// 攻撃 +50% for 10 seconds: Character floors attack * (1 + rate)
		object attack = Enum.Parse(statusType, "Attack");
		object buff = Activator.CreateInstance(buffEffect, 0.5f, 10, Enum.Parse(effectType, "Ability"), 8);
		chara.TakeBuff((dynamic)attack, (dynamic)buff);
		Assert.Equal(300, (int)chara.Attack);

		// the buff lasts while its time is not below zero
		chara.UpdateBuff(10);
		Assert.Equal(300, (int)chara.Attack);
		chara.UpdateBuff(1);
		Assert.Equal(200, (int)chara.Attack);
	}
}

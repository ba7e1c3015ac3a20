/*
 * Data for one skill: its source, when it is checked (CheckOn), where and on whom it lands, under
 * what condition, which Effect and visual effect follow, and the next action after it. The class
 * only holds values, and nothing here reads or applies them.
 */
using UnityEngine;

public class SkillClass {
	public enum SkillFrom{character,activeCard,supplySkill};
	public enum CheckOn{walked,selfWillWalk,selfWalkEnd,otherWillWalk,otherWalkEnd,allWalkEnd};
	public enum Direction{field,front,forward,around,selfAround,firstPlace,lastPlace,allPlace};
	public enum EffectToTarget{oneChar,oneCharMain,oneCharField,oneOther,oneOtherAndSelf,allChar,allCharNoSelf,oneField,oneFieldNoChar,allFieldNoChar};
	public enum Condition{any,mainOnly,petOnly,male,female,notSameChar,chest};
	public enum Effect{none,walk,impact,push,knock,knockProof,hook,pass,teleport,teleportFor,swapChar,followChara,runIgnore,quake,downHole,goLadder,dispelSnake,jail,moreTurn,redbull,block,immuneMoveTo,frighten,getGold,giveGold,getGem,getScore,getMaterial,addWalkValue,setDiceStatus,addStatus,dropTrap,cancelTrap,untrap,callSkill,callTreasureCard,dispelCard,dispelSkill,blendPotion,launchObject,projectile};
	public enum VEffect{none,hole,waterRocket,bomb,bombTrap,bottle,cottonCloud,dispel,smoke,star,burn,afterBurn,cannon,fishing,maintance,pizza};
	//	The code names this enum both EmotionSkill and OEmotion. An enum can't have a second name,
	//	so OEmotion holds the same EmotionSkill values as constants.
	public enum EmotionSkill{normal,exclamation};
	public static class OEmotion{
		public const EmotionSkill normal = EmotionSkill.normal;
	}
	public enum UsedPerTurn{always,oncePerTurn};
	public enum NextAction{normal,chain,checkEndTurn,checkUnderFoot,rollDiceAgain};

	public int						id;
	public string					name = string.Empty;
	public SkillFrom				skillFrom = SkillFrom.character;
	public CheckOn					checkOn = CheckOn.walked;
	public Direction				direction = Direction.field;
	/// <summary>
	/// rangeStart and rangeEnd, like valueStart and valueEnd, are pairs of ints with no ordering
	/// enforced here.
	/// </summary>
	public int						rangeStart;
	public int						rangeEnd;
	public EffectToTarget			effectToTarget = EffectToTarget.oneChar;
	public Condition				condition = Condition.any;
	public Effect					effect = Effect.none;
	public VEffect					vEffect = VEffect.none;
	public int						chance;
	public int						valueStart;
	public int						valueEnd;
	public int						roundEffect;
	/// <summary>
	/// References to other skills are strings that default to "-1", unlike the int id.
	/// </summary>
	public string					callSkillForSelf = "-1";
	public string					callSkillForTarget = "-1";
	public string					sAnimation = string.Empty;
	public string					oAnimation = string.Empty;
	/// <summary>
	/// OEmotion.normal can be assigned here because it is a constant of type EmotionSkill.
	/// </summary>
	public EmotionSkill				oEmotion = EmotionSkill.normal;
	public UsedPerTurn				usePerTurn = UsedPerTurn.always;
	public NextAction				nextAction = NextAction.normal;
	public string					extraString = string.Empty;
}

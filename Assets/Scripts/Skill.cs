    /// <summary>
    /// Serializable so Unity saves the public fields below with whatever asset or component holds a
    /// Skill; renaming a field loses values already stored under its old name.
    /// </summary>
    [System.Serializable]

    public class Skill
    {
        public string id;    // 스킬명
        public SkillClass.SkillFrom skillFrom;    // 스킬 사용 주체 옵션
        public SkillClass.CheckOn checkOn;    // 스킬 체크 되는 시점 옵션
        public SkillClass.Direction direction;    // 스킬 영향 받는 방향 옵션
        public SkillClass.Effect effect;    // 스킬 주는 능력치 및 효과 옵션
        public SkillClass.EffectToTarget effectToTarget;    // 스킬 주는 대상 옵션
        public string sAnimation;    // 스킬 실행시 플레이어 모션 있는 경우, 스킬명과 같이 넣어줌
        public SkillClass.EmotionSkill oEmotion;    // 스킬 실행시 외침, 기술 이름이 배경에 표시될 때의 감정 
        public SkillClass.Condition condition;    // 스킬 발동 조건
        public SkillClass.VEffect vEffect;    // 효과 표시, 임의로 보여질 아이콘 명시 (아이템 아이콘 등)
        public int roundEffect;    // 스킬 효과 유지 라운드 수

        /// <summary>
        /// Arrays Unity deserializes come back empty rather than null when unset.
        /// </summary>
        public int[] valueStart;    // 스킬 효과 최소 수치
        public int[] valueEnd;    // 스킬 효과 최대 수치
        public int[] chance;    // 스킬 발동 확률
        public int[] rangeStart;    // 스킬 효과 적용 범위 시작
        public int[] rangeEnd;    // 스킬 효과 적용 범위 끝

        public string callSkillForSelf;    // 스킬 발동 후 본인에게 발동 스킬, 스킬 명시
        public string callSkillForTarget;    // 스킬 발동 후 대상에게 발동 스킬, 스킬 명시

        public SkillClass.UsedPerTurn usePerTurn;    // 턴에 한번만 발동 조건
        public bool endTurnWhenFinish;    // 스킬 발동 끝난 후 다음 유저로 턴넘김 옵션
    }

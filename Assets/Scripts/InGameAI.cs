/*
 * Supplies fixed opponent profiles for computer players. One profile index picks a name, hero,
 * levels, pet and dice from parallel tables, and getAINumber packs them into a new AIClass. Other
 * code reaches the component through the static myInstant, which Awake sets. getMaxAI reports the
 * count of profiles that callers are expected to stay under.
 */
using UnityEngine;

/// <summary>
/// Plain data holder for one computer opponent. getAINumber fills it field by field, and any field
/// it does not set keeps its C# default.
/// </summary>
public class AIClass {
	public string   name;
	public bool     autoPlay;
	public int      charId;
	public int      charLv;
	public int      playLv;
	public int      diceId;
	public int      diceLv;
	public int      petId;
	public int      petLv;
	public float    speedPlay;
}

public class InGameAI : MonoBehaviour {
    /// <summary>
    /// Awake sets this, so it is null until the component has woken. If several instances exist,
    /// the last one to wake replaces the others.
    /// </summary>
    public static InGameAI myInstant;

	void Awake () { 
        myInstant = this; 
    }

    /// <summary>
    /// getMaxAI reports this bound, but getAINumber does not check against it. Indices 0 to 144 are
    /// only valid if every table below has at least 145 entries.
    /// </summary>
    private int maxAi = 145;
    private string[] allName = new string[]{"Zadit","๐น้๐Jใบเตe","Nidnoi","StormGirl","Zero",
		"UKnoichi","AlChemist","InwwsะIจ้าoมยิ้ม","Pond","DraGoNSabeR","Meltmitty","VolcanoGoD",
		"Ailola","Araty","Asura","Ballista","Ballistic","Basilicata","BraveWind","Brenreth",
		"Brenura","Burningz","Chaotic","Charger","Cilarra","Cilshea","Constellation","Contrition",
		"CriticalBlow","DarkNova","Deciesion","Destroyer","Devious","Dispersion","DragonSlayer",
		"Ethlwen","Exodus","Expiation","Fayunn","Fearless","FlowingCombo","IncreaseDrift",
		"Invasion","Inversion","Jeyfey","Jeyreth","Lanty","Maesa","Maevalia","Manipulation",
		"Mermaid","Minsa","Minwen","Miye","Moonlight","Phantasm","Physician","Proposition",
		"Rayynd","Ridolen","Salvinn","Shadow","ShadowDemon","Sharpened","Singularity",
		"SkullFlame","Sparkle","Spiritual","Taenarra","Taeola","Tefey","Tirell","Torrential",
		"Tranquil","Venerable","Viaye","Vulnarra", "กลอรี่","กวนตานาโม","วาตานาเบะ","เกอิชา","เทพีนามิ",
		"มัสสุกะ","อาซากุระ","มารลิโม","มาสุอิ","ไคโนะ","ฮาร์ทเบรกเกอร์","เจเนซิส","เจ้าชายอัคคี",
		"ซุปเปอร์เจ็ท","ซูคอย","เซฟีรอธ","ดาร์คซอร์ด","เดสท์ตินี่","เทพจุติ","ยมทูตสีขาว",
		"ตามไม่ทันหรอก","เนเมซิส","บาร็อก","แบล็คไนท์","โบฮีเมียน","ปีศาจออัคนี","พยัคร้าย023",
		"พิกั้สจู้","สายฟ้า","สายฟน","นางฟ้า03","ฟีนิคซ","แฟลงเกอร์","ไฟเออร์วีรนุช",
		"ภาคีวิญญาณ","บังเอิญเองจ้ะ","พิภพต้นสิงหา","มหาศึกเทพ","ขอบฟ้า","ไอน้ำ","น้ำเย็น","น้ำมน",
		"เทพวิ่งสู้ฟัด","แชมป์โลก","โอลิมปิค","รีคอน","แรโรว์วิง","เส้นขนานจัง","อามิจัง","ไรโน้ะ",
		"โลกาวินาศ","วิมานเทพ","วิสาดจ้า","พุ่งชนเรียบ","สงครามนางฟ้า","สงกรานต์",
		"แคปริออน","แพทีออต","แพรตทีอออต","แพรวาจัง","จักคิรีนี่",
		"อัตติลา","เตปาป้า","บอดี์เชค","แมกซ์เวล","อิมมอทอล","อีวิ้วอาย","แอลบัทร็อซ","ฮันนิบาล"
		};

    /// <summary>
    /// The tables from here on are parallel: the same index in each describes one opponent. An
    /// entry added or removed in one table must be matched in all the others, or later profiles
    /// shift out of step.
    /// </summary>
    private int[] allHeroID = new int[]{0,1,2,3,4,5,6,7,8,9,10,11,3,11,1,6,8,1,3,10,10,11,8,0,1,9,3,11,10,6,
										2,6,9,7,5,4,2,9,2,4,2,1,4,3,8,10,10,0,2,11,6,8,9,2,6,1,11,2,0,4,10,4,0,
										5,5,9,2,10,1,6,6,4,10,9,4,1,2,3,3,11,11,6,3,7,1,3,7,11,10,0,5,4,10,5,11,
										9,8,5,7,8,7,5,10,5,3,7,9,7,7,1,5,3,4,7,1,1,5,8,1,0,9,3,1,1,0,8,6,1,0,8,
										11,5,7,3,10,11,0,2,11,5,5,10,3,5,0};

    /// <summary>
    /// This table feeds playLv, while allHeroCharLv feeds charLv. They are separate tables, so
    /// editing one does not change the other.
    /// </summary>
    private int[] allHeroLv = new int[]{9,7,2,6,10,6,5,10,9,8,7,1,10,2,1,7,4,3,7,3,9,9,4,4,9,1,8,10,8,4,
										8,6,4,4,1,6,6,5,2,2,7,7,4,10,10,9,10,7,3,2,2,4,6,6,9,1,6,6,4,7,6,7,6,6,
										7,5,10,9,1,4,5,7,9,9,4,10,8,9,2,6,7,5,1,9,8,3,9,3,2,2,4,4,4,4,10,5,4,7,
										4,1,7,4,10,1,10,1,9,4,6,2,2,7,4,8,10,9,6,6,7,9,8,4,1,2,10,8,3,7,3,6,4,4,
										7,1,8,5,3,7,5,5,10,2,10,4,8};

    private int[] allHeroCharLv = new int[]{9,7,2,6,10,6,5,10,9,8,7,1,10,2,1,7,4,3,7,3,9,9,4,4,9,1,8,10,8,
											4,8,6,4,4,1,6,6,5,2,2,7,7,4,10,10,9,10,7,3,2,2,4,6,6,9,1,6,6,4,7,6,
											7,6,6,7,5,10,9,1,4,5,7,9,9,4,10,8,9,2,6,7,5,1,9,8,3,9,3,2,2,4,4,4,4,
											10,5,4,7,4,1,7,4,10,1,10,1,9,4,6,2,2,7,4,8,10,9,6,6,7,9,8,4,1,2,10,8,
											3,7,3,6,4,4,7,1,8,5,3,7,5,5,10,2,10,4,8};

    private int[] allPetID = new int[]{0,8,6,5,1,9,3,4,2,5,7,11,7,6,7,9,10,4,11,9,4,5,1,9,1,4,11,7,1,1,10,9,5,0,3,11,
										7,9,10,5,0,7,1,4,3,2,5,7,0,2,8,2,6,2,5,3,8,0,4,6,3,1,6,2,7,5,5,2,8,1,0,4,8,1,7,
										4,8,5,8,4,0,5,8,5,4,3,3,1,0,3,2,5,0,4,4,0,7,7,1,9,8,6,11,7,0,5,0,9,9,4,1,10,11,
										5,0,2,0,5,1,4,10,7,4,9,9,5,0,5,9,2,4,11,4,1,6,3,11,2,1,3,6,1,11,0,9};

    private int[] allPetLv = new int[]{6,1,8,2,4,5,5,5,9,9,2,10,8,5,9,10,5,1,9,2,2,4,3,8,3,3,9,4,4,10,5,10,5,1,7,4,8,4,9,
										7,8,10,10,6,3,10,9,2,3,2,6,5,7,4,6,4,4,4,3,5,2,9,6,9,9,5,4,8,6,2,4,4,10,1,3,5,5,7,1,1,
										2,2,8,8,8,4,3,3,3,8,3,4,9,4,9,5,7,5,4,4,1,9,10,10,10,10,10,4,5,6,4,9,1,6,5,5,4,1,2,7,7,
										3,10,3,5,3,9,5,5,3,6,7,10,7,6,9,1,3,2,5,6,10,2,4,3};

    private int[] allDiceID = new int[]{1,1,1,1,1,1,1,1,1,1,1,1,2,1,5,2,3,2,5,5,0,3,1,0,0,0,1,3,3,3,3,3,1,1,4,4,
										2,2,0,2,3,5,2,2,5,0,3,0,3,4,1,5,1,0,1,0,0,1,2,5,1,3,1,3,3,2,2,5,2,1,2,2,3,5,
										4,2,4,3,1,1,0,2,1,4,5,3,1,1,0,4,4,4,2,3,2,2,2,1,5,4,2,2,3,2,4,4,3,5,5,3,1,2,
										1,1,5,4,3,2,2,1,2,2,0,4,1,1,0,0,3,4,4,5,3,1,3,3,3,0,0,2,5,1,1,1,3};

    private int[] allDiceLv = new int[]{1,1,2,9,1,6,3,6,9,1,2,7,1,4,6,1,7,5,1,2,3,6,3,9,2,10,5,8,1,5,6,5,1,2,
										3,4,8,7,7,10,7,2,3,10,10,7,9,8,5,4,4,6,9,5,6,2,1,6,7,3,6,2,6,5,9,3,7,8,5,
										1,3,3,1,5,2,2,1,5,3,7,6,4,1,10,9,1,1,7,9,10,5,5,5,1,9,6,8,7,9,4,7,8,2,7,5,
										6,8,3,5,10,8,7,8,10,10,9,3,2,4,1,1,4,3,3,8,2,9,4,5,5,5,5,1,1,6,5,2,6,5,3,
										10,6,4,6,1};

    public int getMaxAI(){
        return maxAi;
    }

    /// <summary>
    /// Builds a fresh AIClass on every call, so callers can change the result without touching the
    /// tables. An aiNumber outside any table's bounds throws IndexOutOfRangeException at the first
    /// array that is too short.
    /// </summary>
    public AIClass getAINumber(int aiNumber){

        AIClass tmpAI = new AIClass();

        tmpAI.name = allName[aiNumber];

        tmpAI.playLv = allHeroLv[aiNumber];
        tmpAI.autoPlay = false;

        tmpAI.charId = allHeroID[aiNumber];

        // Folds four hero IDs onto lower ones: 5 to 1, 6 to 2, 9 to 3 and 11 to 4. For example,
        // index 5 reads 5 from allHeroID and ends with charId 1. IDs such as 0, 7 or 10 pass
        // through unchanged.
        if(tmpAI.charId == 5)
            tmpAI.charId = 1;
        else if(tmpAI.charId == 6)
            tmpAI.charId = 2;
        else if(tmpAI.charId == 9)
            tmpAI.charId = 3;
        else if(tmpAI.charId == 11)
            tmpAI.charId = 4;

        tmpAI.charLv = allHeroCharLv[aiNumber];

        // Every profile gets speed 1, and autoPlay is forced false above, so neither value comes
        // from the tables.
        tmpAI.speedPlay = 1;

        tmpAI.petId = allPetID[aiNumber];

        tmpAI.petLv = allPetLv[aiNumber];

        tmpAI.diceId = allDiceID[aiNumber];

        tmpAI.diceLv = allDiceLv[aiNumber];

        return tmpAI;
    }
}

/*
 * Supplies the in-match interface text in the language code saved in PlayerPrefs. Awake publishes
 * the component through the static myInstant, then Start reads the code once into lang and writes
 * fixed strings into the positional slots of allText. tutorialMessage, GetLuckyDesc, GetTitle and
 * GetSkillLog switch on that stored code and then on an integer id, and return the empty string
 * when the code matches no branch. GetSkillName ignores the language entirely. fixTutorialUIText
 * works apart from the field: it reads the preference again and relabels four buttons that it
 * finds by child position inside the tutorial pages.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One component does both the one-time relabelling of scene Text objects and the string lookups.
/// Nothing is cached between calls, so every lookup runs its switch again on lang and the id it is
/// given. To change a wording, edit the literal in every language branch by hand, because no branch
/// derives its text from another.
/// </summary>
public class InGameLocalizer : MonoBehaviour{
    /// <summary>
    /// Static handle that lets other scripts call the lookups without holding a reference. It is
    /// null until some instance has run Awake. If several objects carry this component, each Awake
    /// overwrites it, so the last one to wake wins.
    /// </summary>
    public static InGameLocalizer myInstant;

    /// <summary>
    /// Filled in the Inspector, and Start addresses it only by position, so the order of elements
    /// matters: 0–2 the waiting board, 3–4 the reward headings, 5–16 labels for choosing, settings,
    /// card use, the turn notice and the leave dialog, and 17–21 the status-effect descriptions.
    /// Every branch of Start reads index 21, so the array needs at least 22 elements or Start
    /// throws partway through.
    /// </summary>
    public Text[] allText;

    /// <summary>
    /// Holds the language code read in Start, and tutorialMessage, GetLuckyDesc, GetTitle and
    /// GetSkillLog read it. It stays null until Start runs. A switch on a null string matches no
    /// case, so any of those methods called earlier, for example from another script's Awake,
    /// returns the empty string.
    /// </summary>
    private string lang;


    /// <summary>
    /// Unity calls every Awake before any Start in the scene, so myInstant is set before other
    /// scripts' Start methods look it up. The strings in allText are only written later, in this
    /// object's own Start.
    /// </summary>
    void Awake(){
        myInstant = this;
    }

	// Use this for initialization
	void Start () {
        // The key must be spelled exactly as it is wherever the language is saved. If the key was
        // never saved, GetString returns its default, which matches none of the language cases
        // below.
        lang = PlayerPrefs.GetString("Langague");


        // Each case writes the same 22 slots with that language's strings. Only the text differs,
        // never which slot holds what. Adding a slot therefore means adding one line to every
        // case, and the Inspector array must grow to match.
        switch (lang)
        {
            // English branch. It is the only branch in this switch that checks slot 12 for null
            // before writing to it.
            case "EN":
                // waiting board
                allText[0].text = "Who plays first";
                allText[1].text = "Select a card";
                // The trailing dots are part of the literal. No code animates them or adds them.
                allText[2].text = "Waiting other player...";

              
                // supply message
                allText[3].text = "Lucky Draw";
                // Slots 3 and 4 head the two reward messages. They are written once here and never
                // changed again by this component.
                allText[4].text = "Supply Drop";

                // Slot 5 labels the card-choose control. The tutorial's own choose label is a
                // different Text, set in fixTutorialUIText, so changing this wording everywhere
                // means editing both places.
                allText[5].text = "Choose";
                // Slots 6 to 9 cover the settings entry, the leave-room button, and the music and
                // sound labels. BGM stays an abbreviation in five of the six languages this switch
                // handles.
                allText[6].text = "Settings";
                allText[7].text = "Leave Room";
                allText[8].text = "BGM";
                allText[9].text = "Sound";
                // Slots 10 and 11 are the use and cancel pair shown for cards. The tutorial's use
                // and close buttons are separate Text objects, reached through the hierarchy in
                // fixTutorialUIText.
                allText[10].text = "Use";
                allText[11].text = "Cancel";
                // Unity's overloaded null check also treats a destroyed Text as null. The check
                // lets this branch skip an unassigned slot 12 and still reach slots 13–21 instead
                // of throwing.
                if (allText[12] != null)
                {
                    allText[12].text = "Your Turn";
                }
                // Slot 13 states the trap rule that a double roll escapes, the same rule tutorial
                // steps 50 to 70 walk through in tutorialMessage.
                allText[13].text = "Roll double to escape trap";
                // The \n becomes a real line break in the rendered Text, so the dialog breaks at
                // that point whatever the box width. The other languages choose their own break
                // points, or none.
                allText[14].text = "Are you sure to leave\nthis game?";
                // Slots 15 and 16 answer the question written into slot 14.
                allText[15].text = "Yes";
                allText[16].text = "No";

                // Slots 17–21 describe the five status effects. The <b> markup renders as bold
                // only when the Text component has rich text enabled; otherwise the tags show as
                // typed. Each English entry puts the name in bold, then a line break, then the
                // rule.
                allText[17].text = "<b>Confuse</b>\n40% chance to move backward for each forward step taken.";
                allText[18].text = "<b>Shock</b>\n20% chance to stop walking.";
                // The percentages here are display text only, and nothing in this component reads
                // them. If a chance changes in the game rules, this line has to be edited in every
                // language by hand.
                allText[19].text = "<b>Judgement</b>\n50% chance to move backward instead of forward.";
                allText[20].text = "<b>Slow</b>\nRandomly decreases walking distance.";
                // Slot 21 is the highest index read. Indices start at 0, so this is what sets the
                // minimum array length of 22.
                allText[21].text = "<b>Plus</b>\n15% chance to increase walking distance by 1 block.";
                // C# forbids falling through from one non-empty case to the next, so every
                // language branch ends with its own break.
                break;
            // Chinese branch. This branch and every later one write slot 12 without a null check,
            // so slot 12 must be assigned. A null slot throws here, and slots 13–21 keep whatever
            // text the scene gave them.
            case "CN":
                // waiting board
                allText[0].text = "谁先玩";
                allText[1].text = "选择一张卡片";
                allText[2].text = "等待其他玩家中。。。";

                // supply message
                allText[3].text = "幸运抽奖";
                allText[4].text = "幸运卡";

                allText[5].text = "选择";
                allText[6].text = "设置";
                allText[7].text = "离开房间";
                allText[8].text = "BGM";
                allText[9].text = "音响";
                allText[10].text = "使用";
                allText[11].text = "取消";
                allText[12].text = "到你了";
                allText[13].text = "投骰子两次以避开陷阱";
                allText[14].text = "您确定要离开\n这个游戏吗？";
                allText[15].text = "是";
                allText[16].text = "否";

                // Here the line break comes after the first words of the description rather than
                // straight after the bold name, so the name and the start of the rule share the
                // first line.
                allText[17].text = "<b>混淆</b> 每个前进步骤都有\n40％向前移动的机会。";
                allText[18].text = "<b>震惊</b> 有\n20％机会停止步行。";
                allText[19].text = "<b>审判</b> 有\n50％机会向后移动而不是向前移动。";
                allText[20].text = "<b>慢</b> \n随机减少步行距离。";
                allText[21].text = "<b>加上</b> \n15％的机会将步行增加1格的距离。";
                break;
            // Japanese branch. It writes the same slots in the same order as the branches above.
            case "JP":
                // waiting board
                allText[0].text = "スタートプレイヤーを決めます。";
                allText[1].text = "カードを選択してください。";
                allText[2].text = "他のプレイヤーを待っています...";

                // supply message
                allText[3].text = "ラッキードロー";
                allText[4].text = "支援箱";

                allText[5].text = "選択";
                allText[6].text = "設定";
                allText[7].text = "ゲーム終了";
                allText[8].text = "BGM";
                allText[9].text = "サウンド";
                allText[10].text = "使用";
                allText[11].text = "キャンセル";
                allText[12].text = "あなたのターンです。";
                allText[13].text = "ダブルを出せることで、罠から抜け出せます。";
                allText[14].text = "本当にゲームを終了しますか？";
                allText[15].text = "はい";
                allText[16].text = "いいえ";

                // The Japanese lines keep the English status names inside the bold tags and
                // translate only the rule. Renaming a status therefore means editing these names
                // as well as the English ones.
                allText[17].text = "<b>Confuse</b>\n前に進む時、40%の確率で後ろに移動させる。";
                allText[18].text = "<b>Shock</b>\n20%の確率で動けなくなる。";
                allText[19].text = "<b>Judgement</b>\n前に進む時、50%の確率で後ろに移動させる。";
                allText[20].text = "<b>Slow</b>\nランダムに移動できるマスを減る。";
                allText[21].text = "<b>Plus</b>\n15%の確率で1マス前に進む。";
                break;
            // Korean branch. The status names in slots 17–21 are translated here, not copied from
            // English.
            case "KR":
                // waiting board
                allText[0].text = "시작할 유저를 랜덤합니다.";
                allText[1].text = "카드를 선택하세요.";
                allText[2].text = "다른 유저를 기다리는 중....";

                // supply message
                allText[3].text = "제비뽑기";
                allText[4].text = "보급품 상자";

                allText[5].text = "선택";
                allText[6].text = "설정";
                allText[7].text = "게임종료";
                allText[8].text = "배경음";
                allText[9].text = "사운드";
                allText[10].text = "사용";
                allText[11].text = "취소";
                allText[12].text = "당신의 턴입니다.";
                allText[13].text = "더블로 주사위 던지면 함정에서 벗어날 수 있습니다.";
                allText[14].text = "게임을 종료하시겠습니까?";
                allText[15].text = "예";
                allText[16].text = "아니오";

                allText[17].text = "<b>혼란</b>\n40% 확률로 뒤로 이동시킵니다.";
                allText[18].text = "<b>충격</b>\n20% 확률로 멈춰시킵니다.";
                allText[19].text = "<b>심판</b>\n50% 확률로 던진만큼 뒤로 이동시킵니다.";
                allText[20].text = "<b>슬로</b>\n랜덤하게 칸 수치를 감소시킵니다.";
                allText[21].text = "<b>플러스</b>\n15% 확률로 1칸 추가 이동시킵니다.";
                break;
            // Vietnamese branch. It writes all 22 slots, like the others.
            case "VN":
                // waiting board
                allText[0].text = "Ai chơi đầu tiên";
                allText[1].text = "Chọn một thẻ bài";
                allText[2].text = "Đợi người khác....";

                // supply message
                allText[3].text = "Vòng quay mai mắn";
                allText[4].text = "Giảm hỗ trợ";

                allText[5].text = "Chọn";
                allText[6].text = "Tùy chỉnh";
                allText[7].text = "Rời phòng";
                allText[8].text = "BGM";
                allText[9].text = "Âm thanh";
                allText[10].text = "Dùng";
                allText[11].text = "Hủy";
                allText[12].text = "Lược của bạn";
                allText[13].text = "Cuộn 2 lần để thoát khỏi bẩy";
                // The \n is followed by a space, so the second line of this dialog starts with a
                // space, exactly as the literal is written.
                allText[14].text = "Bạn có chắc là muốn rời khỏi \n trận này?";
                allText[15].text = "Đồng ý";
                allText[16].text = "Không";

                allText[17].text = "<b>Rối Loạn</b>\n40% di chuyển lùi trong lượt tiếp theo.";
                allText[18].text = "<b>Sốc</b>\n Tỉ lệ 20% không thể di chuyển.";
                allText[19].text = "<b>Phán Xử</b>\n50% thụt lùi thay vì bước tới.";
                allText[20].text = "<b>Chậm</b>\n giảm ngẩu nhiên khoản cách di chuyển.";
                allText[21].text = "<b>Plus</b>\n15% chance to increase walking distance by 1 block.";
                break;
            // Indonesian branch. Several of its strings are the English literals repeated, and
            // they do not change when the English lines above are edited.
            case "ID":
                // waiting board
                allText[0].text = "Bermain pertama";
                allText[1].text = "Pilih kartu";
                allText[2].text = "Menunggu pemain lain...";

                // supply message
                allText[3].text = "Lucky Draw";
                // Slots 3 and 4 reuse the English wording as separate literals. Each language
                // keeps its own copy, so English edits do not carry over.
                allText[4].text = "Supply Drop";

                allText[5].text = "Pilih";
                allText[6].text = "Setting";
                allText[7].text = "Meninggalkan room";
                allText[8].text = "BGM";
                allText[9].text = "Sound";
                allText[10].text = "Gunakan";
                allText[11].text = "Batalkan";
                allText[12].text = "Giliranmu";
                allText[13].text = "Lembar ganda untuk menghindari perangkap";
                // This slot 14 text has no \n, so the leave dialog depends on the Text component's
                // own wrapping in this language.
                allText[14].text = "Apakah Anda yakin ingin meninggalkan permainan ini?";
                allText[15].text = "Ya";
                allText[16].text = "Tidak";

                allText[17].text = "<b>Confuse</ b>\n40% kesempatan setiap langkah bergerak mundur.。";
                allText[18].text = "<b>Shock</ b>\n20% kesempatan membuat berhenti melangkah.";
                allText[19].text = "<b>Judgement</ b>\n50% kesempatan bergerak mundur.";
                allText[20].text = "<b>Slow</ b>\nSecara acak menurunkan langkah.";
                allText[21].text = "<b>Plus</ b>\n15% kesempatan meningkatkan langkah sebanyak 1 kotak.";
                // The switch has no default. Any other code leaves every slot with its scene text,
                // but lang still keeps that code, so the lookup methods can still serve codes this
                // switch does not write, such as TH.
                break;

           
        }
	}

    /// <summary>
    /// Relabels four buttons inside the tutorial pages, reached through InGameTutorial.myInstant
    /// rather than allText. It must run after that singleton exists and its tutorialPageList holds
    /// at least three entries. It reads the preference itself, so it does not depend on Start
    /// having run first.
    /// </summary>
    public void fixTutorialUIText()
    {
        // This local lang hides the field of the same name, so the field is neither read nor
        // changed here. A language saved after Start reaches this method but not the lookups that
        // use the field.
        string lang = PlayerPrefs.GetString("Langague");
        // Children are found by index, not by name. For page 1, the path is its fifth child (index
        // 4), then that child's second child, then its first child, which must carry a Text.
        // Reordering any of these objects in the hierarchy changes what is found, or makes
        // GetChild fail for an index past the child count.
        Text panelUseButton = InGameTutorial.myInstant.tutorialPageList[1].transform.GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>();
        // Same container as the use button, but the close label sits under its third child (index
        // 2).
        Text panelCloseButton = InGameTutorial.myInstant.tutorialPageList[1].transform.GetChild(4).GetChild(2).GetChild(0).GetComponent<Text>();
        // Page 2 holds the card-choosing panel. The redraw label is under its third child and the
        // choose label, on the next line, under its fourth.
        Text choosePanelRedrawText = InGameTutorial.myInstant.tutorialPageList[2].transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>();
        // All four lookups run before any label is set. An index past a child count therefore
        // stops the method before anything changes, even for a code with no case below. A child
        // that lacks a Text only fails later, when its label is assigned.
        Text choosePanelChooseText = InGameTutorial.myInstant.tutorialPageList[2].transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Text>();

        // Seven language codes are handled here, TH among them. Any other code leaves the four
        // labels as authored in the scene.
        switch (lang)
        {
            // Each case assigns choose, redraw, use and close in the same order, and only the
            // literals differ.
            case "EN":
                          
                choosePanelChooseText.text = "Choose";
                               
                // Redraw is written only by this method, because no slot in allText carries it.
                choosePanelRedrawText.text = "Redraw";
                               
                panelUseButton.text = "Use"; 
                               
                // English uses Close here while slot 11 in Start says Cancel. They are separate
                // Text objects, set independently.
                panelCloseButton.text = "Close";
                break;

            case "TH":
                
                choosePanelChooseText.text = "เลือก";
                
                choosePanelRedrawText.text = "เลือกใหม่";
                
                panelUseButton.text = "ใช้";
                
                panelCloseButton.text = "ยกเลิก";

                break;

            case "CN":
                
                choosePanelChooseText.text = "选择";
                
                choosePanelRedrawText.text = "重抽";
                
                // The use label is the same literal as this language's slot 10 in Start. The value
                // is duplicated, not shared.
                panelUseButton.text = "使用";
                
                // For Chinese, and likewise Japanese, Korean, Vietnamese and Indonesian, the close
                // label is the same literal as that language's slot 11 in Start. If one changes,
                // the other has to be kept in step by hand.
                panelCloseButton.text = "取消";

                break;

            case "JP":
                
                choosePanelChooseText.text = "選択";
                
                choosePanelRedrawText.text = "再選択";
                
                panelUseButton.text = "使用";
                
                panelCloseButton.text = "キャンセル";

                break;

            case "KR":
                
                choosePanelChooseText.text = "선택";
                
                choosePanelRedrawText.text = "재선택";
                
                panelUseButton.text = "사용";
                
                panelCloseButton.text = "취소";

                break;

            case "VN":
                
                choosePanelChooseText.text = "Chọn";
               
                choosePanelRedrawText.text = "Chọn lại";
                
                panelUseButton.text = "Sử dụng";
                
                panelCloseButton.text = "Hủy";

                break;

            case "ID":
                
                choosePanelChooseText.text = "Pilih";
               
                // Indonesian keeps the English word for redraw but translates the other three
                // labels.
                choosePanelRedrawText.text = "Redraw";
                
                panelUseButton.text = "Gunakan";
                
                panelCloseButton.text = "Batalkan";

                break;
        }
    }

    /// <summary>
    /// Returns the speech line for one tutorial step in the language stored by Start. tutorialInt
    /// is a step number, not an index. Every language branch lists the same 25 steps, from 0 to 410
    /// with uneven gaps, and any other number gives the empty string. For example, with lang "EN",
    /// tutorialMessage(60) takes the EN branch and then case 60 and returns the double-roll hint,
    /// while tutorialMessage(20) matches no inner case and returns "".
    /// </summary>
    public string tutorialMessage(int tutorialInt)
    {
        // Starting from the empty string means every unmatched path, outer or inner, returns ""
        // rather than null. Callers can assign the result to a Text without a null check.
        string theText = string.Empty;

        // Two levels of switch: language first, then step. A language is complete only if its
        // inner switch has all 25 steps, because a missing step quietly gives the empty string and
        // does not fall back to English.
        switch (lang)
        {
            case "EN":
                // The inner switch has no default, so steps outside the list leave theText empty.
                switch(tutorialInt)
                {
                    case 0:
                        theText = "We're here to teach you\nhow to play Dice Legend";
                        break;

                    case 10:
                        theText = "Select a card for\nrandom play order.";
                        break;

                    // Step 40 follows 10 directly. No language has text for 20 or 30, so calls
                    // with those numbers return empty.
                    case 40:
                        theText = "Yeah. You first.\nTouch to roll the dice.";
                        break;

                    case 50:
                        theText = "T-T You are trapped.";
                        break;

                    case 60:
                        theText = "Roll double to escape.";
                        break;

                    case 70:
                        theText = "Yes! you are free.";
                        break;

                    case 80:
                        theText = "Wow!! You draw a lucky card.";
                        break;

                    case 90:
                        theText = "Nice draw! Roll again now!!";
                        break;

                    case 100:
                        theText = "Oops! You crash into a Barrier\nand need to stop.";
                        break;

                    // The step numbers only label moments in the script. The 5 in this text is
                    // fixed content, not taken from any roll.
                    case 130:
                        theText = "Roll 5 to reach the Stairs.\nYou will also avoid the Barrier.";
                        break;

                    case 140:
                        theText = "Touch this button\nto choose a magical card.";
                        break;

                    // 145 breaks the steps-of-ten pattern and sits between 140 and 150. A caller
                    // has to pass 145 exactly to get this line.
                    case 145:
                        theText = "Use a magical card.";
                        break;

                    case 150:
                        theText = "Great!! you reached the Stairs.\nThe goal is near now.";
                        break;

                    // After 150 the numbers jump unevenly (170, 200, 240, 280), so the caller's
                    // step numbers must match these literals exactly.
                    case 170:
                        theText = "Oh no! you fell into the hole.\nGone back a long way.";
                        break;

                    case 200:
                        theText = "Cool Double, you can roll again.";
                        break;

                    case 240:
                        theText = "Your opponent is too far ahead.\nTry to get that Supply Box.";
                        break;

                    case 280:
                        theText = "Nice! Supply Box helps a lot.";
                        break;

                    case 300:
                        // Steps 380 and 390 belong together. The opponent's 7 is part of the text,
                        // and the code never looks at a real roll.
                        theText = "Wow!! Treasure.";
                        break;

                    case 320:
                        theText = "Only 500 gold?\nLet us pick another one.";
                        break;

                    case 330:
                        theText = "Yeah! 5 GEMS!! That is better.";
                        break;

                    case 370:
                        theText = "Almost there. You got stuck again.";
                        break;

                    case 380:
                        theText = "Hope he rolls less than 7\nand you might justl win.";
                        break;

                    case 390:
                        theText = "No way, it's 7.";
                        break;

                    case 400:
                        theText = "Amazing!! Your skill just worked!\nNow is your chance to take your victory!";
                        break;

                    // 410 is the highest step. Any larger number returns empty in every language.
                    case 410:
                        theText = "Congratulations!\nKeep on playing!";
                        break;

                }


                // Ends the English block. Each language block closes the same way before the next
                // outer case.
                break;

            // Thai branch, with the same 25 step numbers as English. Each line is its own literal.
            case "TH":

                switch (tutorialInt)
                {
                    case 0:
                        theText = "พวกเราจะมาสอนวิธีการเล่นให้นะ";
                        break;

                    case 10:
                        theText = "ขั้นแรก เลือกทายการ์ด ว่าใครจะได้เดินก่อน";
                        break;

                    case 40:
                        theText = "เย้ ได้เดินเป็นคนแรก\nแตะที่ปุ่มนี้เพื่อทอยลูกเต๋าเลย";
                        break;

                    case 50:
                        // This Thai line has a second, parenthesised line after the \n, so its
                        // text box must have room for two lines.
                        theText = "แง้ๆ เดินตกกับดัก\n(ต้องหยุดเดิน1ตา)";
                        break;

                    case 60:
                        theText = "พยายามทอยให้ได้ดับเบิ้ล\nเพื่อจะได้ออกจากับดักทันที";
                        break;

                    case 70:
                        theText = "เย้ ออกจากกับดักแล้ว";
                        break;

                    case 80:
                        theText = "ว้าว!! ได้สุ่มเปิดการ์ดดวง";
                        break;

                    case 90:
                        theText = "โชคดีจัง ได้ทอยอีกครั้ง";
                        break;

                    case 100:
                        theText = "โอ๊ย!! ชนสิ่งกีดขวาง\nเดินต่อไม่ได้เลย";
                        break;

                    case 130:
                        theText = "ถ้าเดินได้ 5 จะได้ขึ้นบันได\nแล้วก็ไม่ต้องชนสิ่งกีดขวางด้วย";
                        break;

                    case 140:
                        theText = "กดปุ่มนี้ เพื่อเลือกใช้การ์ดเวทย์มนต์";
                        break;

                    case 145:
                        theText = "กดใช้การ์ดเวทย์มนต์เลย";
                        break;

                    case 150:
                        theText = "เยี่ยมเลยได้ขึ้นบันได\nจะทำให้เราถึงเส้นชัยเร็วขึ้น";
                        break;

                    case 170:
                        theText = "ไม่นะ เดินตกหลุม !!\nถอยกลับมาเยอะเลย";
                        break;

                    case 200:
                        theText = "เยี่ยม ทอยได้ดับเบิ้ล\nจะได้เดินเพิ่มอีกตา";
                        break;

                    case 240:
                        theText = "คู่แข่งนำไปไกลแล้ว\nต้องเก็บกล่องช่วยเหลือให้ได้";
                        break;

                    case 280:
                        theText = "เยี่ยม กล่องช่วยเหลือช่วยได้เยอะเลย";
                        break;

                    case 300:
                        theText = "ว้าว!! ได้สุ่มเปิดสมบัติ";
                        break;

                    case 320:
                        theText = "ได้แค่ 500 ทองเอง ลองเปิดอีกครั้งดีกว่า";
                        break;

                    case 330:
                        theText = "ว้าว ได้ 5 เพชร เลือกใบนี้เลยละกัน";
                        break;

                    case 370:
                        theText = "ไม่นะ ชนสิ่งกีดขวาง\nเกือบชนะแล้วเชียว";
                        break;

                    case 380:
                        theText = "ถ้าคู่แข่งทอยได้น้อยกว่า 7\nก็ยังชนะได้อยู่ ลุ้นๆๆ";
                        break;

                    case 390:
                        theText = "7 แต้มม ไม่นะ!! จะแพ้แล้ว...";
                        break;

                    case 400:
                        theText = "อุ้บส์! ทักษะเรายังมีประโยชน์\nทอยเต๋าเข้าเส้นชัยเลย";
                        break;

                    case 410:
                        theText = "ยินดีด้วย ได้ลองเล่นจนจบแล้ว\nต่อไปลองพยายามด้วยตัวเองดูนะ";
                        break;

                }
                break;
            // Chinese branch. Every step from the English list is present.
            case "CN":
                switch (tutorialInt)
                {
                    case 0:
                        // The game name stays in Latin letters in this line. The English,
                        // Vietnamese and Indonesian lines do the same, so renaming the game means
                        // editing all four.
                        theText = "我们在这里指导你\n如何玩 Dice Legend。";
                        break;

                    case 10:
                        theText = "为 随机游玩顺序选择一张卡。";
                        break;

                    case 40:
                        theText = "是啊 你先开始。\n点击投骰子吧。";
                        break;

                    case 50:
                        theText = "T-T你被困了";
                        break;

                    case 60:
                        theText = "投骰子两次逃跑";
                        break;

                    case 70:
                        theText = "是的！你自由了。";
                        break;

                    case 80:
                        theText = "ว哇！！ 您抽到一张幸运卡";
                        break;

                    case 90:
                        theText = "非常好，再投多一次吧！！";
                        break;

                    case 100:
                        theText = "哎呀，你遇到障碍，需要停下来。";
                        break;

                    case 130:
                        theText = "马上投到5点就能到达楼梯。\n你也可以避开障碍。";
                        break;

                    case 140:
                        theText = "点击此按钮\n选择一张魔法卡。";
                        break;

                    case 145:
                        theText = "使用一张魔法卡";
                        break;

                    case 150:
                        theText = "很好！！ 您到达楼梯了。\n离目标更近了。";
                        break;

                    case 170:
                        theText = "不好了！ 你掉入了洞里。\n赶快回头吧。";
                        break;

                    case 200:
                        theText = "酷！ 两次！ 你可以再投骰子一次";
                        break;

                    case 240:
                        theText = "您的对手太遥远了。\n尝试拿到那供应盒。";
                        break;

                    case 280:
                        theText = "很好！ 供应盒帮助很多。";
                        break;

                    case 300:
                        theText = "ว哇！！ 宝藏！";
                        break;

                    case 320:
                        theText = "只有500金？\n让我们选择另一个。";
                        break;

                    case 330:
                        theText = "ว很好！ 5颗宝石 !! 这比较好。";
                        break;

                    case 370:
                        theText = "哦，差不多到了。你再次被卡住了";
                        break;

                    case 380:
                        theText = "希望他可以投小于7点\n那您就赢了";
                        break;

                    case 390:
                        theText = "不！！是7点。。。";
                        break;

                    case 400:
                        theText = "太棒了！！您的技能很棒！\n马上领取您的胜利吧！";
                        break;

                    case 410:
                        theText = "恭喜！\n继续加油！";
                        break;

                }
                break;
            // Japanese branch. Several lines here use \n to break longer sentences into two lines.
            case "JP":
                switch (tutorialInt)
                {
                    case 0:
                        theText = "さあ、一緒に基本のプレイ方法を学ぼう。";
                        break;

                    case 10:
                        theText = "まずはカードを選んで、プレイ順番を決めよう。";
                        break;

                    case 40:
                        theText = "わぁい！スタートプレイヤーだ。\nこのボタンをタップして、ダイスを振ろう。";
                        break;

                    case 50:
                        theText = "o(TヘTo) 罠にかかった。\n(次のターンにスキップさせます).";
                        break;

                    case 60:
                        theText = "ダブルを出せることで、罠から抜け出せるよ。";
                        break;

                    case 70:
                        theText = "わぁい！罠から抜け出せたよ。";
                        break;

                    case 80:
                        theText = "わぁい！！ラッキーカードを引けた。";
                        break;

                    case 90:
                        theText = "ラッキー！もう一度ダイスを振れるよ。";
                        break;

                    case 100:
                        theText = "ああ！障害物をぶつかったせいで、\n先に進めないよ。";
                        break;

                    case 130:
                        theText = "「5」出た目で階段を上られるよ。\n階段を上ると、障害物をぶつからなくなる。";
                        break;

                    case 140:
                        theText = "このボタンをタップして、\n魔法カードを使おう。";
                        break;

                    case 145:
                        theText = "魔法カードを使って。";
                        break;

                    case 150:
                        theText = "すごい！！階段を上られる。\nこれでゴールに早くたどり着くことができるよ。";
                        break;

                    case 170:
                        theText = "そんな！落とし穴に落ちた。\nかなり後ろに下がるよ。";
                        break;

                    case 200:
                        theText = "わぁい！ダブルが出た！もう一度ダイスを振れるよ。";
                        break;

                    case 240:
                        theText = "相手がかなり先に進んだよ。\n支援箱をゲットしよう。";
                        break;

                    case 280:
                        theText = "わぁい！支援箱はかなり有効であったよ。";
                        break;

                    case 300:
                        theText = "わぁい！！宝箱だ！";
                        break;

                    case 320:
                        theText = "500ゴールドだけ？\nじゃ、もう一回開こうか。";
                        break;

                    case 330:
                        theText = "すごい！ジェム5個だ！！これにする。";
                        break;

                    case 370:
                        theText = "ああ！障害物をぶつかちゃった！！";
                        break;

                    case 380:
                        theText = "おねがい！「7」以下の目が出て。\nそうなれば、あなたは勝ち目がある。";
                        break;

                    case 390:
                        theText = "ああ！！「7」が出た...";
                        break;

                    case 400:
                        theText = "わぁい！あなたのスキルが効いたよ。\nダイスを振って、ゴールに入ろう。";
                        break;

                    case 410:
                        theText = "おめでとう！これでチュートリアルは終わったよ。\n次は自分の力でプレイしてね！";
                        break;

                }
                break;
            // Korean branch. Some lines have spaces right after \n, and those spaces appear at the
            // start of the second line.
            case "KR":
                switch (tutorialInt)
                {
                    case 0:
                        theText = "게임 플레이 방법을 설명해 드릴게요.";
                        break;

                    case 10:
                        theText = "일단 누가 먼자 플레이한지 카드 선택하세요.";
                        break;

                    case 40:
                        theText = "그래! 당신 먼저 하세요.\n 주사위 던지기 위해서 이 버튼을 터치하세요.";
                        break;

                    case 50:
                        theText = "T-T 함정에 빠졌습니다.\n(1턴 이동할 수 없게 됩니다.)";
                        break;

                    case 60:
                        theText = "더블 던지는 것으로\n 함정에서 벗어날 수 있습니다.";
                        break;

                    case 70:
                        theText = "와우! 함정에서 벗어났습니다.";
                        break;

                    case 80:
                        theText = "와우! 행운의 카드를 뽑을 수 있습니다.";
                        break;

                    case 90:
                        theText = "대박! 다시 던질 수 있습니다.";
                        break;

                    case 100:
                        theText = "아! 장애물을 부딪혔습니다.\n이동할 수 없습니다.";
                        break;

                    case 130:
                        theText = "5 칸 이동하면 계단을 올라갈 수 있습니다.\n그리고 장애물을 부딪치지 않게 됩니다.";
                        break;

                    case 140:
                        theText = "이 버튼을 터치하면 마법 카드를 선택할 수 있습니다.";
                        break;

                    case 145:
                        theText = "마법 카드를 사용하기 위해서 터치하세오.";
                        break;

                    case 150:
                        theText = "훌륭하군! ! 계단을 올랐습니다.\n 목표는 지금 가까이 있습니다.";
                        break;

                    case 170:
                        theText = "오 안돼! 함정에 빠졌습니다. \n  많이 뒤로 이동하게 됩니다.";
                        break;

                    case 200:
                        theText = "멋지다!! 더블이 나왔다! \n 주사위를 다시 던질 수 있습니다.";
                        break;

                    case 240:
                        theText = "상대방이 너무 멀리 앞서 있습니다. \n 보급품 상자를 받으려고 노력하세요.";
                        break;

                    case 280:
                        theText = "좋다! 보급품 상자는 많은 도움이 됩니다.";
                        break;

                    case 300:
                        theText = "와우! 보물 상자!";
                        break;

                    case 320:
                        theText = "단지 500 골드? 다시 열어 보세요.";
                        break;

                    case 330:
                        theText = "와우! 5 젬! 이거 좋습니다.";
                        break;

                    case 370:
                        theText = "안 돼! 장애물을 부딪혔습니다.\n거의 승리할 뻔 했습니다";
                        break;

                    case 380:
                        theText = "상대방의 던지기 결과가 7 이하 나오면\n 승리할 기회가 있습니다.";
                        break;

                    case 390:
                        theText = "안돼!! 던지기 결과는 7....";
                        break;

                    case 400:
                        theText = "와우! 당신의 스킬은 도움이 많이 됩니다.\n골인으로 주사위를 던져 보세요.";
                        break;

                    case 410:
                        theText = "축하합니다! 이제 연습은 끝났어. \n 다음은 자신의 힘으로 플레이 하세요.";
                        break;

                }
                break;
            // Vietnamese branch, with the same step list and the same empty-string result for
            // unknown steps.
            case "VN":
                switch (tutorialInt)
                {
                    case 0:
                        theText = "Chúng ta ởi đây để hướng dẫn bạn \ncách để chơi Dice Legend.";
                        break;

                    case 10:
                        theText = "Chọn một thẻ bải \n để chơi ngẫu nhiên.";
                        break;

                    case 40:
                        theText = "Tốt. Đầu tiên bạn cần .\n chạm để xoay xí ngầu.";
                        break;

                    case 50:
                        theText = "T-T Bạn đang bị mắc kẹt.";
                        break;

                    case 60:
                        theText = "Xoay 2 lần để thoát ra.";
                        break;

                    case 70:
                        theText = "Tốt! Bạn đã tự do.";
                        break;

                    case 80:
                        theText = "Wow!! Bạn nhận mộ thẻ mai mắn.";
                        break;

                    case 90:
                        theText = "Kinh dị ! Làm lại vài lần đi!!";
                        break;

                    case 100:
                        theText = "Không ! Bạn dụng phải chướng ngại nnên không thể đi tiếp.";
                        break;

                    case 130:
                        theText = "Xoay 5 lần để tới cầu thang.\nBạn sẽ thoát khỏi chướng ngại.";
                        break;

                    case 140:
                        theText = "Nhấn vào đây \n để chọn thẻ bài.";
                        break;

                    case 145:
                        theText = "Sử dụng thẻ bài ma thuật.";
                        break;

                    case 150:
                        theText = "Tuyệt!! bạn đã tới Cầu thang \n Đây là mục tiêu hiện tại.";
                        break;

                    case 170:
                        theText = "Oh không! Bạn lọt xuống hố.\n Mất nhiều thời gian để quay lại.";
                        break;

                    case 200:
                        theText = "Ngon! x2! Bạn có thể xoay lần nửa.";
                        break;

                    case 240:
                        theText = "Đối thủ của bạn ở cách xa phía trước.\n Cố lấy hộp hỗ trợ.";
                        break;

                    case 280:
                        theText = "Tốt! Hộp hỗ trợ sẽ giúp ích khá nhiều.";
                        break;

                    case 300:
                        theText = "Wow!! Kho Báu!";
                        break;

                    case 320:
                        theText = "Chỉ 500 Vàng?\n Sao không cho món khác.";
                        break;

                    case 330:
                        theText = "Quá tuyệt! 5 viên Ngọc!! Nó quá ngon.";
                        break;

                    case 370:
                        theText = "Lại chổ này. Bạn bị kẹt lần nửa.";
                        break;

                    case 380:
                        theText = "Hy vọng bạn xoay được dưới 7\n và có lẻ bạn chiến thắng.";
                        break;

                    case 390:
                        theText = "Không!! là số 7...";
                        break;

                    case 400:
                        theText = "Kinh ngạc!! Kỹ năng của bạn thật khá !\n Và bây giờ thơi cơ chiến thắng của bạn đã tới!";
                        break;

                    case 410:
                        theText = "Xin chúc mừng!\n Hãy tiếp tục chơi nha!";
                        break;

                }
                break;
            // Indonesian branch, the last outer case. Any language code not listed falls through
            // to the return with theText still empty.
            case "ID":
                switch (tutorialInt)
                {
                    case 0:
                        theText = "Kami di sini untuk membimbing kamu\nBagaimana bermain Dice Legend.";
                        break;

                    case 10:
                        theText = "Pilih kartu\nBermain secara acak.";
                        break;

                    case 40:
                        theText = "Yeah. Kamu pertama.\nSentuh untuk lempar dadu.";
                        break;

                    case 50:
                        theText = "T-T Kamu terjebak.";
                        break;

                    case 60:
                        theText = "Lempar ganda untuk keluar.";
                        break;

                    case 70:
                        theText = "Ya! Kamu bebas.";
                        break;

                    case 80:
                        theText = "Wow!! Kamu mendapatkan lucky card.";
                        break;

                    case 90:
                        theText = "Lemparan yang bagus! Lempar lagi sekarang!!";
                        break;

                    case 100:
                        theText = "Ups! Kamu menabrak sebuah Barrier\ndan berhenti.";
                        break;

                    case 130:
                        theText = "Lempar 5 untuk mencapai Tangga.\nKamu akan menghindari Barrier.";
                        break;

                    case 140:
                        theText = "Sentuh tombol ini\nuntuk memilih magical card.";
                        break;

                    case 145:
                        theText = "Gunakan magical card.";
                        break;

                    case 150:
                        theText = "Bagus!! Kamu mencapai Tangga.\nGoal sudah dekat sekarang.";
                        break;

                    case 170:
                        theText = "Oh tidak! kamu jatuh ke dalam lubang.\nPergi jauh-jauh.";
                        break;

                    case 200:
                        theText = "Keren! Double! Kamu bisa melempar lagi.";
                        break;

                    case 240:
                        // Unlike the English step 240, this line has no \n, so it relies on the
                        // Text component to wrap.
                        theText = "Lawanmu terlalu jauh di depan. Cobalah untuk mendapatkan Supply Box.";
                        break;

                    case 280:
                        theText = "Bagus! Supply Box sangat membantu.";
                        break;

                    case 300:
                        theText = "Wow!! Treasure!";
                        break;

                    case 320:
                        theText = "Hanya 500 gold?\nMari kita pilih yang lain.";
                        break;

                    case 330:
                        theText = "Yeah! 5 GEMS !! Lebih baik.";
                        break;

                    case 370:
                        theText = "Hampir sampai. Kamu terjebak lagi";
                        break;

                    case 380:
                        theText = "Berharap dia melempar kurang dari 7\ndan mungkin kamu akan menang.";
                        break;

                    case 390:
                        theText = "Tidak!! Ini adalah 7...";
                        break;

                    case 400:
                        theText = "Menakjubkan !! skill kamu baru saja bekerja!\nSekarang adalah kesempatan kamu untuk meraih kemenangan!";
                        break;

                    case 410:
                        theText = "Selamat!\nTetap bermain!";
                        break;

                }
                break;
        }

        // The only exit. theText is either one literal from the matched case or the empty string
        // it started as.
        return theText;

    }

    /// <summary>
    /// Returns the description of a lucky-draw outcome. tid runs 0–23 in every language branch. Ids
    /// outside that range hit the branch's default, which differs: a single space for EN, JP, VN
    /// and ID, the empty string for KR, and a full sentence for TH and CN. An unmatched language
    /// code returns the empty string. For example, lang "KR" with tid 30 returns "", while lang
    /// "EN" with tid 30 returns " ".
    /// </summary>
    public string GetLuckyDesc(int tid)
    {
        // This starting value survives only when lang matches no case, because every inner switch
        // has a default that assigns desc.
        string desc = string.Empty;

        // The language is chosen first and the outcome id second. One id must mean the same
        // outcome in every branch, since callers pass the same id whatever the language.
        switch (lang)
        {
            case "EN":
                switch (tid)
                {
                    case 0:
                        desc = "Nothing happens...";
                        break;
                    case 1:
                        desc = "Get 10 Gem";
                        break;
                    case 2:
                        desc = "Swap position of all all heroes.";
                        break;
                    case 3:
                        desc = "Play again.";
                        break;
                    case 4:
                        desc = "Stop 1 turn";
                        break;
                    case 5:
                        desc = "It's trap!";
                        break;
                    case 6:
                        // Block ranges, repeat counts and amounts in these texts are fixed
                        // literals. No value is passed in, so if a rule changes every language's
                        // line must be updated by hand.
                        desc = "All heroes are randomly Knockback or Knockforth 1-3 blocks 3 times.";
                        break;
                    case 7:
                        desc = "Leading hero gets Knockback 12 blocks.";
                        break;
                    case 8:
                        desc = "Trailing hero get Knockedforth 12 step blocks.";
                        break;
                    case 9:
                        desc = "All heroes are Confuse.";
                        break;
                    case 10:
                        desc = "You are Shocked.";
                        break;
                    case 11:
                        desc = "You are running to the nearest Treasure Chest.";
                        break;
                    case 12:
                        // Only English and Thai write the grouped form 77,777. The other languages
                        // write 77777, and no number formatting runs here.
                        desc = "Get 77,777 gold";
                        break;
                    case 13:
                        desc = "Pay 5,000 Gold to referee.";
                        break;
                    case 14:
                        desc = "All heroes jump to the first place.";
                        break;
                    case 15:
                        desc = "All heroes jump to the last place.";
                        break;
                    case 16:
                        desc = "All heroes except you gets Judgement.";
                        break;
                    case 17:
                        desc = "You are Knockforth 6 blocks.";
                        break;
                    case 18:
                        desc = "Randomly fires water rocket. Target is Knockback 5 blocks.";
                        break;
                    case 19:
                        desc = "You move back 4 blocks.";
                        break;
                    case 20:
                        desc = "All heroes walk forward 5 blocks and gets a random status.";
                        break;
                    case 21:
                        desc = "Randomly walk 1-12 blocks forward or backward";
                        break;
                    case 22:
                        desc = "You randomly jump to the same position as another hero.";
                        break;
                    case 23:
                        desc = "All heroes get a Treasure Chest.";
                        break;
                    // The English default is a single space, not empty. A Text showing it looks
                    // blank, but a check for an empty string will not see it as empty.
                    default:
                        desc = " ";
                        break;
                }
                break;
            case "TH":
                switch (tid)
                {
                    case 0:
                        desc = "ไม่มีอะไรเกิดขึ้น";
                        break;
                    case 1:
                        desc = "ได้รับ 10 เพชร";
                        break;
                    case 2:
                        desc = "สลับที่ผู้เล่นทั้งหมด";
                        break;
                    case 3:
                        desc = "ได้เดินอีกครั้ง";
                        break;
                    case 4:
                        desc = "คุณหยุดเดิน 1 ตา";
                        break;
                    case 5:
                        desc = "คุณติดกับดัก !";
                        break;
                    case 6:
                        // Each \" inside the literal becomes a double quote in the output, used
                        // here to quote the effect names.
                        desc = "สุ่มผู้เล่นทุกคนติด\"Knockback\"หรือ\"Knockup\"1~3 ช่อง3ครั้ง";
                        break;
                    case 7:
                        desc = "ผู้เล่นอันดับที่ 1 โดน \"Knockback\"กลับไป 12 ช่อง";
                        break;
                    case 8:
                        desc = "ผู้เล่นอันดับสุดท้าย โดน \"Knockup\"ขึ้นไป 12 ช่อง";
                        break;
                    case 9:
                        desc = "ทุกคนติดสถานะ \"มึนงง\" (Confuse)";
                        break;
                    case 10:
                        desc = "ผู้เปิดการ์ดดวง ติด\"ซ็อก\"(Shock)";
                        break;
                    case 11:
                        desc = "ผู้เปิดการ์ดดวง วิ่งไปหาหีบที่ใกล้ที่สุด";
                        break;
                    case 12:
                        desc = "ได้รับ 77,777  ทอง";
                        break;
                    case 13:
                        desc = "คุณจ่ายเงิน 5,000 ทอง";
                        break;
                    case 14:
                        desc = "ทุกคนไปเริ่มที่ ผู้เล่นอันดับที่ 1";
                        break;
                    case 15:
                        desc = "ทุกคนไปเริ่มที่ ผู้เล่นอันดับสุดท้าย";
                        break;
                    case 16:
                        desc = "ผู้เล่นอื่นทุกคนติดสถาน \"ตัดสิน\" (Judgment)";
                        break;
                    case 17:
                        desc = "ผู้เปิดการ์ดดวง \"knockup\" 6 ช่อง";
                        break;
                    case 18:
                        desc = "สุ่มยิงจรวดน้ำใส่ผู้เล่นคนอื่น 1 คน \"Knockback\" กลับ 5 ช่อง";
                        break;
                    case 19:
                        desc = "คุณถอยหลังกลับ 4 ช่อง";
                        break;
                    case 20:
                        desc = "ทุกคนเคลื่อนที่ไปข้างหน้า 5 ช่อง และ สุ่มติดสถานะ";
                        break;
                    case 21:
                        desc = "สุ่มไปข้างหน้าหรือถอยหลัง 1~12 ช่อง";
                        break;
                    case 22:
                        desc = "ผู้เปิดการ์ดดวงจะถูกสุ่มไปอยู่ช่องเดียวกันกับผู้เล่นอื่น";
                        break;
                    case 23:
                        desc = "ทุกคนได้เปิดสุ่มสมบัติ";
                        break;
                    // The Thai default is exactly the same literal as case 0, so an unknown id
                    // displays the same as outcome 0.
                    default:
                        desc = "ไม่มีอะไรเกิดขึ้น";
                        break;
                }
                break;
            case "CN":
                switch (tid)
                {
                    case 0:
                        desc = "没事情发生。。。";
                        break;
                    case 1:
                        desc = "拿10颗宝石";
                        break;
                    case 2:
                        desc = "交换所有英雄的位置。";
                        break;
                    case 3:
                        desc = "再玩一次";
                        break;
                    case 4:
                        desc = "停一回";
                        break;
                    case 5:
                        desc = "是个陷阱！";
                        break;
                    case 6:
                        desc = "所有的英雄都是随机击退或向前 1-3格3次。";
                        break;
                    case 7:
                        desc = "领先的英雄得到击退12格。";
                        break;
                    case 8:
                        desc = "最尾的英雄得到向前12格。";
                        break;
                    case 9:
                        desc = "所有的英雄都混淆。";
                        break;
                    case 10:
                        desc = "你很震惊";
                        break;
                    case 11:
                        desc = "你跑到最近的宝箱。";
                        break;
                    case 12:
                        desc = "获得77777金。";
                        break;
                    case 13:
                        desc = "支付5000黄金给裁判。";
                        break;
                    case 14:
                        desc = "所有的英雄都跳到第一名。";
                        break;
                    case 15:
                        desc = "所有的英雄都跳到最后一名。";
                        break;
                    case 16:
                        desc = "除了你以外的所有英雄都得到审判。";
                        break;
                    case 17:
                        desc = "您可以向前6格。";
                        break;
                    case 18:
                        desc = "随机放射水火箭。 目标是击退5格。";
                        break;
                    case 19:
                        desc = "您移回4格";
                        break;
                    case 20:
                        desc = "所有英雄前进5格，并获得随机状态。";
                        break;
                    case 21:
                        desc = "随机向前或向后移动1至12格";
                        break;
                    case 22:
                        desc = "您随机跳到与另一个英雄相同的位置。";
                        break;
                    case 23:
                        desc = "所有的英雄都会得到宝箱。";
                        break;
                    // The Chinese default is a non-empty literal, the same one GetTitle uses as
                    // its Chinese fallback title.
                    default:
                        desc = "普通人";
                        break;
                }
                break;
            case "JP":
                switch (tid)
                {
                    case 0:
                        desc = "何も起こっていません。";
                        break;
                    case 1:
                        desc = "ジェム10個を獲得しました。";
                        break;
                    case 2:
                        desc = "ヒーロー全員はランダムで場所を交換します。";
                        break;
                    case 3:
                        desc = "もう一度移動することができます。";
                        break;
                    case 4:
                        desc = "1ターンスキップさせます。";
                        break;
                    case 5:
                        desc = "罠にかかりました！";
                        break;
                    case 6:
                        desc = "ヒーロー全員はランダムに3回1-3マスKnockbackまたはKnockforthさせます。";
                        break;
                    case 7:
                        desc = "一番前に居るヒーローを12マスKnockedbackさせます。";
                        break;
                    case 8:
                        desc = "一番後ろに居るヒーローを12マスKnockedforthさせます。";
                        break;
                    case 9:
                        desc = "ヒーロー全員はConfuse状態になります。";
                        break;
                    case 10:
                        desc = "あなたがShock状態になります。";
                        break;
                    case 11:
                        desc = "あなたが一番近くの宝箱に移動させます。";
                        break;
                    case 12:
                        desc = "77777ゴールドを獲得しました。";
                        break;
                    case 13:
                        desc = "審判員に5000ゴールドを払わなければなりません。";
                        break;
                    case 14:
                        desc = "全員が一番前に居るヒーローへジャンプします。";
                        break;
                    case 15:
                        desc = "全員が一番後ろに居るヒーローへジャンプします。";
                        break;
                    case 16:
                        desc = "あなた以外のヒーローはJudgement状態になります。";
                        break;
                    case 17:
                        desc = "あなたが6マスKnockさせます。";
                        break;
                    case 18:
                        desc = "ロケットをランダムで撃ちます。目標は5マスKnockbackさせます。";
                        break;
                    case 19:
                        desc = "4マス後ろに移動させます。";
                        break;
                    case 20:
                        desc = "ヒーロー全員は5マス前に移動させ、状態異常をランダムで発生させます。";
                        break;
                    case 21:
                        desc = "ランダムで1-12マス前または後ろに移動させます。";
                        break;
                    case 22:
                        desc = "あなたがランダムで他のヒーローと同じマスにジャンプします。";
                        break;
                    case 23:
                        desc = "ヒーロー全員が宝箱を獲得します。";
                        break;
                    default:
                        desc = " ";
                        break;
                }
                break;
            case "KR":
                switch (tid)
                {
                    case 0:
                        desc = "아무것도 없습니다.";
                        break;
                    case 1:
                        desc = "10 젬 획득";
                        break;
                    case 2:
                        desc = "영웅의 위치를 전체 교체합니다.。";
                        break;
                    case 3:
                        desc = "다시 이동할 수 있습니다.";
                        break;
                    case 4:
                        desc = "1 턴 이동할 수 없습니다.";
                        break;
                    case 5:
                        desc = "함정에 걸렸습니다!";
                        break;
                    case 6:
                        desc = "모든 영웅을 랜덤으로 3번 1-3 칸 뒤로 이동 이나 앞으로 이동 시킵니다.";
                        break;
                    case 7:
                        desc = "1등 영웅을 12 칸 뒤로 이동 시킵니다.";
                        break;
                    case 8:
                        desc = "맨 뒤에 위치한 영웅을 12 칸  앞으로 이동 시킵니다.";
                        break;
                    case 9:
                        desc = "모든 영웅은 혼란 상태를 걸립니다.";
                        break;
                    case 10:
                        desc = "당신은 충격 상태를 걸립니다.";
                        break;
                    case 11:
                        desc = "당신이 가장 가까운 보물 상자로 이동합니다";
                        break;
                    case 12:
                        desc = "77777 골드 획득";
                        break;
                    case 13:
                        desc = "심판원에게 5000 골드를 지불합니다.";
                        break;
                    case 14:
                        desc = "모든 영웅이 1등 영웅의 위치로 이동합니다.";
                        break;
                    case 15:
                        desc = "모든 영웅이 맨 뒤로 이동합니다.";
                        break;
                    case 16:
                        desc = "모든 영웅은 심판 상태를 걸립니다.。";
                        break;
                    case 17:
                        desc = "당신은 6 칸 앞으로 이동됩니다.";
                        break;
                    case 18:
                        desc = "1명의 다른 영웅에게 물 로켓을 랜덤으로 발사합니다. 5칸 뒤로 이동 시킵니다.";
                        break;
                    case 19:
                        desc = "4 칸 뒤로 이동시킵니다.";
                        break;
                    case 20:
                        desc = "모든 영웅이 5 칸 앞으로 이동하고 랜덤으로 상태를 걸립니다.";
                        break;
                    case 21:
                        desc = "1-12 칸 랜덤으로 앞이나 뒤로 이동시킵니다.";
                        break;
                    case 22:
                        desc = "당신이 랜덤으로 다른 영웅과 같은 위치로 이동됩니다.";
                        break;
                    case 23:
                        desc = "모든 영웅이 보물 상자를 열 수 있습니다.";
                        break;
                    // The Korean default is string.Empty, unlike the single space used in several
                    // other languages.
                    default:
                        desc = string.Empty;
                        break;
                }
                break;
            case "VN":
                switch (tid)
                {
                    case 0:
                        desc = "Không có vấn đề gì...";
                        break;
                    case 1:
                        desc = "Nhận 10 Ngọc.";
                        break;
                    case 2:
                        desc = "Đổi vị trí tất cả anh hùng.";
                        break;
                    case 3:
                        desc = "Chơi lại.";
                        break;
                    case 4:
                        desc = "Dừng 1 lượt";
                        break;
                    case 5:
                        desc = "Đây là bẫy.";
                        break;
                    case 6:
                        desc = "Tất cả anh hùng ngẫu nhiên bị Đẩy tói hoặc Đẩy lui  1-3 ô 3 lần.";
                        break;
                    case 7:
                        desc = "Anh hùng dẫn đầu bị Đẩy lùi 12 ô.";
                        break;
                    case 8:
                        desc = "Anh hùng cạnh sau bị Đẩy tới 12 ô.";
                        break;
                    case 9:
                        desc = "Các anh hùng đang Hỗn loạn";
                        break;
                    case 10:
                        desc = "Bạn đã bị Sốc.";
                        break;
                    case 11:
                        desc = "Bạn đang chạy tới kho báo gần nhất.";
                        break;
                    case 12:
                        desc = "Nhận 77777 Vàng.";
                        break;
                    case 13:
                        desc = "Trả 5000 vàng cho trọng tài.";
                        break;
                    case 14:
                        desc = "Tất cả anh hùng nhảy tới vị trí đầu tiên.";
                        break;
                    case 15:
                        desc = "Tất cả anh hùng nhảy tới vị trí cuối cùng.";
                        break;
                    case 16:
                        desc = "Tất cả anh hùng trừ bạn nhận Phán quyết.";
                        break;
                    case 17:
                        desc = "Bạn bị Đẩy tới 6 ô.";
                        break;
                    case 18:
                        desc = "Ngẫu nhiên bắn tên lửa nước. Mục tiêu bị Đẩy lùi 5 ô.";
                        break;
                    case 19:
                        desc = "Bạn di chuyển lùi 4 ô.";
                        break;
                    case 20:
                        desc = "Tất cả anh hùng đi lên trước 5 ô ngẫu nhiên.";
                        break;
                    case 21:
                        desc = "Ngẫu nhiên đi tới hoặc đi lùi 1-12 ô ";
                        break;
                    case 22:
                        desc = "Bạn ngẫu nhiên nhảy tới vị trí của anh hùng khác.";
                        break;
                    case 23:
                        desc = "Tất cả anh hùng nhận được một hộp kho báo.";
                        break;
                    default:
                        desc = " ";
                        break;
                }
                break;
            case "ID":
                switch (tid)
                {
                    case 0:
                        desc = "Tidak ada yang terjadi...";
                        break;
                    case 1:
                        desc = "Dapatkan 10 Gems.";
                        break;
                    case 2:
                        desc = "Tukar posisi semua hero.";
                        break;
                    case 3:
                        desc = "Main lagi.";
                        break;
                    case 4:
                        desc = "Berhenti 1 putaran.";
                        break;
                    case 5:
                        desc = "Ini jebakan!";
                        break;
                    case 6:
                        desc = "Semua hero secara acak Knockback atau Knockforth 1-3 kotak 3 kali.";
                        break;
                    case 7:
                        desc = "Hero yang memimpin mendapat Knockback 12 kotak.";
                        break;
                    case 8:
                        desc = "Hero yang ketinggalan mendapatkan Knockforth 12 kotak.";
                        break;
                    case 9:
                        desc = "Semua hero Confuse.";
                        break;
                    case 10:
                        desc = "Kamu Shock.";
                        break;
                    case 11:
                        desc = "Kamu melangkah ke Treasure Chest terdekat.";
                        break;
                    case 12:
                        desc = "Dapatkan 77777 Gold.";
                        break;
                    case 13:
                        desc = "Bayar 5000 gold untuk wasit.";
                        break;
                    case 14:
                        desc = "Semua hero melompat ke tempat pertama.";
                        break;
                    case 15:
                        desc = "Semua hero melompat ke tempat terakhir.";
                        break;
                    case 16:
                        desc = "Semua hero kecuali kamu mendapat Judgement.";
                        break;
                    case 17:
                        desc = "Kamu Knockforth 6 kotak.";
                        break;
                    case 18:
                        desc = "Secara acak membakar roket air. Target Knockback 5 kotak.";
                        break;
                    case 19:
                        desc = "Anda bergerak mundur 4 blok.";
                        break;
                    case 20:
                        desc = "Semua hero melangkah 5 blok dan mendapat status acak.";
                        break;
                    case 21:
                        desc = "Bergerak random 1-12 kotak ke depan atau ke belakang";
                        break;
                    case 22:
                        desc = "Kamu secara acak melompat ke posisi yang sama dengan hero lainnya.";
                        break;
                    case 23:
                        desc = "Semua hero mendapatkan Treasure Chest.";
                        break;
                    default:
                        desc = " ";
                        break;
                }
                break;
        }

        // desc is returned as assigned, with no trimming, so the single-space defaults reach the
        // caller unchanged.
        return desc;
    }

    /// <summary>
    /// Returns a player title for tid 1–18. Zero, negative numbers and anything above 18 get the
    /// language's fallback title from default. English and Indonesian share one list of English
    /// titles. An unmatched language code returns the empty string set first. For example, lang
    /// "ID" with tid 8 runs the shared block and returns "Snail", while an unlisted code returns
    /// "".
    /// </summary>
    public string GetTitle(int tid)
    {
        string desc = string.Empty;

        switch (lang)
        {
            // Stacked labels with no statement between them are the one kind of fall-through C#
            // allows, so "ID" runs the English block.
            case "EN":
            case "ID":
                switch (tid)
                {
                    case 1:
                        desc = "Accidental Win";
                        break;
                    case 2:
                        desc = "Top Speed Hiker";
                        break;
                    case 3:
                        desc = "On Fire";
                        break;
                    case 4:
                        desc = "Rich Man";
                        break;
                    case 5:
                        desc = "Gold Hunter";
                        break;
                    case 6:
                        desc = "Legendary Star";
                        break;
                    case 7:
                        desc = "Epic Star";
                        break;
                    case 8:
                        desc = "Snail";
                        break;
                    case 9:
                        desc = "Navigator";
                        break;
                    case 10:
                        desc = "RIP";
                        break;
                    case 11:
                        desc = "Just Standing";
                        break;
                    case 12:
                        desc = "JailBreaker";
                        break;
                    case 13:
                        desc = "Oracle";
                        break;
                    case 14:
                        desc = "Tresure hunter";
                        break;
                    case 15:
                        desc = "Tractor";
                        break;
                    case 16:
                        desc = "Magician";
                        break;
                    case 17:
                        desc = "20th Century Dice";
                        break;
                    case 18:
                        desc = "Road Runner";
                        break;
                    // Fallback for any id without a title, including 0. Titles start at 1 here,
                    // while GetLuckyDesc outcomes start at 0.
                    default:
                        desc = "Normal Guy";
                        break;
                }
                break;
            // Thai titles, ids 1–18, with their own fallback in default.
            case "TH":
                switch (tid)
                {
                    case 1:
                        desc = "เอาจนได้";
                        break;
                    case 2:
                        desc = "รีบไปไหน";
                        break;
                    case 3:
                        desc = "ยังไม่ทันไร";
                        break;
                    case 4:
                        desc = "เศรษฐี";
                        break;
                    case 5:
                        desc = "นัก ขุด ทอง";
                        break;
                    case 6:
                        desc = "ไขว่คว้าหาดาว";
                        break;
                    case 7:
                        desc = "แต้มล้นหลาม";
                        break;
                    case 8:
                        desc = "น้องหอยทาก";
                        break;
                    case 9:
                        desc = "ปีนลูกเดียว";
                        break;
                    case 10:
                        desc = "หล่นกระจาย";
                        break;
                    case 11:
                        desc = "ผู้เดียวดาย";
                        break;
                    case 12:
                        desc = "นักแหกคุก";
                        break;
                    case 13:
                        desc = "นักดูหมอ";
                        break;
                    case 14:
                        desc = "เจ้าแห่งคลัง";
                        break;
                    case 15:
                        desc = "ผู้เก็บกวาด";
                        break;
                    case 16:
                        desc = "ผู้คุมเกม";
                        break;
                    case 17:
                        desc = "หมดหน้าตัก";
                        break;
                    case 18:
                        desc = "วิ่ง หน้า ตั้ง";
                        break;
                    default:
                        desc = "คนธรรมดา";
                        break;
                }
                break;
            // Chinese titles, ids 1–18. Its default literal matches the Chinese default in
            // GetLuckyDesc.
            case "CN":
                switch (tid)
                {
                    case 1:
                        desc = "意外胜利";
                        break;
                    case 2:
                        desc = "最高速度徒步旅行者";
                        break;
                    case 3:
                        desc = "着火";
                        break;
                    case 4:
                        desc = "有钱人";
                        break;
                    case 5:
                        desc = "金猎人";
                        break;
                    case 6:
                        desc = "传奇之星";
                        break;
                    case 7:
                        desc = "史诗之星";
                        break;
                    case 8:
                        desc = "蜗牛";
                        break;
                    case 9:
                        desc = "航海家";
                        break;
                    case 10:
                        desc = "安息";
                        break;
                    case 11:
                        desc = "孤独者";
                        break;
                    case 12:
                        desc = "脱獄王";
                        break;
                    case 13:
                        desc = "神谕";
                        break;
                    case 14:
                        desc = "淘金者";
                        break;
                    case 15:
                        desc = "拖拉机";
                        break;
                    case 16:
                        desc = "魔术师";
                        break;
                    case 17:
                        desc = "20世纪骰子";
                        break;
                    case 18:
                        desc = "路人";
                        break;
                    default:
                        desc = "普通人";
                        break;
                }
                break;
            case "JP":
                switch (tid)
                {
                    case 1:
                        desc = "偶然の勝利";
                        break;
                    case 2:
                        desc = "トップスピードハイカー";
                        break;
                    case 3:
                        desc = "燃えてきたー";
                        break;
                    case 4:
                        desc = "お金持ち";
                        break;
                    case 5:
                        desc = "ゴールドハンター";
                        break;
                    case 6:
                        desc = "レジェンダリースター";
                        break;
                    case 7:
                        desc = "エピックスター";
                        break;
                    case 8:
                        desc = "カタツムリ";
                        break;
                    case 9:
                        desc = "ナビゲーター";
                        break;
                    case 10:
                        desc = "安らかに眠れ";
                        break;
                    case 11:
                        desc = "孤独者";
                        break;
                    case 12:
                        desc = "脱獄王";
                        break;
                    case 13:
                        desc = "神託";
                        break;
                    case 14:
                        desc = "トレジャーハンター";
                        break;
                    case 15:
                        desc = "片付け屋";
                        break;
                    case 16:
                        desc = "マジシャン";
                        break;
                    case 17:
                        desc = "20世紀サイコロ";
                        break;
                    case 18:
                        desc = "全力疾走";
                        break;
                    default:
                        desc = "普通の人";
                        break;
                }
                break;
            case "KR":
                switch (tid)
                {
                    case 1:
                        desc = "우연의 승리";
                        break;
                    case 2:
                        desc = "최고 속도 등산객";
                        break;
                    case 3:
                        desc = "불탔어";
                        break;
                    case 4:
                        desc = "부자";
                        break;
                    case 5:
                        desc = "골드 헌터";
                        break;
                    case 6:
                        desc = "전설의 스타";
                        break;
                    case 7:
                        desc = "에픽 스타";
                        break;
                    case 8:
                        desc = "달팽이";
                        break;
                    case 9:
                        desc = "네비게이터";
                        break;
                    case 10:
                        desc = "편히 쉬라";
                        break;
                    case 11:
                        desc = "외로운 사람";
                        break;
                    case 12:
                        desc = "탈옥수";
                        break;
                    case 13:
                        desc = "오라클";
                        break;
                    case 14:
                        desc = "보물 사냥꾼";
                        break;
                    case 15:
                        desc = "트랙터";
                        break;
                    case 16:
                        desc = "마법사";
                        break;
                    case 17:
                        desc = "20 세기 주사위";
                        break;
                    case 18:
                        desc = "로드 러너";
                        break;
                    default:
                        desc = "평범한 사람";
                        break;
                }
                break;
            case "VN":
                switch (tid)
                {
                    case 1:
                        desc = "Kẻ Mai Mắn";
                        break;
                    case 2:
                        desc = "Vua Tốc Độ";
                        break;
                    case 3:
                        desc = "Bùng Cháy";
                        break;
                    case 4:
                        desc = "Đại Gia";
                        break;
                    case 5:
                        desc = "Thợ Săn Vàng";
                        break;
                    case 6:
                        desc = "Siêu Sao";
                        break;
                    case 7:
                        desc = "Siêu Trang Bị";
                        break;
                    case 8:
                        desc = "Óc Sên";
                        break;
                    case 9:
                        desc = "Hoa Tiêu";
                        break;
                    case 10:
                        desc = "Yên Nghĩ";
                        break;
                    case 11:
                        desc = "Kẻ Độc Hành";
                        break;
                    case 12:
                        desc = "Vua Đào Tẩu";
                        break;
                    case 13:
                        desc = "Nhà Tiên Tri";
                        break;
                    case 14:
                        desc = "Săn Kho Báu";
                        break;
                    case 15:
                        desc = "Máy Kéo";
                        break;
                    case 16:
                        desc = "Ma Thuật Sư";
                        break;
                    case 17:
                        desc = "Đổ Thần Thế Kỹ 20";
                        break;
                    case 18:
                        // Title 18 is written in Latin letters, but like every other entry it is a
                        // local literal, not a lookup into the English block.
                        desc = "Runner Man";
                        break;
                    default:
                        desc = "Người chơi thường";
                        break;
                }
                break;
        }

        // Returns a title, the language's fallback for an unknown id, or the empty string for an
        // unknown language.
        return desc;
    }

    /// <summary>
    /// Maps a skill id to its display name. It ignores lang, so names come out in English in every
    /// language and can be asked for even before Start. The known ids are 300–335 plus 409 and 411.
    /// Several neighbouring ids share a name: 315, 316 and 317 all return "Kaboomm!". Any other id,
    /// including 336–408 and 410, returns the empty string.
    /// </summary>
    public string GetSkillName(int sid)
    {
        string desc = string.Empty;

        // No default here, so an unknown id leaves desc empty instead of throwing or returning
        // null.
        switch (sid)
        {
            // Pairs such as 300 and 301 return the same text, so the name alone cannot tell which
            // id produced it.
            case 300:
                desc = "I will better";
                break;
            case 301:
                desc = "I will better";
                break;
            case 302:
                desc = "Sword Dance";
                break;
            case 303:
                desc = "Art of Deception";
                break;
            case 304:
                desc = "Art of Deception";
                break;
            case 305:
                desc = "Ways of a Merchant";
                break;
            case 306:
                desc = "Dance of Gold";
                break;
            case 307:
                desc = "Dance of Gold";
                break;
            case 308:
                desc = "Lightning Shock";
                break;
            case 309:
                desc = "Cotton Candy";
                break;
            case 310:
                desc = "Tuna Salad";
                break;
            case 311:
                desc = "Superior Fish";
                break;
            case 312:
                desc = "Sneak!";
                break;
            case 313:
                desc = "Shadow!!";
                break;
            case 314:
                desc = "Speed Potion";
                break;
            case 315:
                desc = "Kaboomm!";
                break;
            case 316:
                desc = "Kaboomm!";
                break;
            case 317:
                desc = "Kaboomm!";
                break;
            case 318:
                desc = "Tsundere";
                break;
            case 319:
                desc = "Tsundere";
                break;
            case 320:
                desc = "Accidental Buddy";
                break;
            case 321:
                desc = "Leverage";
                break;
            case 322:
                desc = "Granite Wall";
                break;
            case 323:
                desc = "Hook Shot!!";
                break;
            case 324:
                desc = "Selfie";
                break;
            case 325:
                desc = "Spirit of Explorer";
                break;
            case 326:
                desc = "Spirit of Explorer";
                break;
            case 327:
                desc = "Lucked Out";
                break;
            case 328:
                desc = "Eruption Flames";
                break;
            case 329:
                desc = "Eruption Flames";
                break;
            case 330:
                desc = "Sword of Fire";
                break;
            case 331:
                desc = "Sword of Fire";
                break;
            case 332:
                desc = "Falcon Move";
                break;
            case 333:
                desc = "Falcon Move";
                break;
            case 334:
                desc = "Falcon Rise";
                break;
            case 335:
                desc = "Falcon Rise";
                break;
            // 409 and 411 sit apart from the 300 block. 410 is not listed, so it returns empty.
            case 409:
                desc = "Shado!";
                break;
            case 411:
                desc = "Dragocha!";
                break;
           
        }

        // Returns the matched name or the empty string.
        return desc;
    }

    /// <summary>
    /// Builds one battle-log line by joining user, opponent and value into a template chosen by
    /// language and by tid 0–7. opponent appears only for ids 0–3, and value only for ids 0 and 2;
    /// the other ids ignore them. Concatenation in C# treats a null user or opponent as empty, so a
    /// null only leaves a gap. For example, lang "EN", tid 2, user "A", opponent "B", value 3 gives
    /// "A knock to B back 3 step " with a trailing space, and tid 9 gives " ".
    /// </summary>
    public string GetSkillLog(int tid, string user, string opponent, int value)
    {
        string desc = string.Empty;

        // An unmatched language skips every template and returns the empty string. An unmatched
        // tid inside a language returns a single space from that language's default.
        switch (lang)
        {
            case "EN":
                switch (tid)
                {
                    case 0:
                        // value is printed as given, and nothing checks its range. A negative
                        // number keeps its minus sign, so value -2 prints "-2".
                        desc = user + " Use skill to " + opponent + " back " + value.ToString() + " step ";
                        break;

                    case 1:
                        desc = user + " frighten to " + opponent;
                        break;

                    case 2:
                        // Same shape as case 0 but worded as a knock rather than a skill. In both,
                        // value is the number of steps pushed back.
                        desc = user + " knock to " + opponent + " back " + value.ToString() + " step ";
                        break;

                    case 3:
                        desc = user + " block " + opponent;
                        break;

                    case 4:
                        desc = user + " hit obstracle";
                        break;

                    case 5:
                        desc = user + " use skill";
                        break;

                    case 6:
                        desc = user + " get cannon supply";
                        break;

                    case 7:
                        desc = user + " fall the hole";
                        break;
                    // Any tid below 0 or above 7 lands here. Every language in this method uses a
                    // single space as its default.
                    default:
                        desc = " ";
                        break;
                }
                break;
            case "TH":
                switch (tid)
                {
                    case 0:
                        desc = user + " ใช้ทักษะใส่ " + opponent + " ถอยกลับไป " + value.ToString() + " ช่อง ";
                        break;
                    case 1:
                        desc = user + " ข่มขู่ " + opponent;
                        break;
                    case 2:
                        desc = user + " ได้ผลักผู้เล่น " + opponent + " ถอยกลับไป " + value.ToString() + " ช่อง ";
                        break;
                    case 3:
                        desc = user + " ขวางทางเดิน " + opponent;
                        break;
                    case 4:
                        // In this Thai template the user name comes in the middle, after a lead-in
                        // phrase. That is why each language builds its own concatenation instead
                        // of appending words to the name.
                        desc = "ดูเหมือนว่า " + user + " ชนสิ่งกีดขวางเข้าซะแล้ว";
                        break;
                    case 5:
                        desc = user + " ใช้ทักษะ";
                        break;
                    case 6:
                        desc = user + " ได้ใช้ปืนใหญ่ช่วยเหลือ";
                        break;
                    case 7:
                        desc = user + " ตกหลุม";
                        break;
                    default:
                        desc = " ";
                        break;
                }
                break;
            case "CN":
                switch (tid)
                {
                    case 0:
                        // The doubled spaces around the names are inside the literals, and the
                        // output keeps them.
                        desc = user + " 使用技能将  " + opponent + " 退回  " + value.ToString() + " 步 ";
                        break;
                    case 1:
                        desc = user + " 吓唬 " + opponent;
                        break;
                    case 2:
                        desc = user + " 将  " + opponent + "  击退  " + value.ToString() + " 步 ";
                        break;
                    case 3:
                        desc = user + " 阻挡了 " + opponent;
                        break;
                    case 4:
                        desc = user + " 打击障碍物 ";
                        break;
                    case 5:
                        desc = user + " 使用技能 ";
                        break;
                    case 6:
                        desc = user + " 获得炮弹资源提供 ";
                        break;
                    case 7:
                        desc = user + " 掉入洞内 ";
                        break;
                    default:
                        desc = " ";
                        break;
                }
                break;
            case "JP":
                switch (tid)
                {
                    case 0:
                        // The Japanese template puts the number before its counter word and the
                        // verb at the end. The arguments come out in a different order from
                        // English even though the call is the same.
                        desc = user + " は " + opponent + " にスキルを使用し、" + value.ToString() + " マス後ろに移動させる ";
                        break;
                    case 1:
                        desc = user + " は " + opponent + " にに脅す。";
                        break;
                    case 2:
                        desc = user + " は" + opponent + "を押して、" + value.ToString() + " マス後ろに移動させる。";
                        break;
                    case 3:
                        desc = user + " は " + opponent + "に立ちはだかる。";
                        break;
                    case 4:
                        desc = user + " は障害物にぶつかっちゃったらしい。";
                        break;
                    case 5:
                        desc = user + " はスキルを使用する。";
                        break;
                    case 6:
                        desc = user + " は大砲の補充を獲得する。";
                        break;
                    case 7:
                        desc = user + " は穴に落ちる。";
                        break;
                    default:
                        desc = " ";
                        break;
                }
                break;
            case "KR":
                switch (tid)
                {
                    case 0:
                        // There is no space between user and the particle that follows, so in the
                        // output the name is joined to it exactly as concatenated.
                        desc = user + "은" + opponent + "에게 스킬을 사용하여 " + value.ToString() + "칸에 물러섭니다.";
                        break;
                    case 1:
                        desc = user + " 은" + opponent + "를 겁먹게 만듭니다";
                        break;
                    case 2:
                        desc = user + "은" + opponent + "를 밀어내여" + value.ToString() + " 칸 뒤로 물러섭니다.";
                        break;
                    case 3:
                        desc = user + "은" + opponent + "를 막습니다";
                        break;
                    case 4:
                        desc = user + "은장애물을 부딪칩니다.";
                        break;
                    case 5:
                        desc = user + "은스킬을 사용합니다";
                        break;
                    case 6:
                        desc = user + "은대포를 발사하여 앞에 이동합니다.";
                        break;
                    case 7:
                        desc = user + "은홀에 떨어집니다.";
                        break;
                    default:
                        desc = " ";
                        break;
                }
                break;
            case "VN":
                switch (tid)
                {
                    case 0:
                        desc = user + " sử dụng kỹ năng tới " + opponent + " trả " + value.ToString() + " tiếp theo";
                        break;
                    case 1:
                        desc = user + " hù dọa " + opponent;
                        break;
                    case 2:
                        desc = user + " đánh ngã " + opponent + " trả " + value.ToString() + " tiếp";
                        break;
                    case 3:
                        desc = user + " đánh ngã " + opponent;
                        break;
                    case 4:
                        desc = user + " tấn công chướng ngại";
                        break;
                    case 5:
                        desc = user + " sử dụng kỹ năng";
                        break;
                    case 6:
                        desc = user + " nhận pháo hỗ trợ";
                        break;
                    case 7:
                        desc = user + " té vào lỗ";
                        break;
                    default:
                        desc = " ";
                        break;
                }
                break;
            case "ID":
                switch (tid)
                {
                    case 0:
                        desc = user + " menggunakan skill pada " + opponent + " dan menyebabkan mundur" + value.ToString() + " langkah";
                        break;
                    case 1:
                        desc = user + " menghantui " + opponent;
                        break;
                    case 2:
                        desc = user + " menyebabkan " + opponent + " mundur " + value.ToString() + " langkah";
                        break;
                    case 3:
                        desc = user + " memblok " + opponent;
                        break;
                    case 4:
                        desc = user + " menabrak rintangan";
                        break;
                    case 5:
                        desc = user + " menggunakan skill";
                        break;
                    case 6:
                        desc = user + " mendapatkan cannon supply";
                        break;
                    case 7:
                        desc = user + " jatuh ke lubang";
                        break;
                    default:
                        desc = " ";
                        break;
                }
                break;
        }

        // The only exit. desc holds the joined line, a single space for an unknown tid, or the
        // empty string for an unknown language.
        return desc;
    }
}

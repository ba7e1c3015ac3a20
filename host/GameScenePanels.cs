// The host's "GameScene", its in-match panels: the card menu, auto play, the player list and player info, the
// skill banner, the turn timer and the leave question, with the objects, texts and buttons their scripts reach,
// named so that typed presses and `show` find them. The pictures stay blank placeholders.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Creates the match's in-game panels under the canvas that GameScene.Build passes in, and
    /// writes the leave panel's three texts into the localizer's array at fixed slots.
    /// </summary>
    public static class GameScenePanels
    {
        /// <summary>
        /// Unlike GameScene's helper, this one sets the active state, so parts that start hidden
        /// are created inactive.
        /// </summary>
        static GameObject Obj(string name, Transform parent, bool active = true)
        {
            var g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            g.SetActive(active);
            return g;
        }

        static Text Label(string name, Transform parent) { return Obj(name, parent).AddComponent<Text>(); }

        /// <summary>
        /// Every button made here gets its click listener as soon as it is created.
        /// </summary>
        static Button Btn(string name, Transform parent, UnityAction click)
        {
            Button b = Obj(name, parent).AddComponent<Button>();
            b.onClick.AddListener(click);
            return b;
        }

        public static void Build(Transform canvas, InGameLocalizer localizer)
        {
            // the card menu: its button, the cards in hand (those on the bench are hidden), the chosen card with Use and Cancel
            var cards = Obj("ActiveCard", canvas).AddComponent<InGameActiveCard>();
            // The menu button toggles the card menu through InGameActiveCard itself.
            Btn("ButtonCardMenu", cards.transform, cards.ToggleCardMenu);
            cards.panelAnim = Obj("CardMenu", cards.transform).AddComponent<Animator>();
            cards.onHandGroup = Obj("OnHand", cards.panelAnim.transform).transform;
            // The bench and the confirm group both start hidden under the card menu's Animator
            // object.
            cards.benchGroup = Obj("Bench", cards.panelAnim.transform, false).transform;
            cards.confirmGroup = Obj("ConfirmGroup", cards.panelAnim.transform, false);
            cards.confirmCard = Obj("ConfirmCard", cards.confirmGroup.transform).AddComponent<ActiveCardHandler>();
            // The chosen card's own Button gets no listener here; Use and Cancel are separate
            // buttons in the same confirm group.
            cards.confirmCard.gameObject.AddComponent<Button>();
            cards.confirmCard.cardImg = cards.confirmCard.gameObject.AddComponent<Image>();
            cards.confirmCard.cardName = Label("CardName", cards.confirmCard.transform);
            cards.confirmCard.cardDesc = Label("CardDesc", cards.confirmCard.transform);
            cards.useButton = Btn("ButtonUseCard", cards.confirmGroup.transform, cards.UseCard);
            // Cancel only hides the confirm group; it calls nothing on InGameActiveCard.
            Btn("ButtonCancelCard", cards.confirmGroup.transform, () => cards.confirmGroup.SetActive(false));

            var auto = Obj("AutoPlay", canvas).AddComponent<InGameAutoPlay>();
            // autoBtn holds the Image on the auto button, not the Button; the click goes to
            // ToggleAutoPlay.
            auto.autoBtn = Btn("ButtonAuto", auto.transform, auto.ToggleAutoPlay).gameObject.AddComponent<Image>();

            // the player list: a panel a player (name, cards left, connection state), pressed for his info; the emotes
            var list = Obj("PlayerList", canvas).AddComponent<InGamePlayerList>();
            // Four colours in order: red, blue, green, yellow.
            list.colorList = new[] { new Color(0.9f, 0.2f, 0.2f), new Color(0.2f, 0.4f, 0.9f), new Color(0.2f, 0.8f, 0.3f), new Color(0.9f, 0.8f, 0.2f) };
            list.listGroup = (RectTransform)Obj("ListGroup", list.transform).transform;
            list.listGroup.gameObject.AddComponent<GridLayoutGroup>();
            list.hideBtn = (RectTransform)Btn("ButtonHideList", list.transform, list.ToggleList).transform;
            list.hideBtn.gameObject.AddComponent<Image>();
            list.panelAnim = list.gameObject.AddComponent<Animator>();
            Btn("ButtonEmo", list.transform, list.ToggleEmoList);
            // The panel template comes from Engine.Blank, and its parts are looked up by name.
            // PlayerName, CardNum, Connection with its seven state children, and Waiting/TimeWait
            // must therefore already exist, or the dereferences below throw.
            GameObject panel = Engine.Blank("PlayerPanel");
            var status = panel.AddComponent<PlayerStatusPanel>();
            status.playerName = panel.transform.Find("PlayerName").GetComponent<Text>();
            status.cardNum = panel.transform.Find("CardNum").GetComponent<Text>();
            status.connectionStatusTransform = panel.transform.Find("Connection");
            // All seven connection states start hidden, so a fresh panel shows none of them until
            // a script turns one on.
            foreach (string s in new[] { "Online", "AutoPlay", "Disconnect", "Reconnect", "Waiting", "Leave", "AI" })
                status.connectionStatusTransform.Find(s).gameObject.SetActive(false);
            status.timeWaitText = status.connectionStatusTransform.Find("Waiting/TimeWait").gameObject;
            status.timeWaitText.GetComponent<Text>();
            // The list keeps this panel as its template; the panel is not parented under the
            // canvas.
            list.panelPrefab = panel;

            var info = Obj("PlayerInfo", canvas).AddComponent<InGamePlayerInfo>();
            // The info window starts hidden, and ButtonCloseInfo hides it again.
            info.infoWindow = Obj("PlayerInfoWindow", info.transform, false);
            Transform w = info.infoWindow.transform;
            info.level = Label("Level", w); info.pname = Label("Name", w); info.gold = Label("Gold", w); info.score = Label("Score", w);
            info.exp = Label("Exp", w); info.control = Label("Control", w); info.luck = Label("Luck", w);
            info.fillStat = new Image[5];
            // Five stat images, Stat0 to Stat4.
            for (int i = 0; i < 5; i++) info.fillStat[i] = Obj("Stat" + i, w).AddComponent<Image>();
            info.playerPos = Obj("PlayerModel", w).transform; info.petPos = Obj("PetModel", w).transform;
            info.playerStar = Obj("PlayerStar", w).transform; info.petStar = Obj("PetStar", w).transform; info.diceStar = Obj("DiceStar", w).transform;
            info.diceImg = Obj("Dice", w).AddComponent<Image>();
            info.itemImg = new Image[3]; info.itemLevel = new Text[3]; info.itemRank = new Transform[3];
            // Three item slots, each an Image with ItemLevel and ItemRank children beneath it.
            for (int i = 0; i < 3; i++)
            {
                info.itemImg[i] = Obj("Item" + i, w).AddComponent<Image>();
                info.itemLevel[i] = Label("ItemLevel", info.itemImg[i].transform);
                info.itemRank[i] = Obj("ItemRank", info.itemImg[i].transform).transform;
            }
            Btn("ButtonCloseInfo", w, () => info.infoWindow.SetActive(false));

            // the skill banner: the hero's head and the skill's name
            var skill = Obj("SkillUI", canvas).AddComponent<InGameSkillUI>();
            skill.uiGroup = Obj("SkillBanner", skill.transform);   // active at Start, which takes its Text; Update hides it after a skill
            skill.skillHead = Obj("SkillHead", skill.uiGroup.transform).AddComponent<Animator>();
            Obj("Frame", skill.skillHead.transform); Obj("Head", skill.skillHead.transform).AddComponent<Image>();
            skill.skillName = Obj("SkillName", skill.uiGroup.transform).AddComponent<Animator>();
            Label("SkillNameText", skill.skillName.transform);

            var timer = Obj("TimeManager", canvas).AddComponent<InGameTimeManager>();
            // The turn time bar starts hidden, with its Mark child inside it.
            timer.timeBarObj = Obj("TurnTimeBar", timer.transform, false);
            timer.timeBarMarkTran = Obj("Mark", timer.timeBarObj.transform).transform;

            // leave the match: the question (its texts are the localizer's) and the yes that GameUiController.exitGamePress runs
            GameObject leave = Obj("LeavePanel", canvas, false);
            // ButtonLeave sits on the canvas, outside LeavePanel, so it stays visible while the
            // panel is hidden; pressing it only shows the panel.
            Btn("ButtonLeave", canvas, () => leave.SetActive(true));
            // Slots 14 to 16 have to fit the 22-slot array GameScene allocates before calling
            // this; GameScene's loop then skips them because they are no longer null.
            localizer.allText[14] = Label("LeaveMessage", leave.transform);
            // The lambda reads GameUiController.myInstant at press time, so that instance does not
            // have to exist yet when the scene is built.
            localizer.allText[15] = Label("Label", Btn("ButtonLeaveYes", leave.transform, () => GameUiController.myInstant.exitGamePress()).transform);
            localizer.allText[16] = Label("Label", Btn("ButtonLeaveNo", leave.transform, () => leave.SetActive(false)).transform);
        }
    }
}

// Stand-in for the game's web server: each call's answer, in the format the client's callback parses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using static GameServer.Store;

namespace GameServer
{
    public static partial class Server
    {
        const string NR = "Nothing return form www";
        static readonly string[] LANGS = { "EN", "TH", "CN", "JP", "KR", "VN", "ID" };

        static string Answer(string call, Dictionary<string, string> f)
        {
            string F(string k) => f.TryGetValue(k, out var v) ? v : "";
            int N(string k) => int.TryParse(F(k), out var v) ? v : 0;
            Player me = Get(F("userid") != "" ? F("userid") : F("id"));
            switch (call)
            {
                case "handshake": return S(D["key"]);
                case "Test": return "Test OK " + Now;
                case "GetStatServer": return Json(D["stat"]);
                case "GetRestrictName": return string.Join("|", List("restrict").Select(S));
                case "GetLanguageUI":
                    return string.Join("|", List("lang").Select(l => Json(new Dictionary<string, object> {
                        ["LocationKey"] = F("locationkey"), ["Text"] = Lang(l, F("locationkey")), ["RefType"] = S(l[1]), ["Type"] = S(l[0]) })));
                case "GetDescriptionData":
                    return string.Join("|", List("desc." + F("type")).Select(d => { var t = d[F("locationkey")] ?? d["EN"];
                        return Json(new Dictionary<string, object> { ["ID"] = S(d["ID"]), ["Name"] = S(t[0]), ["ShotNote"] = S(t[1]), ["PassiveNote1"] = S(t[2]),
                            ["PassiveNote2"] = S(t[3]), ["PassiveNote3"] = S(t[4]), ["UnlockCondition"] = S(t[5]) }); }));
                case "GetLevelList":
                    return string.Join("!", new[] { "hero", "dice", "pet", "item" }.Select(g => string.Join("|", List("levels." + g).Select(
                        l => Json(new Dictionary<string, object> { ["Level"] = I(l[0]), ["Percent"] = l[1].GetValue<double>() })))));
                case "GetDataPurchase":
                    return string.Join("/", List("purchases").Select(p => Json(p) + "!" + (me.Bought.Contains(S(p["PurchaseID"])) ? "True" : "False")));
                case "GetSkillData": return string.Join("|", List("skills").Select(s => Json(s)));

                case "Login":
                    {
                        var p = ByAnyId(F("userid"));
                        if (p == null || p.PlayerName == "") return "NewPlayer:" + F("userid");
                        p.Device = F("udid");
                        return "Success:" + p.UserID + ":" + p.PlayerName;
                    }
                case "Register":
                    {
                        string name = F("playername").Trim();
                        if (name == "" || name.IndexOfAny("|/#!:,".ToCharArray()) >= 0 || List("restrict").Any(r => name.ToLower().Contains(S(r).ToLower())))
                            return "Fail:name";
                        if (Players.Values.Any(x => x.PlayerName == name)) return "Fail:nameused";
                        var inviter = F("referid") == "" ? null : ByAnyId(F("referid"));
                        if (F("referid") != "" && inviter == null) return "Fail:refer";
                        var p = Get(F("userid"));
                        if (p.PlayerName != "") return "Fail:exist";
                        p.PlayerName = name; p.Device = F("udid");
                        if (F("typeid") != "") p.TypeID = F("typeid");
                        if (Find(F("heroid")) != null) { p.Levels.Remove(p.HeroID); p.HeroID = F("heroid"); p.Levels[p.HeroID] = 1; }
                        if (inviter != null && inviter != p) { inviter.InviteAmount++; inviter.Friends.Add(p.UserID); p.Friends.Add(inviter.UserID); }
                        return "Success:" + p.UserID;
                    }

                case "GetDataShop": return Shop(me ?? new Player(), F("typeshop"));   // no id (the hero tool): nothing owned
                case "GetDataPlayer": return PlayerData(me);
                case "GetDataInventory":
                    {
                        var t = F("typeitem");
                        if (t == "ItemData") return Join(me.Items.Select((o, i) => Json(new Dictionary<string, object> { ["ItemID"] = o.ID, ["UniqueSlot"] = o.Slot, ["Upgrade"] = o.Upgrade })
                            + $"/{i}/{UpPrice("Gold", o.Upgrade)}/x/x/{UpPrice("Gem", o.Upgrade)}"));
                        if (t == "CardData") return Join(me.Cards.Select((o, i) => Json(new Dictionary<string, object> { ["ItemID"] = o.ID, ["UniqueSlot"] = o.Slot }) + "/" + i));
                        return Join(me.Crafts.Select(o => Json(new Dictionary<string, object> { ["ItemID"] = o.ID, ["Amount"] = o.Amount, ["Level"] = o.Level, ["Type"] = o.Type, ["Upgrade"] = o.Upgrade, ["UniqueSlot"] = o.Slot })));
                    }
                case "EquipmentItem":
                    {
                        string id = F("itemid"), t = F("itemtype");
                        if (t == "Hero" || t == "Pet" || t == "Dice")
                        {
                            if (!me.Levels.ContainsKey(id)) return "Fail : not owned";
                            if (t == "Hero") me.HeroID = id; else if (t == "Pet") me.PetID = id; else me.DiceID = id;
                            return "Success";
                        }
                        var list = t == "Card" ? me.Cards : me.Items; var slots = t == "Card" ? me.CardSlot : me.ItemSlot;
                        var o = list.FirstOrDefault(x => x.Slot == id) ?? list.FirstOrDefault(x => x.ID == id && !slots.Contains(x.Slot));
                        if (o == null) return "Fail : not owned";
                        int k = N("slotcard") - 1;
                        if (k < 0 || k >= slots.Length) k = Math.Max(0, Array.IndexOf(slots, ""));
                        if (t == "Item" && me.LV < I(List("itemSlotLevel").ElementAt(k))) return "Fail : slot locked";
                        if (slots[k] != "" && slots[k] != o.Slot) return "Fail : slot used";
                        for (int i = 0; i < slots.Length; i++) if (slots[i] == o.Slot) slots[i] = "";
                        slots[k] = o.Slot;
                        return "Success";
                    }
                case "UnequipmentItem":
                    {
                        if (F("itemtype") == "Pet") { me.PetID = ""; return "Success"; }
                        var slots = F("itemtype") == "Card" ? me.CardSlot : me.ItemSlot;
                        var list = F("itemtype") == "Card" ? me.Cards : me.Items;
                        for (int i = 0; i < slots.Length; i++)
                            if (slots[i] == F("itemid") || list.Any(o => o.Slot == slots[i] && o.ID == F("itemid"))) { slots[i] = ""; return "Success"; }
                        return "Fail : not equipped";
                    }
                case "UpgradeItem":
                    {
                        string id = F("itemid");
                        if (!me.Levels.TryGetValue(id, out int lv)) return "Fail : not owned";
                        if (lv >= I(D["upgrade"]["MaxLevel"])) return "Fail : max level";
                        int price = UpPrice("Gold", lv);
                        if (me.Gold < price) return "Fail : don't have money";
                        me.Gold -= price; me.Levels[id] = lv + 1;
                        Progress(me, "Upgrade", 1);
                        return "Success/" + (lv + 1);
                    }
                case "UpgradePercentItem":
                    {
                        var o = me.Items.FirstOrDefault(x => x.Slot == F("uniqueslot"));
                        if (o == null || o.Upgrade >= I(D["upgrade"]["MaxLevel"])) return "Fail: max level";
                        string cur = F("typesprice") == "Gem" ? "Gem" : "Gold";
                        int price = UpPrice(cur, o.Upgrade);
                        if ((cur == "Gem" ? me.Gem : me.Gold) < price) return "Fail: request " + cur.ToLower();
                        if (cur == "Gem") me.Gem -= price; else me.Gold -= price;
                        Progress(me, "Upgrade", 1);
                        if (Random.Shared.Next(100) >= I(List("upgrade.Chance").ElementAt(o.Upgrade))) return $"Unsuccess/{o.Upgrade}/{price}";
                        o.Upgrade++;
                        return $"Success/{o.Upgrade}/{price}";
                    }
                case "BuyItem":
                    {
                        var e = Find(F("itemid"));
                        if (e == null) return "Fail : no item";
                        if (me.Levels.ContainsKey(F("itemid"))) return "Fail : already have";
                        string pay = Pay(me, e, "GoldPrice", "GemPrice");
                        if (pay != null) return pay;
                        Give(me, F("itemid"), 1);
                        return "Success";
                    }
                case "BuyEgg":
                    {
                        var e = Find(F("itemid"));
                        if (e == null) return "Fail : no egg";
                        string pay = Pay(me, e, "GoldPrice", "GemPrice");
                        if (pay != null) return pay + ",";
                        string pet = Draw(F("itemid"));
                        if (pet.StartsWith("Gold")) { int g = I(D["eggGold"]); me.Gold += g; return "SuccessGetMoney," + g; }
                        if (!me.Levels.ContainsKey(pet)) { me.Levels[pet] = 1; return "SuccessBuy," + pet; }
                        if (me.Levels[pet] < I(D["upgrade"]["MaxLevel"])) me.Levels[pet]++;
                        return "SuccessUpgrade," + pet + "," + me.Levels[pet];
                    }
                case "BuyTresure":
                case "BuyDeck":
                    {
                        var e = Find(F("itemid"));
                        if (e == null) return "Fail : no item,";
                        bool deck = call == "BuyDeck";
                        if ((deck ? me.Cards.Count >= me.CardSlots : me.Items.Count >= me.ItemSlots)) return "Fail : Inventory Full,";
                        string pay = Pay(me, e, "GoldPrice", "GemPrice");
                        if (pay != null) return pay + ",";
                        string got = Draw(F("itemid"));
                        Give(me, got, 1);
                        Progress(me, deck ? "UseBuyCard" : "OpenTresure", 1);
                        return "SuccessBuy," + got;
                    }
                case "CraftItem":
                    {
                        string a = F("typeaction"), slot = F("uniqueslot");
                        if (a == "Destroy")
                        {
                            var c = me.Crafts.FirstOrDefault(x => x.Slot == slot || x.ID == slot);
                            if (c == null || c.Amount < Math.Max(1, N("amount"))) return "Fail:rs";
                            me.Cubic += I(Find(c.ID)?["SellPrice"]) * Math.Max(1, N("amount"));
                            AddCraft(me, c.ID, -Math.Max(1, N("amount")));
                            return "Success";
                        }
                        if (a == "Craft")
                        {
                            var e = Find(slot);
                            if (e == null || me.Cubic < I(e["Price"])) return "x:notenough";
                            me.Cubic -= I(e["Price"]); AddCraft(me, slot, 1);
                            return "Success:" + slot;
                        }
                        // BuildItem: the chosen inventory item, its resources and gold make a random item of the next rank.
                        var own = me.Items.FirstOrDefault(x => x.Slot == slot && !me.ItemSlot.Contains(x.Slot));
                        var it = Find(own?.ID ?? "");
                        int r = "CREU".IndexOf(S(it?["Rank"]));
                        var next = List("catalog.ItemData").Where(x => r >= 0 && r < 3 && S(x["Rank"]) == "CREU"[r + 1].ToString()).ToList();
                        if (it == null || it["ResourceID1"] == null || next.Count == 0) return "Fail:rs";
                        if (me.LV < I(it["BuildLevel"])) return "Fail:lv";
                        for (int i = 1; i <= 4; i++)
                            if (S(it["ResourceID" + i]) != "" && (me.Crafts.FirstOrDefault(x => x.ID == S(it["ResourceID" + i]))?.Amount ?? 0) < I(it["ResourceAmount" + i])) return "Fail:rs";
                        if (me.Gold < I(it["PriceCraft"])) return "Fail:gl";
                        me.Gold -= I(it["PriceCraft"]);
                        for (int i = 1; i <= 4; i++) if (S(it["ResourceID" + i]) != "") AddCraft(me, S(it["ResourceID" + i]), -I(it["ResourceAmount" + i]));
                        me.Items.Remove(own);
                        string made = S(next[Random.Shared.Next(next.Count)]["ItemID"]);
                        Give(me, made, 1);
                        return "Success:" + made;
                    }
                case "BuyGold":
                case "BuyMeat":
                    {
                        var e = Find(F("itemid"));
                        if (e == null) return "Fail:No such pack";
                        if (me.Gem < I(e["PriceGem"])) return "Fail:" + Lang(Msg("Go to gem shop"), "EN");
                        me.Gem -= I(e["PriceGem"]);
                        if (call == "BuyGold") me.Gold += I(e["ValueNormal"]) + I(e["ValueSpecial"]); else me.Meat += I(e["ValueNormal"]) + I(e["ValueSpecial"]);
                        return "Success";
                    }
                case "BuyGem":
                case "Purchase":
                    {
                        // Payment goes through the billing stand-in: first "Pending" with a token, then the
                        // client reports the store's answer (status Success / Cancel) with that token.
                        string id = call == "BuyGem" ? F("itemid") : F("purchaseid");
                        if (F("token") == "" || !me.Pending.TryGetValue(F("token"), out var pend))
                        {
                            string token = Guid.NewGuid().ToString("N");
                            me.Pending[token] = id;
                            return "Success:Pending:" + token + ":" + id;
                        }
                        me.Pending.Remove(F("token"));
                        if (F("status") != "Success" || F("receipt") == "") return "Success:Cancel";
                        if (call == "BuyGem") { var e = Find(pend); me.Gem += I(e["ValueNormal"]) + I(e["ValueSpecial"]); }
                        else
                        {
                            var pr = List("purchases").First(x => S(x["PurchaseID"]) == pend);
                            var ids = S(pr["RewardID"]).Split('|'); var amt = S(pr["ValueNormal"]).Split('|'); var sp = S(pr["ValueSpecial"]).Split('|');
                            for (int i = 0; i < ids.Length; i++) Give(me, ids[i], int.Parse(amt[i]) + int.Parse(sp[i]));
                            me.Bought.Add(pend);
                        }
                        return "Success:Success";
                    }
                case "SellItem":
                case "SellCard":
                    {
                        var list = call == "SellItem" ? me.Items : me.Cards; var slots = call == "SellItem" ? me.ItemSlot : me.CardSlot;
                        var o = list.FirstOrDefault(x => x.Slot == F("uniqueslot"));
                        if (o == null || slots.Contains(o.Slot)) return "Fail";
                        list.Remove(o); me.Gold += I(Find(o.ID)?["GoldPrice"]);   // the price the client shows ("GetPrice")
                        return "Success";
                    }

                case "GetWorldRank":
                    {
                        // a page of 20: DESC the ranks after startpositionrank, ASC those above it (nearest first)
                        var all = Players.Values.Where(p => p.PlayerName != "").OrderByDescending(p => p.Score).ToList();
                        int start = Math.Max(0, N("startpositionrank"));
                        var ranked = all.Select((p, i) => PlayerJson(p, true) + "!" + (i + 1));
                        var page = (F("typesort") == "ASC" ? ranked.Take(Math.Max(0, start - 1)).Reverse() : ranked.Skip(start)).Take(20);
                        if (!page.Any()) return NR;
                        int mine = all.IndexOf(me);
                        return string.Join("|", page) + "#" + (mine < 0 ? "" : (mine + 1).ToString()) + "#0#";
                    }
                case "GetDataWorldRankReward":
                    return "Success#" + (604800 - Now % 604800) + "#" + string.Join("|", List("rankReward").Select(r => Json(new Dictionary<string, object> { ["Reward"] = S(r[0]), ["Amount"] = S(r[1]) })));
                case "GetFriendList":
                    {
                        if (me == null) return NR;
                        var fr = me.Friends.Select(x => Get(x, false)).Where(x => x != null).ToList();
                        if (fr.Count == 0) return NR;
                        Func<Player, long> fin = x => me.PointSent.TryGetValue(x.UserID, out var t) ? t : Now;
                        if (F("typelist") == "Facebook")
                            return string.Join("|", fr.Where(x => x.FacebookID != "").Select(x => Json(new Dictionary<string, object> { ["FacebookID"] = x.FacebookID, ["TimeFinish"] = fin(x), ["TimeLast"] = Now })));
                        if (F("typelist") == "InGame")
                            return string.Join("|", fr.Select(x => Json(new Dictionary<string, object> { ["UserID"] = x.UserID, ["FacebookID"] = x.FacebookID, ["TimeFinish"] = fin(x), ["TimeLast"] = Now })));
                        return string.Join("|", fr.Select(x => Json(new Dictionary<string, object> { ["UserID"] = x.UserID, ["FacebookID"] = x.FacebookID, ["PlayerName"] = x.PlayerName, ["ScorePoint"] = x.Score })
                            + "!" + Json(new Dictionary<string, object> { ["TimeLast"] = Now, ["TimeFinish"] = fin(x) })));
                    }
                case "GetDataPlayerIds":
                    {
                        var ids = F("ids").Split(',');
                        var r = Players.Values.Where(p => p.FacebookID != "" && ids.Contains(p.FacebookID)).Select(p => PlayerJson(p, true));
                        return r.Any() ? string.Join("|", r) : NR;
                    }
                case "GetFriendInGame":
                    {
                        var r = me.Friends.Select(x => Get(x, false)).Where(x => x != null && x.Device != "").Select(x => Json(new Dictionary<string, object> { ["PlayerName"] = x.PlayerName, ["UserID"] = x.UserID }));
                        return r.Any() ? string.Join("|", r) : NR;
                    }
                case "GetDataFriendRequest":
                    {
                        var r = me.Requests.Select(x => Get(x, false)).Where(x => x != null).Select(x => Json(new Dictionary<string, object> { ["PlayerName"] = x.PlayerName, ["UserID"] = x.UserID, ["ReferID"] = x.ReferID }));
                        return r.Any() ? string.Join("|", r) : NR;
                    }
                case "GetDataInvite":
                    return string.Join("|", List("invite").Select(r => Json(new Dictionary<string, object> { ["ItemID"] = S(r[0]), ["InviteAmount"] = S(r[1]) })));
                case "Friend":
                    {
                        var o = ByAnyId(F("referid")); string key = F("key");
                        if (o == null || o == me) return "Fail:" + key;
                        if (key == "Request") { if (me.Friends.Contains(o.UserID)) return "Fail:Request"; o.Requests.Add(me.UserID); }
                        else if (key == "Accept") { if (!me.Requests.Remove(o.UserID)) return "Fail:Accept"; me.Friends.Add(o.UserID); o.Friends.Add(me.UserID); Progress(me, "AddFriend", 1); }
                        else { me.Requests.Remove(o.UserID); o.Requests.Remove(me.UserID); me.Friends.Remove(o.UserID); o.Friends.Remove(me.UserID); }
                        return "Success:" + key;
                    }
                case "AddFriend":
                case "SendRequestFriend":
                case "AddFriendMulti":
                    {
                        int added = 0;
                        foreach (var id in F("referid").Split(',', StringSplitOptions.RemoveEmptyEntries))
                        {
                            var o = ByAnyId(id);
                            if (o == null || o == me || me.Friends.Contains(o.UserID)) continue;
                            if (call == "SendRequestFriend") o.Requests.Add(me.UserID);
                            else { me.Friends.Add(o.UserID); o.Friends.Add(me.UserID); me.Requests.Remove(o.UserID); }
                            added++;
                        }
                        return added > 0 ? "Success" : "Fail";
                    }
                case "SendFriendPoint":
                    {
                        var o = Get(F("targetid"), false);
                        if (o == null || !me.Friends.Contains(o.UserID) || (me.PointSent.TryGetValue(o.UserID, out var t) && t > Now)) return "Fail";
                        o.FriendPoint += I(D["friendPoint"]);
                        me.PointSent[o.UserID] = Now + I(D["friendPointCooldown"]);
                        return "Success|" + Json(new Dictionary<string, object> { ["FriendUserID"] = o.UserID, ["TimeLast"] = Now, ["TimeFinish"] = me.PointSent[o.UserID] });
                    }
                case "OpenGriftbox":
                    {
                        // a gift box costs friend points; one random prize a box, the first the opened box's
                        int price = I(D["griftbox"]["price"]);
                        if (me.FriendPoint < price) return "Fail:friendpoint";
                        me.FriendPoint -= price;
                        var prizes = List("griftbox.prizes").ToList();
                        var drawn = Enumerable.Range(0, Math.Max(1, N("amountbox"))).Select(_ => prizes[Random.Shared.Next(prizes.Count)]).ToList();
                        Give(me, S(drawn[0][0]), I(drawn[0][1]));
                        return "Success|" + string.Join("|", drawn.Select(x => Json(new Dictionary<string, object> { ["ItemID"] = S(x[0]), ["Value"] = I(x[1]) })));
                    }
                case "InviteFriend": me.InviteAmount += N("amountinvite"); return "Success";
                case "SetFBID": me.FacebookID = F("facebookid"); return "Success";

                case "GetMailList":
                    return me.Mail.Count == 0 ? NR : string.Join("|", me.Mail.Select(m => Json(new Dictionary<string, object> { ["ItemID"] = m.ID, ["Message"] = m.Type + " x" + m.Amount, ["Slot"] = m.Slot })));
                case "RecieveItem":
                case "RecieveItemAll":
                    {
                        foreach (var h in F("hashitem").Split('!', StringSplitOptions.RemoveEmptyEntries))
                        {
                            var m = me.Mail.FirstOrDefault(x => x.Slot == h);
                            if (m == null) continue;
                            if (m.ID.StartsWith("Item") && me.Items.Count >= me.ItemSlots) return "Fail:itemfull";
                            if (m.ID.StartsWith("Card") && me.Cards.Count >= me.CardSlots) return "Fail:cardfull";
                            Give(me, m.ID, m.Amount); me.Mail.Remove(m);
                        }
                        return "Success";
                    }
                case "GetNotice":
                    return string.Join("|", List("notices").Select(n => Json(n)));

                case "UpdateDailyLoginData":
                case "UpdateCheckInLoginData":
                    {
                        bool daily = call == "UpdateDailyLoginData";
                        var table = List(daily ? "dailyLogin" : "checkIn").ToList();
                        if (daily && table.Count == 0) return "Close";   // no daily login event
                        string today = DateTime.UtcNow.ToString("yyyyMMdd");
                        int idx = -1; string rid = "", ramt = "";
                        if ((daily ? me.DailyDate : me.CheckDate) != today)
                        {
                            idx = (daily ? me.DailyDays : me.CheckDays) % table.Count;
                            rid = S(table[idx][1]); ramt = S(table[idx][2]);
                            me.Mail.Add(new Owned { Slot = me.NewSlot(), ID = rid, Amount = int.Parse(ramt), Type = daily ? "Daily login" : "Check-in" });
                            if (daily) { me.DailyDate = today; me.DailyDays++; } else { me.CheckDate = today; me.CheckDays++; }
                        }
                        int stamped = (daily ? me.DailyDays : me.CheckDays - 1) % table.Count + 1;
                        if (daily)
                        {
                            string data = string.Join("!", table.Select(t => $"{S(t[1])}/{S(t[2])}/{S(t[0])}/{S(t[3])}/{S(t[4])}"));
                            return $"{Json(new Dictionary<string, object> { ["Data"] = data })}|{(me.DailyDays - 1) % table.Count + 1}|{idx}|{rid}|{ramt}";
                        }
                        var pages = table.Select((t, i) => (t, i)).GroupBy(x => x.i / 7).Take(4).Select(g =>
                            Json(new Dictionary<string, object> { ["Data"] = string.Join("!", g.Select(x => $"{S(x.t[1])}/{S(x.t[0])}/{S(x.t[2])}")) }));
                        return $"{string.Join("#", pages)}|{stamped}|{idx}|{rid}|{ramt}";
                    }
                case "UpdateDataQuest": return "Success";
                case "GetDataQuest":
                    return string.Join("|", new[] { "D", "W", "A" }.Select(g => string.Join("/", List("quests." + g).Select(q =>
                    {
                        int cur = me.Quest.TryGetValue(S(q[0]), out var v) ? v : 0;
                        return $"{S(q[0])}:{(cur < 0 ? I(q[1]) : cur)}:{S(q[1])}:{S(q[2])}:{S(q[3])}:{S(q[4])}";
                    }))));
                case "UpdatingQuest":
                    {
                        var r = Progress(me, F("conditionquest"), Math.Max(1, N("amountTime")));
                        return r.Count == 0 ? NR : string.Join("|", r);
                    }

                case "GetDataIsland":
                    return string.Join("/", List("islands").Select((isl, i) => Json(isl) + "|" +
                        Json(new Dictionary<string, object> { ["Level"] = me.IslandLv[i], ["TimeFinish"] = IslandNext(me, i) }) + "|" + Now));
                case "UpgradeIsland":
                    {
                        int i = IslandIndex(F("islandid"));
                        if (i < 0) return "Fail : no such island.";
                        if (me.IslandLv[i] >= 5) return "Fail : island is at the top level.";
                        var isl = List("islands").ElementAt(i);
                        int price = (int)(I(isl["BasePrice"]) * me.IslandLv[i] * isl["MultipleGrade"].GetValue<double>());
                        if (me.Gold < price) return "Fail : you dont have money.";
                        me.Gold -= price; me.IslandLv[i]++;
                        return "Success Upgrade Island";
                    }
                case "CollectIslandReward":
                    {
                        int i = IslandIndex(F("islandid"));
                        if (i < 0 || IslandNext(me, i) > Now) return "Fail : not ready./0";
                        var isl = List("islands").ElementAt(i);
                        string reward = S(isl["Reward"]); int amt = I(isl["Lv" + me.IslandLv[i] + "_RewardAmount"]);
                        string got = amt.ToString();
                        if (reward == "0001") AddExp(me, amt);
                        else if (reward == "0002") me.Gold += amt;
                        else if (reward == "0003") me.Meat += amt;
                        else if (reward == "0005") me.Gem += amt;
                        else
                        {
                            if (me.Cards.Count + amt > me.CardSlots) return "Fail : inventory full./0";
                            var cards = Enumerable.Range(0, amt).Select(_ => Draw("Deck0001")).ToList();
                            foreach (var c in cards) Give(me, c, 1);
                            got = string.Join(",", cards);
                        }
                        me.IslandNext[i] = Now + I(isl["TimeNextSec"]);
                        return "Success Collect/" + got;
                    }

                case "InviteToRoom":
                    {
                        var o = ByAnyId(F("idtarget"));
                        if (o == null) return "Fail";
                        o.RoomProcess = ""; Invites[o.UserID] = (F("roomname"), me.FacebookID, me.PlayerName);
                        return "Success";
                    }
                case "CancelInviteToRoom": Invites.Remove(me.UserID); return "Success";
                case "Session":
                    {
                        if (me.Device != "" && F("udid") != "" && F("udid") != me.Device) return "Fail :: this id has logined.";
                        if (me.Device == "") me.Device = F("udid");
                        MeatTick(me);
                        Invites.TryGetValue(me.UserID, out var inv);
                        long meatLeft = me.MeatNext > 0 ? me.MeatNext - Now : 0;
                        bool friendsChanged = N("amountfriend") != me.Friends.Count, requestsChanged = N("amountfriendinv") != me.Requests.Count;
                        return string.Join("|", "Success", inv.room ?? "", inv.fb ?? "", inv.name ?? "", S(D["broadcast"]),
                            meatLeft > 0 ? meatLeft.ToString() : "", me.Meat, Now, friendsChanged ? "1" : "0", "0", "", requestsChanged ? "1" : "0");
                    }
                case "Play":
                    MeatTick(me);
                    if (me.Meat <= 0) return "Fail:no meat";
                    me.Meat--; if (me.MeatNext == 0) me.MeatNext = Now + I(D["meatRegenSec"]);
                    Progress(me, "Play", 1);
                    return "Success:" + me.Meat;
                case "ItemCode":
                    {
                        var code = List("itemCodes").FirstOrDefault(c => S(c[0]) == F("code"));
                        if (code == null) throw new KeyNotFoundException("Invalid code");
                        Give(me, S(code[1]), I(code[2]));
                        return "Success";
                    }
                case "SendDataPlayer":
                    {
                        me.Score += N("score"); me.Gold += N("gold"); me.Gem += N("gem"); AddExp(me, N("exp"));
                        me.Win += N("win"); me.Lose += N("lose"); me.RoomProcess = F("roomprocress");
                        if (F("tutorial") != "") me.Tutorial = N("tutorial");
                        foreach (var u in F("uniqueslot").Split(',', StringSplitOptions.RemoveEmptyEntries))
                        {
                            me.Cards.RemoveAll(c => c.Slot == u);
                            for (int i = 0; i < 2; i++) if (me.CardSlot[i] == u) me.CardSlot[i] = "";
                        }
                        // materials: "<id>,<id>,...," one id a piece (the board's material ids are the craft ids' numbers)
                        foreach (var m in F("material").Split(',', StringSplitOptions.RemoveEmptyEntries))
                            if (int.TryParse(m, out int num)) AddCraft(me, "Craft" + num.ToString("D4"), 1);
                        if (N("win") > 0) Progress(me, "Win", N("win"));
                        if (N("score") > 0) Progress(me, "Score", N("score"));
                        return "Success";
                    }
                case "AdsReward": me.Gem += I(D["adsRewardGem"]); return "Success";

                case "UpdatePatch.php":
                    {
                        string a = F("typeaction"), id = F("assetid");
                        if (id == "") return a + " fail: no asset id";
                        if (a == "Delete") return Assets.Remove(id) ? "Delete " + id + " success" : "Delete fail: " + id + " not found";
                        if (a == "Update" && !Assets.Contains(id)) return "Update fail: " + id + " not found";
                        Assets.Add(id); D["stat"]["UpdateDataVersion"] = (I(D["stat"]["UpdateDataVersion"]) + 1).ToString();
                        return a + " " + id + " success";
                    }
                case "SettingHeroData.php":
                    {
                        var heroes = D["catalog"]["HeroData"].AsArray();
                        string a = F("typeaction"), id = F("heroid");
                        var old = heroes.FirstOrDefault(h => S(h["HeroID"]) == id);
                        if (id == "") return a + " fail: no hero id";
                        if (a == "Delete") { if (old == null) return "Delete fail: " + id + " not found"; heroes.Remove(old); }
                        else
                        {
                            if (a == "Create" && old != null) return "Create fail: " + id + " exists";
                            if (a == "Update" && old == null) return "Update fail: " + id + " not found";
                            var h = new JsonObject { ["HeroID"] = id, ["IsActive"] = "1" };
                            var map = new Dictionary<string, string> { ["herouiid"] = "HeroUIID", ["heronameen"] = "HeroNameEN", ["heronameth"] = "HeroNameTH", ["rank"] = "Rank",
                                ["goldprice"] = "GoldPrice", ["gemprice"] = "GemPrice", ["codeunlock"] = "CodeUnLock", ["skill1"] = "Skill_1", ["skill2"] = "Skill_2", ["skill3"] = "Skill_3",
                                ["statgold"] = "StatGold", ["statScore"] = "StatScore", ["statExp"] = "StatExp", ["statControl"] = "StatControl", ["statLuck"] = "StatLuck",
                                ["shotnoteth"] = "ShotNoteTH", ["shotnoteen"] = "ShotNoteEN", ["passivenoteth1"] = "PassiveNoteTH_1", ["passivenoteth2"] = "PassiveNoteTH_2",
                                ["passivenoteth3"] = "PassiveNoteTH_3", ["passivenoteen1"] = "PassiveNoteEN_1", ["passivenoteen2"] = "PassiveNoteEN_2", ["passivenoteen3"] = "PassiveNoteEN_3",
                                ["unlocknoteth"] = "UnlockNoteTH", ["unlocknoteen"] = "UnlockNoteEN" };
                            foreach (var kv in map) h[kv.Value] = F(kv.Key);
                            foreach (var k in new[] { "StatGold", "StatScore", "StatExp", "StatControl", "StatLuck", "GoldPrice", "GemPrice" })
                                if (!double.TryParse(S(h[k]), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _)) h[k] = "0";
                            if (old != null) heroes[heroes.IndexOf(old)] = h; else heroes.Add(h);
                        }
                        D["stat"]["UpdateDataVersion"] = (I(D["stat"]["UpdateDataVersion"]) + 1).ToString();
                        return a + " " + id + " success";
                    }
            }
            return null;
        }

        static readonly Dictionary<string, (string room, string fb, string name)> Invites = new Dictionary<string, (string, string, string)>();
        static readonly HashSet<string> Assets = new HashSet<string>();

        static string Join(IEnumerable<string> parts) => parts.Any() ? string.Join("|", parts) : NR;
        static JsonNode Msg(string refType) => List("lang").FirstOrDefault(l => S(l[1]) == refType);
        static string Lang(JsonNode l, string loc) { if (l == null) return ""; int i = Array.IndexOf(LANGS, loc); return S(l[i == 1 ? 3 : 2]); }
        static int UpPrice(string cur, int level) { var t = List("upgrade." + cur).ToList(); return I(t[Math.Clamp(level, 0, t.Count - 1)]); }
        static int IslandIndex(string id) => List("islands").ToList().FindIndex(x => S(x["ID"]) == id);
        static long IslandNext(Player p, int i) { if (p.IslandNext[i] == 0) p.IslandNext[i] = Now + I(List("islands").ElementAt(i)["TimeNextSec"]); return p.IslandNext[i]; }

        static void MeatTick(Player p)
        {
            int max = I(D["meatMax"]), sec = I(D["meatRegenSec"]);
            while (p.MeatNext > 0 && p.MeatNext <= Now && p.Meat < max) { p.Meat++; p.MeatNext = p.Meat < max ? p.MeatNext + sec : 0; }
            if (p.Meat >= max) p.MeatNext = 0;
        }

        // Takes the price of a catalog entry: gem when it has a gem price, else gold; null when paid.
        static string Pay(Player p, JsonNode e, string goldKey, string gemKey)
        {
            int gem = I(e[gemKey]), gold = I(e[goldKey]);
            if (gem > 0) { if (p.Gem < gem) return "Fail : don't have gem"; p.Gem -= gem; return null; }
            if (p.Gold < gold) return "Fail : don't have gold";
            p.Gold -= gold; return null;
        }

        static string Shop(Player p, string type)
        {
            return string.Join("|", List("catalog." + type).Select(e =>
            {
                string id = S(e[IdKey(type)]);
                bool own = p.Levels.ContainsKey(id);
                bool equip = id == p.HeroID || id == p.PetID || id == p.DiceID;
                string lv = own ? p.Levels[id].ToString() : "";
                string lockS = own || I(e["GemPrice"]) == 0 ? "Pass" : "Lock";   // Lock: shown and sold for gem
                return $"{Json(e)}/{lockS}/{(own ? "Exist" : "NonExist")}/{(equip ? "Equip" : "NonEquip")}/{lv}/{UpPrice("Gold", own ? p.Levels[id] : 0)}";
            }));
        }

        static string PlayerJson(Player p, bool rank) => Json(new Dictionary<string, object>
        {
            ["PlayerName"] = p.PlayerName, ["ScorePoint"] = p.Score, ["UserID"] = p.UserID, ["FacebookID"] = p.FacebookID, ["LV"] = p.LV,
            ["Exp"] = p.Exp, ["Gold"] = p.Gold, ["Gem"] = p.Gem, ["Meat"] = p.Meat, ["FriendPoint"] = p.FriendPoint
        });

        static string PlayerData(Player p)
        {
            MeatTick(p);
            string IdOf(List<Owned> l, string slot) => l.FirstOrDefault(o => o.Slot == slot)?.ID ?? "";
            string UpOf(string slot) { var o = p.Items.FirstOrDefault(x => x.Slot == slot); return o == null ? "0" : o.Upgrade.ToString(); }
            var lockLv = List("itemSlotLevel").Select(I).ToArray();
            var j = Json(new Dictionary<string, object>
            {
                ["UserID"] = p.UserID, ["HeroID"] = p.HeroID, ["TypeID"] = p.TypeID, ["PetID"] = p.PetID, ["FacebookID"] = p.FacebookID, ["PlayerName"] = p.PlayerName,
                ["ReferID"] = p.ReferID, ["DiceID"] = p.DiceID, ["CardID_1"] = p.CardSlot[0], ["CardID_2"] = p.CardSlot[1], ["LV"] = p.LV, ["ScorePoint"] = p.Score,
                ["Exp"] = p.Exp, ["Gold"] = p.Gold, ["Gem"] = p.Gem, ["Meat"] = p.Meat, ["FriendPoint"] = p.FriendPoint, ["InventoryItemSlot"] = p.ItemSlots,
                ["InventoryCardSlot"] = p.CardSlots, ["InviteAmount"] = p.InviteAmount, ["Cubic"] = p.Cubic, ["ExistReward"] = p.Mail.Count > 0 ? "1" : "0",
                ["RoomProcess"] = p.RoomProcess, ["ItemSlot_1"] = p.ItemSlot[0], ["ItemSlot_2"] = p.ItemSlot[1], ["ItemSlot_3"] = p.ItemSlot[2], ["Win"] = p.Win
            });
            var parts = new List<string> { j, "", ExpNext(p.LV).ToString() };
            for (int i = 0; i < 3; i++) parts.Add((p.LV >= lockLv[i] ? "x," : "Lock,") + lockLv[i]);
            parts.Add(IdOf(p.Cards, p.CardSlot[0])); parts.Add(IdOf(p.Cards, p.CardSlot[1]));
            parts.Add(p.Levels.TryGetValue(p.HeroID, out var h) ? h.ToString() : "1");
            parts.Add(p.Levels.TryGetValue(p.DiceID, out var d) ? d.ToString() : "1");
            parts.Add(p.PetID != "" && p.Levels.TryGetValue(p.PetID, out var pl) ? pl.ToString() : "");
            for (int i = 0; i < 3; i++) parts.Add(UpOf(p.ItemSlot[i]));
            for (int i = 0; i < 3; i++) parts.Add(IdOf(p.Items, p.ItemSlot[i]));
            parts.Add(p.LevelUp); p.LevelUp = "";
            return string.Join("|", parts);
        }
    }
}

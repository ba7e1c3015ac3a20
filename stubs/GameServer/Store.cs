// Stand-in for the game's web server: the game content (data.json) and the player records in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class Owned { public string Slot, ID; public int Amount = 1, Level = 1, Upgrade; public string Type = ""; }

    public class Player
    {
        public string UserID, TypeID = "GUEST", FacebookID = "", PlayerName = "", ReferID, Device = "";
        public string HeroID, PetID = "", DiceID, RoomProcess = "";
        public int LV = 1, Exp, Score, Gold, Gem, Meat, FriendPoint, Cubic, Win, Lose, InviteAmount, Tutorial;
        public int ItemSlots = 12, CardSlots = 12;
        public string[] CardSlot = { "", "" }, ItemSlot = { "", "", "" };
        public Dictionary<string, int> Levels = new Dictionary<string, int>();   // owned heroes, pets, dice -> level
        public List<Owned> Items = new List<Owned>(), Cards = new List<Owned>(), Crafts = new List<Owned>();
        public List<Owned> Mail = new List<Owned>();          // ID = ItemID, Type = message, Amount
        public HashSet<string> Friends = new HashSet<string>(), Requests = new HashSet<string>(), Bought = new HashSet<string>();
        public Dictionary<string, long> PointSent = new Dictionary<string, long>();
        public Dictionary<string, int> Quest = new Dictionary<string, int>();    // quest id -> progress (-1 = done)
        public int[] IslandLv = { 1, 1, 1, 1, 1 };
        public long[] IslandNext = new long[5];
        public string LevelUp = "";
        public int DailyDays, CheckDays; public string DailyDate = "", CheckDate = "";
        public long MeatNext;
        public Dictionary<string, string> Pending = new Dictionary<string, string>();  // token -> GemID/PurchaseID
        public int NextSlot = 1;
        public string NewSlot() => (NextSlot++).ToString("D6");
    }

    public static class Store
    {
        public static JsonNode D;                         // data.json
        public static Dictionary<string, Player> Players = new Dictionary<string, Player>();
        static readonly JsonSerializerOptions opt = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static void Load()
        {
            string path = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
            if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "data.json");
            D = JsonNode.Parse(File.ReadAllText(path));
            Players.Clear();
        }

        public static string Json(object o) => o is JsonNode n ? n.ToJsonString(opt) : JsonSerializer.Serialize(o, opt);
        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        public static string S(JsonNode n) => n == null ? "" : n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
        public static int I(JsonNode n) => n == null ? 0 : int.Parse(S(n));
        public static IEnumerable<JsonNode> List(string path)
        {
            JsonNode n = D;
            foreach (var k in path.Split('.')) n = n?[k];
            return n == null ? Enumerable.Empty<JsonNode>() : n.AsArray();
        }

        // The catalog entry of an id ("Hero0001", "Tresure0001", ...) and the key its id is under.
        public static JsonObject Find(string id)
        {
            foreach (var kv in D["catalog"].AsObject())
                foreach (var e in kv.Value.AsArray())
                    if (S(e[IdKey(kv.Key)]) == id) return e.AsObject();
            return null;
        }
        public static string IdKey(string typeShop) => typeShop.Replace("Data", "") + "ID";

        public static Player Get(string id, bool create = true)
        {
            if (string.IsNullOrEmpty(id)) return null;
            if (Players.TryGetValue(id, out var p) || !create) return p;
            var n = D["newPlayer"];
            p = new Player { UserID = id, HeroID = S(n["HeroID"]), DiceID = S(n["DiceID"]), Gold = I(n["Gold"]), Gem = I(n["Gem"]), Meat = I(n["Meat"]) };
            p.ReferID = "R" + (Players.Count + 1001);
            p.Levels[p.HeroID] = 1; p.Levels[p.DiceID] = 1;
            foreach (var c in n["Crafts"].AsArray()) p.Crafts.Add(new Owned { Slot = p.NewSlot(), ID = S(c[0]), Amount = I(c[1]), Type = Rank(S(c[0])) });
            foreach (var m in n["Mail"].AsArray()) p.Mail.Add(new Owned { Slot = p.NewSlot(), ID = S(m[0]), Amount = I(m[1]), Type = S(m[2]) });
            Players[id] = p;
            return p;
        }
        public static string Rank(string id) => S(Find(id)?["Rank"]);

        // A player by the id a form names (UserID, or the short ReferID / FacebookID others type).
        public static Player ByAnyId(string id) => string.IsNullOrEmpty(id) ? null :
            Players.Values.FirstOrDefault(p => p.UserID == id || p.ReferID == id || (p.FacebookID != "" && p.FacebookID == id));

        public static int ExpNext(int lv)
        {
            var t = D["expNext"].AsArray();
            return I(t[Math.Min(lv - 1, t.Count - 1)]);
        }

        // Adds an amount of a catalog id to the player: currencies, exp, heroes/pets/dice, items, cards, materials.
        public static void Give(Player p, string id, int amount)
        {
            if (id.StartsWith("Gold")) p.Gold += amount;
            else if (id.StartsWith("Gem")) p.Gem += amount;
            else if (id.StartsWith("Meat")) p.Meat += amount;
            else if (id.StartsWith("Exp")) AddExp(p, amount);
            else if (id.StartsWith("FP")) p.FriendPoint += amount;
            else if (id.StartsWith("Score")) p.Score += amount;
            else if (id.StartsWith("Hero") || id.StartsWith("Pet") || id.StartsWith("Dice")) { if (!p.Levels.ContainsKey(id)) p.Levels[id] = 1; }
            else if (id.StartsWith("Item")) for (int i = 0; i < amount; i++) p.Items.Add(new Owned { Slot = p.NewSlot(), ID = id, Upgrade = 1 });
            else if (id.StartsWith("Card")) for (int i = 0; i < amount; i++) p.Cards.Add(new Owned { Slot = p.NewSlot(), ID = id });
            else if (id.StartsWith("Craft")) AddCraft(p, id, amount);
            else if (id.StartsWith("Deck") || id.StartsWith("Tresure")) for (int i = 0; i < amount; i++) Give(p, Draw(id), 1);
        }

        public static void AddCraft(Player p, string id, int amount)
        {
            var c = p.Crafts.FirstOrDefault(o => o.ID == id);
            if (c == null) p.Crafts.Add(c = new Owned { Slot = p.NewSlot(), ID = id, Amount = 0, Type = Rank(id) });
            c.Amount += amount;
            if (c.Amount <= 0) p.Crafts.Remove(c);
        }

        // One random id of a deck's, treasure's or egg's contents.
        public static string Draw(string id)
        {
            var list = D["contents"][id].AsArray();
            return S(list[Random.Shared.Next(list.Count)]);
        }

        public static void AddExp(Player p, int exp)
        {
            p.Exp += exp;
            var rewards = new List<string>();
            while (p.Exp >= ExpNext(p.LV))
            {
                p.Exp -= ExpNext(p.LV);
                p.LV++;
                foreach (var r in D["levelUpReward"].AsArray()) { Give(p, S(r[0]), I(r[1])); rewards.Add(S(r[0]) + ":" + S(r[1])); }
            }
            if (rewards.Count > 0) p.LevelUp = Json(new Dictionary<string, object> { ["Level"] = p.LV, ["Reward"] = string.Join(",", rewards) });
        }

        // Quest progress for a condition ("Win", "Play", ...); returns the "D|W|A:Update/Finish:..." pieces.
        public static List<string> Progress(Player p, string condition, int amount)
        {
            var done = new List<string>();
            foreach (var group in new[] { "D", "W", "A" })
                foreach (var q in List("quests." + group))
                {
                    string id = S(q[0]); int target = I(q[1]);
                    if (S(q[4]) != condition) continue;
                    int cur = p.Quest.TryGetValue(id, out var v) ? v : 0;
                    if (cur < 0) continue;
                    cur = Math.Min(target, cur + amount);
                    if (cur >= target)
                    {
                        p.Quest[id] = -1;
                        Give(p, S(q[2]), I(q[3]));
                        done.Add($"{group}:Finish:{S(q[2])}:{S(q[3])}:{condition}:{cur}:{target}");
                    }
                    else { p.Quest[id] = cur; done.Add($"{group}:Update:{condition}:{cur}:{target}"); }
                }
            return done;
        }
    }
}

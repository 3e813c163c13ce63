// Stands in for the game's content server: answers each request from the catalog (themes, packs, pictures), filtered by the query.
using System.Collections.Specialized;
using System.Text;
using System.Text.Json.Nodes;

class Catalog
{
	readonly JsonObject _cat;
	readonly string _dir;
	readonly int _daily, _billboard, _recommend;

	public Catalog(JsonObject cat, string dir)
	{
		_cat = cat;
		_dir = dir;
		var types = cat["themeTypes"];
		_daily = (int)types["DAILY"];
		_billboard = (int)types["BILLBOARD"];
		_recommend = (int)types["RECOMMEND"];
	}

	IEnumerable<JsonObject> Themes => _cat["label"].AsArray().Select(n => n.AsObject());
	IEnumerable<JsonObject> Packs => _cat["album"].AsArray().Select(n => n.AsObject());
	IEnumerable<JsonObject> Pictures => _cat["pictures"].AsArray().Select(n => n.AsObject());

	static int[] Ids(JsonNode arr) => arr == null ? new int[0] : arr.AsArray().Select(n => (int)n).ToArray();
	JsonObject Theme(int id) => Themes.FirstOrDefault(t => (int)t["id"] == id);
	JsonObject Pack(int id) => Packs.FirstOrDefault(p => (int)p["id"] == id);
	JsonObject Picture(int id) => Pictures.FirstOrDefault(p => (int)p["id"] == id);
	IEnumerable<JsonObject> PacksOf(JsonObject theme) => Ids(theme["aids"]).Select(Pack).Where(p => p != null);
	IEnumerable<JsonObject> PicturesOf(JsonObject pack) => Ids(pack["pids"]).Select(Picture).Where(p => p != null);
	JsonObject ThemeOfPack(int packId) => Themes.FirstOrDefault(t => Ids(t["aids"]).Contains(packId));

	public (int, string, byte[]) Answer(string path, NameValueCollection q)
	{
		var parts = path.Trim('/').Split('/');
		if (parts.Length == 2 && parts[0] == "v1")
		{
			var lang = q["lang"] ?? "en";
			var res = q["pid"] != null && q["pid"] != _cat["pid"].ToString() ? null : Api(parts[1], q, lang);
			return res == null ? (404, "text/plain", new byte[0]) : (200, "application/json", Encoding.UTF8.GetBytes(res.ToJsonString()));
		}
		if (parts.Length == 2 && parts[0] == "img")
		{
			var art = ArtOf(parts[1]);
			return art == null ? (404, "text/plain", new byte[0]) : (200, "image/png", File.ReadAllBytes(Path.Combine(_dir, "art", art)));
		}
		if (parts.Length == 3 && parts[0] == "story")
		{
			var story = _cat["stories"][parts[2]];
			var text = story == null ? null : (string)(story[parts[1]] ?? story["en"]);
			return text == null ? (404, "text/plain", new byte[0]) : (200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(text));
		}
		return (404, "text/plain", new byte[0]);
	}

	JsonNode Api(string op, NameValueCollection q, string lang)
	{
		int Int(string key, int def) => int.TryParse(q[key], out var v) ? v : def;
		switch (op)
		{
			case "fetch_themes":
			{
				var type = Int("type", 0);
				return new JsonObject { ["type"] = type, ["data"] = Page(Themes.Where(t => (int)t["type"] == type).Select(t => Out(t, lang)), q, 100) };
			}
			case "fetch_theme_detail":
			{
				var theme = Theme(Int("lid", 0));
				return theme == null ? null : Entire(theme, lang);
			}
			case "fetch_pictures":
			{
				var aid = Int("aid", 0);
				var pack = Pack(aid);
				return pack == null ? null : Set(aid, Page(PicturesOf(pack).Select(p => Out(p, lang)), q, 200));
			}
			case "fetch_packs":
			{
				var lid = Int("lid", 0);
				var theme = Theme(lid);
				return theme == null ? null : new JsonObject { ["lid"] = lid, ["data"] = Page(PacksOf(theme).Select(p => Out(p, lang)), q, 200) };
			}
			case "fetch_homepage":
			{
				var items = _cat["homepage"].AsArray();
				var themeIds = items.Where(i => (int)i["type"] == ItemType("THEME")).Select(i => (int)i["id"]);
				var themes = Themes.Where(t => themeIds.Contains((int)t["id"]) || (int)t["type"] == _recommend).ToList();
				var packIds = items.Where(i => (int)i["type"] == ItemType("PACK")).Select(i => (int)i["id"]).Concat(themes.SelectMany(t => Ids(t["aids"]))).Distinct();
				return new JsonObject
				{
					["ids"] = items.DeepClone(),
					["labels"] = Arr(themes.Select(t => Out(t, lang))),
					["albums"] = Arr(packIds.Select(Pack).Where(p => p != null).Select(p => Out(p, lang))),
				};
			}
			case "fetch_all_themesbrief":
			{
				var themes = Themes.Where(t => (int)t["type"] != _daily).ToList();
				var packIds = themes.SelectMany(t => Ids(t["aids"]).Concat(Ids(t["newAids"]))).Distinct();
				return new JsonObject
				{
					["label"] = Arr(themes.Select(t => Out(t, lang))),
					["album"] = Arr(packIds.Select(Pack).Where(p => p != null).Select(p => Out(p, lang))),
					["newIcon"] = _cat["newIcon"]?.DeepClone(),
					["rcmdIcon"] = _cat["rcmdIcon"]?.DeepClone(),
					["dailyFreeId"] = _cat["dailyFreeId"]?.DeepClone(),
				};
			}
			case "fetch_new_pictures":
				return Set(-101, Arr(Pictures.Where(p => (bool?)p["New"] == true).Select(p => Out(p, lang))));
			case "fetch_editor_recommend_pictures":
				return Set(-102, Arr(Themes.Where(t => (int)t["type"] == _recommend).SelectMany(PacksOf).SelectMany(PicturesOf).DistinctBy(p => (int)p["id"]).Select(p => Out(p, lang))));
			case "fetch_billboard_theme_pictures":
			{
				var theme = Themes.FirstOrDefault(t => (int)t["type"] == _billboard);
				return theme == null ? null : Entire(theme, lang);
			}
			case "fetch_one_picture":
			{
				var pic = Picture(Int("picId", 0));
				return pic == null ? null : Out(pic, lang);
			}
			case "fetch_new_packs":
			{
				var packs = Packs.Where(p => !string.IsNullOrEmpty((string)p["upload"]))
					.OrderByDescending(p => (string)p["upload"], StringComparer.Ordinal).Take(Int("size", 5));
				return new JsonObject
				{
					["albums"] = Arr(packs.Select(p => new JsonObject { ["album"] = Out(p, lang), ["pictures"] = Arr(PicturesOf(p).Select(x => Out(x, lang))) })),
				};
			}
			case "fetch_like":
			{
				var tags = (q["tc"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
				var res = new JsonObject { ["utcCache"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
				var used = new HashSet<int>();
				for (int i = 0; i < 3; i++)
				{
					var hits = i < tags.Length ? Pictures.Where(p => !used.Contains((int)p["id"]) && ((string)p["category"] ?? "").Split(',').Contains(tags[i])).ToList() : new List<JsonObject>();
					hits.ForEach(p => used.Add((int)p["id"]));
					res["like" + (i + 1)] = Arr(hits.Select(p => Out(p, lang)));
				}
				res["likeRdm"] = Arr(Pictures.Where(p => !used.Contains((int)p["id"])).Select(p => Out(p, lang)));
				return res;
			}
		}
		return null;
	}

	int ItemType(string name)
	{
		return (int)_cat["homeItemTypes"][name];
	}

	JsonObject Entire(JsonObject theme, string lang)
	{
		return new JsonObject
		{
			["id"] = theme["id"].DeepClone(),
			["label"] = Out(theme, lang),
			["album"] = Arr(PacksOf(theme).Select(p => Out(p, lang))),
			["pictures"] = Arr(PacksOf(theme).Select(p => Set((int)p["id"], Arr(PicturesOf(p).Select(x => Out(x, lang)))))),
		};
	}

	static JsonObject Set(int aid, JsonArray data) => new JsonObject { ["aid"] = aid, ["data"] = data };

	static JsonArray Arr(IEnumerable<JsonNode> items) => new JsonArray(items.ToArray());

	static JsonArray Page(IEnumerable<JsonNode> items, NameValueCollection q, int defSize)
	{
		int page = int.TryParse(q["page"], out var p) && p > 0 ? p : 1;
		int size = int.TryParse(q["size"], out var s) && s > 0 ? s : defSize;
		return Arr(items.Skip((page - 1) * size).Take(size));
	}

	// a catalog entry as the game reads it: the name in the query's language, daily dates computed from today
	JsonObject Out(JsonObject src, string lang)
	{
		var res = new JsonObject();
		foreach (var kv in src)
		{
			if (kv.Key.StartsWith("name_") || kv.Key == "month" || kv.Key == "day")
				continue;
			res[kv.Key] = kv.Value?.DeepClone();
		}
		if (src["name_" + lang] != null)
			res["name"] = src["name_" + lang].DeepClone();
		if (src["month"] != null)
			res["sort"] = int.Parse(Month((int)src["month"]).ToString("yyyyMM"));
		if (src["day"] != null)
		{
			var theme = ThemeOfPack((int)src["id"]);
			var month = Month(theme == null || theme["month"] == null ? 0 : (int)theme["month"]);
			res["sort"] = int.Parse(month.AddDays((int)src["day"] - 1).ToString("yyyyMMdd"));
		}
		return res;
	}

	static DateTime Month(int offset)
	{
		var today = DateTime.Today;
		return new DateTime(today.Year, today.Month, 1).AddMonths(offset);
	}

	string ArtOf(string name)
	{
		if (Pictures.Any(p => (string)p["file"] == name))
			return (string)_cat["art"]["file"];
		bool icon = Pictures.Any(p => (string)p["icon"] == name || (string)p["iconHD"] == name)
			|| Packs.Any(p => (string)p["icon"] == name) || Themes.Any(t => (string)t["icon"] == name)
			|| (string)_cat["newIcon"] == name || (string)_cat["rcmdIcon"] == name;
		return icon ? (string)_cat["art"]["icon"] : null;
	}
}

// Stand-in for the school servers that the game signs in and saves progress with: the V1 account
// server (/WebExtraGame.asmx, JSON inside <string>) and the V2 student API (plain JSON). They can't be
// had here; this plain replacement answers by path, whatever the host, from the accounts in
// accounts.json beside it, and keeps progress for the run. The game reaches it through http_proxy.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class SchoolServer
{
	const int Done = 10200, NoData = 10300, BadKey = 10100, BadLogin = 10400;

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "http://127.0.0.1:8765").WaitForShutdown();
	}

	public static WebApplication Start(string url)
	{
		JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "accounts.json")));
		JsonArray v1 = data["v1"].AsArray(), v2 = data["v2"].AsArray();
		ConcurrentDictionary<string, string> progress = new ConcurrentDictionary<string, string>();
		ConcurrentDictionary<string, string> tokens = new ConcurrentDictionary<string, string>();

		WebApplicationBuilder builder = WebApplication.CreateBuilder();
		builder.Logging.ClearProviders();
		WebApplication app = builder.Build();
		app.Urls.Add(url);

		app.MapGet("/WebExtraGame.asmx/Login", (HttpContext c) => {
			string id = Arg(c, "User_ID"), pwd = Arg(c, "Password");
			if (Arg(c, "CheckKey") != "Extra" + id + pwd + "game") { return V1(BadKey, "check key is wrong", new JsonArray()); }
			JsonNode user = v1.FirstOrDefault(a => (string)a["ACCOUNT"] == id && (string)a["PASSWORD"] == pwd);
			if (user == null) { return V1(BadLogin, "account or password is wrong", new JsonArray()); }
			JsonObject value = user.DeepClone().AsObject();
			value.Remove("PASSWORD");
			return V1(Done, "ok", new JsonArray(value));
		});
		app.MapGet("/WebExtraGame.asmx/Game_GetUserData", (HttpContext c) => {
			string account = Arg(c, "ACCOUNT_ID"), game = Arg(c, "GAME_ID");
			if (!progress.TryGetValue("V1/" + account + "/" + game, out string status)) { return V1(NoData, "no data", new JsonArray()); }
			return V1(Done, "ok", new JsonArray(new JsonObject { ["ACCOUNT"] = account, ["GAME_ID"] = game, ["STATUS"] = status }));
		});
		app.MapGet("/WebExtraGame.asmx/Game_SetUserData", (HttpContext c) => {
			progress["V1/" + Arg(c, "ACCOUNT_ID") + "/" + Arg(c, "GAME_ID")] = Arg(c, "STATUS");
			return V1(Done, "saved", 1);
		});
		app.MapGet("/WebExtraGame.asmx/Game_DelUserData", (HttpContext c) => {
			bool deleted = progress.TryRemove("V1/" + Arg(c, "ACCOUNT_ID") + "/" + Arg(c, "GAME_ID"), out _);
			return V1(Done, "deleted", deleted ? 1 : 0);
		});

		app.MapGet("/Base/MisLogin", (HttpContext c) => {
			JsonNode member = v2.FirstOrDefault(m => (string)m["mobile"] == Arg(c, "ptcmobile") && (string)m["password"] == Arg(c, "ptccode"));
			if (member == null) { return V2(1, "mobile number or password is wrong", new JsonObject()); }
			string token = Guid.NewGuid().ToString("N");
			tokens[(string)member["member_id"]] = token;
			return V2(0, "ok", new JsonObject { ["member_id"] = (string)member["member_id"], ["token"] = token, ["identity"] = (string)member["identity"] });
		});
		app.MapGet("/Student/getAllStudents", (HttpContext c) => {
			JsonNode member = Member(c, v2, tokens);
			if (member == null) { return V2(2, "token is not valid", new JsonObject()); }
			if ((bool?)member["locked"] == true) { return V2(3, "member is locked", new JsonObject()); }
			JsonArray list = member["students"].DeepClone().AsArray();
			return V2(0, "ok", new JsonObject { ["list"] = list.Count > 0 ? list : (JsonNode)false });
		});
		app.MapGet("/Student/getTrajectory", (HttpContext c) => {
			if (Member(c, v2, tokens) == null) { return V2(2, "token is not valid", new JsonObject()); }
			string game = Arg(c, "playtype");
			if (!progress.TryGetValue("V2/" + Arg(c, "student_id") + "/" + game, out string reason)) {
				return V2(0, "ok", new JsonObject { ["list"] = false });
			}
			JsonObject item = new JsonObject { ["trajectory_playtype"] = game, ["trajectory_reason"] = reason };
			return V2(0, "ok", new JsonObject { ["list"] = new JsonArray(item) });
		});
		app.MapGet("/Student/addTrajectory", (HttpContext c) => {
			if (Member(c, v2, tokens) == null) { return V2(2, "token is not valid", new JsonObject()); }
			progress["V2/" + Arg(c, "student_id") + "/" + Arg(c, "playtype")] = Arg(c, "reason");
			return V2(0, "saved", new JsonObject());
		});

		app.Start();
		return app;
	}

	static string Arg(HttpContext c, string name)
	{
		return c.Request.Query[name].FirstOrDefault() ?? string.Empty;
	}

	// The member whose token and, when asked for, student match the request.
	static JsonNode Member(HttpContext c, JsonArray v2, ConcurrentDictionary<string, string> tokens)
	{
		string id = Arg(c, "member_id"), student = Arg(c, "student_id");
		if (!tokens.TryGetValue(id, out string token) || token != Arg(c, "token")) { return null; }
		JsonNode member = v2.First(m => (string)m["member_id"] == id);
		bool hasStudent = student == string.Empty || member["students"].AsArray().Any(s => (string)s["student_id"] == student);
		return hasStudent ? member : null;
	}

	static IResult V1(int error, string message, JsonNode value)
	{
		JsonObject body = new JsonObject {
			["errors"] = new JsonObject { ["error"] = error, ["message"] = message },
			["values"] = new JsonObject { ["value"] = value }
		};
		string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<string xmlns=\"http://tempuri.org/\">"
			+ SecurityElement.Escape(body.ToJsonString()) + "</string>";
		return Results.Text(xml, "text/xml");
	}

	static IResult V2(int error, string tip, JsonObject result)
	{
		return Results.Text(new JsonObject { ["error"] = error, ["errortip"] = tip, ["result"] = result }.ToJsonString(), "application/json");
	}
}

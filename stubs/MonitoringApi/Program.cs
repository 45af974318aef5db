// Stand-in for the monitoring web API (a PHP server with its database, which cannot be had here), written from
// WebApiService's calls. Its users and lists are in data.json beside it; the tokens it issues are kept in memory.
// A report it accepts is appended as one JSON line to the file named by the setting "reports"
// (default reports.jsonl in the folder it runs in) and written to its console.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

var app = WebApplication.Create (args);
var data = JsonNode.Parse (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "data.json")));
var reports = app.Configuration ["reports"] ?? "reports.jsonl";
var tokens = new ConcurrentDictionary<string, int> ();
const string NotAUser = "not a user";

bool Issued (string token) => token != null && tokens.ContainsKey (token);
bool IsRow (string list, string id) => data [list].AsArray ().Any (row => row ["id"].ToString () == id);

app.MapGet ("/API/V1/internet/internet.php", () => "");

app.MapPost ("/API/V1/login/loginForm.php", async (HttpRequest request) => {
	var form = await request.ReadFormAsync ();
	var user = data ["users"].AsArray ().FirstOrDefault (user =>
		(string)user ["email"] == form ["email"] && (string)user ["password"] == form ["password"]);
	if (user == null)
		return Results.Text (NotAUser);
	var token = Convert.ToHexString (RandomNumberGenerator.GetBytes (16));
	tokens [token] = (int)user ["id"];
	return Results.Json (new { id = (int)user ["id"], token });
});

app.MapPost ("/API/V1/login/loginToken.php", async (HttpRequest request) =>
	Issued ((await request.ReadFormAsync ()) ["token"]) ? "login accepted" : NotAUser);

app.MapGet ("/API/V1/formulariodatos/formulariodatos.php", (string token) => {
	if (!Issued (token))
		return Results.Text (NotAUser);
	var lists = new JsonObject ();
	foreach (var name in new [] { "departamento", "medio", "partido", "plan de medios", "programa", "eleccion" })
		lists [name] = data [name].DeepClone ();
	return Results.Text (lists.ToJsonString (), "application/json");
});

app.MapGet ("/API/V1/norma/norma.php", (string token) =>
	Issued (token)
		? Results.Text (data ["norma"].ToJsonString (), "application/json")
		: Results.Text (NotAUser));

app.MapPost ("/API/V1/formulario/formulario.php", async (HttpRequest request) => {
	var form = await request.ReadFormAsync ();
	if (!tokens.TryGetValue (form ["token"].ToString (), out var userId))
		return NotAUser;
	if (!IsRow ("medio", form ["id_medio"]) || !IsRow ("partido", form ["id_partido"]) || !IsRow ("eleccion", form ["id_eleccion"])
		|| (form ["id_programa"] != "0" && !IsRow ("programa", form ["id_programa"]))
		|| (form ["id_pieza"] != "0" && !IsRow ("plan de medios", form ["id_pieza"])))
		return "error";
	var report = new JsonObject ();
	foreach (var field in form)
		report [field.Key] = field.Value.ToString ();
	report ["id_usuario"] = userId;
	var line = report.ToJsonString ();
	lock (tokens)
		File.AppendAllText (reports, line + Environment.NewLine);
	Console.WriteLine (line);
	return "success";
});

app.Run ();

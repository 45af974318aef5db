/*
 * Wraps the app's REST calls with RestSharp: a connectivity probe, login by credentials or by
 * stored token, loading lookup lists and posting the filled form. Every method is static and
 * shares the base address and API version, and later calls send the token that LoginUserForm saved
 * in Application.Current.Properties. Fetched data reaches the pages by refilling their static
 * lists, and each method returns only a success flag. The two list loaders await their request;
 * the other methods block while it runs.
 */
using System.Threading.Tasks;
using System;
using RestSharp;
using Xamarin.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Collections.Generic;

namespace quavoRa
{
	public class WebApiService
	{
		/// <summary>
		/// Read once from the QUAVORA_URL environment variable, with a fixed fallback. Every
		/// endpoint is built as URL + "/API/" + APIV + a path, e.g.
		/// ".../API/V1/login/loginToken.php".
		/// </summary>
		private static string URL = Environment.GetEnvironmentVariable ("QUAVORA_URL") ?? "https://monitoring.example";
		private static string APIV = "V1";

		public WebApiService ()
		{
		}

		// The reply's JSON, or null when the request failed or the reply is not JSON.
		static JToken ReplyJson (IRestResponse response)
		{
			try {
				// Callers cast the result with "as", so valid JSON of the wrong shape also becomes
				// null for them.
				return response.IsSuccessful ? JToken.Parse (response.Content) : null;
			} catch (JsonReaderException) {
				return null;
			}
		}

		/// <summary>
		/// Fetches the norma list with the stored token and replaces InfraccionesPage.normaList
		/// with it. Returns false on a transport error or when the reply is not a JSON array.
		/// </summary>
		public static async Task<bool> GetNormaList(){
			var client = new RestClient (URL + "/API/" + APIV + "/norma/norma.php");
			var request = new RestRequest ();

			request.Method = Method.GET;
			request.RequestFormat = DataFormat.Json;
			request.AddParameter ("token", App.Current.Properties ["token"] as string);

			IRestResponse response = await client.ExecuteTaskAsync (request);
			string content = response.Content ;
			Console.WriteLine (content);

			// Only transport failures set Error; an HTTP error status gets past this check, and
			// then ReplyJson returns null because IsSuccessful is false.
			if (response.ResponseStatus == ResponseStatus.Error) {
				return false;
			}


			var normaListJson = ReplyJson (response) as JArray;
			if (normaListJson == null) {
				return false;
			}

			// The list is cleared only after the reply has parsed, so a failed fetch keeps the
			// previous entries.
			InfraccionesPage.normaList.Clear ();

			foreach (JObject norma in normaListJson) {
				// Each element is turned back into text and deserialized into a Norma.
				Norma normaModel = JsonConvert.DeserializeObject<Norma> (norma.ToString ());
				InfraccionesPage.normaList.Add(normaModel);
				Console.WriteLine (normaModel);
			}

			return true;
		}

		/// <summary>
		/// Loads six lookup lists from one form-data reply into the static lists on FormPageDetail,
		/// clearing and refilling each list in turn.
		/// </summary>
		public static async Task<bool> GetAllLists(){
			var lClient = new RestClient (URL + "/API/" + APIV + "/formulariodatos/formulariodatos.php");

			var lRequest = new RestRequest ();

			lRequest.Method = Method.GET;
			lRequest.RequestFormat = DataFormat.Json;
			lRequest.AddParameter ("token", App.Current.Properties ["token"] as string);
			IRestResponse lResponse = await lClient.ExecuteTaskAsync (lRequest);
			var lContent = lResponse.Content;
			Console.WriteLine (lContent);

			if (lResponse.ResponseStatus == ResponseStatus.Error) {
				return false;
			}

			var listsJson = ReplyJson (lResponse) as JObject;
			// All six keys must be present, so a reply that lacks, say, "eleccion" returns false
			// before any list is cleared.
			if (listsJson == null || new [] { "departamento", "medio", "partido", "plan de medios", "programa", "eleccion" }
				.Any (key => listsJson [key] == null)) {
				return false;
			}
			//### parse departamento
			IList<JToken> departamentoJson = listsJson ["departamento"].Children().ToList();
			FormPageDetail.departamentoList.Clear ();

			foreach (JToken  depto in departamentoJson) {
				Departamento departamentoModel = JsonConvert.DeserializeObject<Departamento> (depto.ToString ());
				FormPageDetail.departamentoList.Add (departamentoModel);			
			}
			//### parse medio
			IList<JToken> medioJson = listsJson ["medio"].Children().ToList();
			FormPageDetail.medioList.Clear ();
			foreach (JToken  medio in medioJson) {
				Medio medioModel = JsonConvert.DeserializeObject<Medio> (medio.ToString ());
				FormPageDetail.medioList.Add (medioModel);			
			}
			//### parse partido
			IList<JToken> partidoJson = listsJson ["partido"].Children().ToList();
			FormPageDetail.partidoList.Clear ();
			foreach (JToken  partido in partidoJson) {
				Partido partidoModel = JsonConvert.DeserializeObject<Partido> (partido.ToString ());
				FormPageDetail.partidoList.Add (partidoModel);			
			}
			//### parse plan de medios
			IList<JToken> plandemedioJson = listsJson ["plan de medios"].Children().ToList();
			FormPageDetail.plandemedioList.Clear ();
			foreach (JToken  plandemedio in plandemedioJson) {
				PlanDeMedio plandemedioModel = JsonConvert.DeserializeObject<PlanDeMedio> (plandemedio.ToString ());
				FormPageDetail.plandemedioList.Add (plandemedioModel);			
			}
			//### parse programa
			IList<JToken> programaJson = listsJson ["programa"].Children().ToList();
			FormPageDetail.programaList.Clear ();
			foreach (JToken  programa in programaJson) {
				Programa programaModel = JsonConvert.DeserializeObject<Programa> (programa.ToString ());
				FormPageDetail.programaList.Add (programaModel);			
			}
			//### parse eleccion
			IList<JToken> eleccionJson = listsJson ["eleccion"].Children().ToList();
			FormPageDetail.eleccionList.Clear ();
			foreach (JToken  eleccion in eleccionJson) {
				Eleccion eleccionModel = JsonConvert.DeserializeObject<Eleccion> (eleccion.ToString ());
				FormPageDetail.eleccionList.Add (eleccionModel);			
			}



			return true;

		}

		/// <summary>
		/// Posts the credentials synchronously. On success it stores userId and token in the
		/// application properties, where App's constructor looks for the token and the other
		/// requests read it.
		/// </summary>
		public static bool LoginUserForm(string email, string password)
		{
			var client = new RestClient (URL + "/API/" + APIV + "/login/loginForm.php");
			var request = new RestRequest ();

			request.Method = Method.POST;
			request.RequestFormat = DataFormat.Json;
			request.AddParameter ("email", email);
			request.AddParameter ("password", password);

			IRestResponse response = client.Execute (request);
			string content =response.Content ;

			// A plain-text "not a user" reply means the credentials were refused.
			if (content == "not a user") {
				return false;
			}

			var tokenJson = ReplyJson (response) as JObject;
			// Both id and token are required. They are stored through ToString, so a numeric id of
			// 42 is saved as "42".
			if (tokenJson == null || tokenJson ["id"] == null || tokenJson ["token"] == null) {
				return false;
			}

			Application.Current.Properties ["userId"] = tokenJson ["id"].ToString();
			Application.Current.Properties ["token"] = tokenJson ["token"].ToString();

			return true;


		}

		/// <summary>
		/// Only the exact reply "login accepted" counts as success. Every other reply returns
		/// false, including the empty content of a failed request.
		/// </summary>
		public static bool LoginUserToken(string token)
		{
			var client = new RestClient (URL + "/API/" + APIV + "/login/loginToken.php");
			var request = new RestRequest ();

			request.Method = Method.POST;
			request.RequestFormat = DataFormat.Json;

			request.AddParameter ("token", token);

			IRestResponse response = client.Execute (request);
			string content =response.Content ;

			if (content == "login accepted") {
				return true;
			}
			else if(content == "not a user") {
				return false;
			}
			return false;

		}	


		/// <summary>
		/// Any request that completes at the transport level counts as connected, whatever the HTTP
		/// status. Timeouts, aborts and errors give false.
		/// </summary>
		public static bool InternetCheck()
		{
			var client = new RestClient (URL + "/API/" + APIV + "/internet/internet.php");
			var request = new RestRequest ();

			request.Method = Method.GET;

			IRestResponse response = client.Execute (request);

			if (response.ResponseStatus != ResponseStatus.Completed) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Posts the form built from the static fields of FormPageDetail and InfraccionesPage,
		/// together with the stored token.
		/// </summary>
		public static bool SendFormulario()
		{
			var client = new RestClient (URL + "/API/" + APIV + "/formulario/formulario.php");
			var request = new RestRequest ();

			request.Method = Method.POST;
			request.AddParameter ("token", App.Current.Properties ["token"] as string);
			request.AddParameter ("id_partido", FormPageDetail.idPartido);
			request.AddParameter ("id_medio", FormPageDetail.idMedio);
			request.AddParameter ("id_programa", FormPageDetail.idPrograma);
			request.AddParameter ("id_pieza", FormPageDetail.idPlanedemedios);	
			request.AddParameter ("id_eleccion", FormPageDetail.idEleccion);
			request.AddParameter ("fecha", FormPageDetail.fechaIni);
			request.AddParameter ("hora_ini", FormPageDetail.horaIni);
			request.AddParameter ("hora_fin", FormPageDetail.horaFin);
			request.AddParameter ("tipo", FormPageDetail.tipoDeMedioGlobalString);
			// An empty infraction list is sent as the literal text "null"; otherwise the list is
			// sent as JSON text.
			if (InfraccionesPage.infraccionesListString.Count == 0) {
				request.AddParameter ("infraccion", "null");
			} else {
				request.AddParameter ("infraccion", JsonConvert.SerializeObject (InfraccionesPage.infraccionesListString));
			}
			// A missing or empty observation is likewise sent as "null".
			if (string.IsNullOrEmpty (InfraccionesPage.observacionesString)) {
				request.AddParameter ("detalle", "null");
			} else {
				request.AddParameter ("detalle", InfraccionesPage.observacionesString);
			}
				


			IRestResponse response = client.Execute (request);
			string content = response.Content;

			// Only the reply "success" returns true. "not a user", "error" and any other content
			// return false.
			if (response.ResponseStatus == ResponseStatus.Error) {
				return false;
			}

			if (content == "not a user") {
				return false;
			}
			if (content == "error") {
				return false;
			}
			if (content == "success") {
				return true;
			}
			return false;
		}
	}
}

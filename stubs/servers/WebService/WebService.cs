// Stand-in for the game's score and e-mail web service: a small HTTP server on the address the
// environment variable DRIFT_WEB_SERVICE gives (default http://127.0.0.1:8080), the same setting
// CONST reads for its URLs. It keeps what is posted in memory, for as long as it runs:
//   POST /score  form fields data, key, password; data is one request of SCORE's form
//                type#board#udid#name#track#score#combo#time#car#hash#date.
//                postdata keeps the row of that device on its board (the best score; on the
//                career board the latest), a track's post also its combo on the combo board;
//                getdata answers the board's best rows. Both answer
//                {"error":"0","rank":"N","message":{"info":"","des":""},"payload":[rows]}, a row
//                being {"name","car_model","time","score","date"}, all strings; rank is the
//                device's place on the board, "0" when it has no row. A request that is not of
//                that form is answered 400.
//   POST /email  form fields data, key, password; data is udid#email#fbemail#hash#date; the
//                addresses given (not empty) are kept for that device; answers {"error":"0"}.
// The key, password and hash are not checked.
// Start: dotnet run --project stubs/servers/WebService (stop it with Ctrl+C or kill).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class WebService
{
	public const int BoardSize = 15;

	class Row
	{
		public string Udid;
		public string Name;
		public string Car;
		public string Time;
		public long Score;
		public string Date;
	}

	static readonly object s_lock = new object();
	static readonly Dictionary<string, List<Row>> s_boards = new Dictionary<string, List<Row>>();
	static readonly Dictionary<string, string> s_emails = new Dictionary<string, string>();
	static readonly Dictionary<string, string> s_fbEmails = new Dictionary<string, string>();
	static HttpListener s_listener;

	public static string Address
	{
		get { return Environment.GetEnvironmentVariable("DRIFT_WEB_SERVICE") ?? "http://127.0.0.1:8080"; }
	}

	public static int Main(string[] args)
	{
		Start();
		Console.WriteLine("web service on " + Address);
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}

	/// <summary>Listens on Address, with nothing posted yet.</summary>
	public static void Start()
	{
		lock (s_lock)
		{
			s_boards.Clear();
			s_emails.Clear();
			s_fbEmails.Clear();
		}
		s_listener = new HttpListener();
		s_listener.Prefixes.Add(Address.TrimEnd('/') + "/");
		s_listener.Start();
		HttpListener listener = s_listener;
		new Thread(() => Serve(listener)) { IsBackground = true }.Start();
	}

	public static void Stop()
	{
		if (s_listener != null)
			s_listener.Close();
		s_listener = null;
	}

	/// <summary>The e-mail address last posted for this device, or null.</summary>
	public static string Email(string udid)
	{
		lock (s_lock)
		{
			string email;
			return s_emails.TryGetValue(udid, out email) ? email : null;
		}
	}

	static void Serve(HttpListener listener)
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			string answer = null;
			try
			{
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				NameValueCollection form = HttpUtility.ParseQueryString(body);
				string path = context.Request.Url.AbsolutePath.TrimEnd('/');
				if (context.Request.HttpMethod == "POST" && form["data"] != null)
				{
					if (path.EndsWith("/score"))
						answer = Score(form["data"].Split('#'));
					else if (path.EndsWith("/email"))
						answer = Email(form["data"].Split('#'));
				}
			}
			catch (FormatException)
			{
			}
			catch (OverflowException)
			{
			}
			context.Response.StatusCode = answer == null ? 400 : 200;
			byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "bad request");
			context.Response.ContentType = answer == null ? "text/plain" : "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	static string Score(string[] f)
	{
		if (f.Length != 11)
			return null;
		string type = f[0], board = f[1], udid = f[2];
		string key = board == "score" ? "score_" + int.Parse(f[4], CultureInfo.InvariantCulture) : board;
		lock (s_lock)
		{
			if (type == "postdata")
			{
				Row row = new Row { Udid = udid, Name = f[3], Car = f[8], Time = f[7], Score = long.Parse(f[5], CultureInfo.InvariantCulture), Date = f[10] };
				Keep(key, row, board == "career");
				if (board == "score")
					Keep("combo", new Row { Udid = udid, Name = row.Name, Car = row.Car, Time = row.Time, Score = long.Parse(f[6], CultureInfo.InvariantCulture), Date = row.Date }, false);
			}
			else if (type != "getdata")
			{
				return null;
			}
			return Answer(Board(key), udid, type == "getdata");
		}
	}

	static string Email(string[] f)
	{
		if (f.Length != 5)
			return null;
		lock (s_lock)
		{
			if (f[1].Length > 0)
				s_emails[f[0]] = f[1];
			if (f[2].Length > 0)
				s_fbEmails[f[0]] = f[2];
		}
		return "{\"error\":\"0\"}";
	}

	static List<Row> Board(string key)
	{
		List<Row> rows;
		if (!s_boards.TryGetValue(key, out rows))
			s_boards[key] = rows = new List<Row>();
		return rows;
	}

	// One row per device: the better score stays, or with replace the new one.
	static void Keep(string key, Row row, bool replace)
	{
		List<Row> rows = Board(key);
		int i = rows.FindIndex(r => r.Udid == row.Udid);
		if (i >= 0 && !replace && rows[i].Score >= row.Score)
			return;
		if (i >= 0)
			rows.RemoveAt(i);
		rows.Add(row);
		rows.Sort((a, b) => b.Score.CompareTo(a.Score));
	}

	static string Answer(List<Row> rows, string udid, bool withRows)
	{
		StringBuilder json = new StringBuilder();
		int rank = rows.FindIndex(r => r.Udid == udid) + 1;
		json.Append("{\"error\":\"0\",\"rank\":\"").Append(rank).Append("\",\"message\":{\"info\":\"\",\"des\":\"\"},\"payload\":[");
		for (int i = 0; withRows && i < rows.Count && i < BoardSize; i++)
		{
			Row r = rows[i];
			json.Append(i > 0 ? "," : "").Append("{\"name\":").Append(JsonSerializer.Serialize(r.Name))
				.Append(",\"car_model\":").Append(JsonSerializer.Serialize(r.Car))
				.Append(",\"time\":").Append(JsonSerializer.Serialize(r.Time))
				.Append(",\"score\":\"").Append(r.Score.ToString(CultureInfo.InvariantCulture))
				.Append("\",\"date\":").Append(JsonSerializer.Serialize(r.Date)).Append('}');
		}
		return json.Append("]}").ToString();
	}
}

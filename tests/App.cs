using System.Globalization;
using System.Reflection;
using System.Runtime.Loader;

// One launch of the example's game: its assemblies loaded afresh, so the game's statics start anew as in a new process.
sealed class App
{
	/// <summary>
	/// Example, Game and Stubs load afresh into each launch. Returning null for any other name
	/// leaves it to the default context, so the framework and xunit are shared.
	/// </summary>
	sealed class Launch : AssemblyLoadContext
	{
		public Launch() : base(isCollectible: true) { }
		protected override Assembly Load(AssemblyName name) =>
			name.Name is "Example" or "Game" or "Stubs" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
	}

	readonly Assembly example;
	readonly object session;
	readonly StringWriter output = new StringWriter();
	public readonly string save;

	public App(string save = null)
	{
		// With no save folder given, a new empty temp folder is used.
		this.save = save ?? Directory.CreateTempSubdirectory("ninja").FullName;
		example = new Launch().LoadFromAssemblyName(new AssemblyName("Example"));
		session = Activator.CreateInstance(example.GetType("Session"), this.save, output);
	}

	// Runs the commands (one a line) and returns what they printed.
	public string Do(string commands)
	{
		// Only the output of this call is returned. Everything said before is kept for End.
		int from = output.GetStringBuilder().Length;
		foreach (string line in commands.Split('\n')) example.GetType("Session").GetMethod("Command").Invoke(session, new object[] { line });
		string said = output.ToString().Substring(from);
		// The leading "\n" lets an error on the very first line match too.
		Xunit.Assert.DoesNotContain("\nerror: ", "\n" + said);	// no script failed
		return said;
	}

	// Calls a static method of the game, as another part of the program would.
	public object Call(string type, string method, params object[] args) => LoadType(type).GetMethod(method, args.Select(a => a.GetType()).ToArray()).Invoke(null, args);
	// Sets a static field of the game, as a build setting would.
	public void Set(string type, string field, object value) => LoadType(type).GetField(field).SetValue(null, value);
	// A static field of the game, as another part of the program reads it.
	public dynamic Get(string type, string field) => LoadType(type).GetField(field).GetValue(null);

	/// <summary>
	/// The type is found in whichever assembly of this launch's context defines it.
	/// </summary>
	Type LoadType(string type) => AssemblyLoadContext.GetLoadContext(example).Assemblies.Select(a => a.GetType(type)).First(t => t != null);

	public string End()
	{
		example.GetType("Session").GetMethod("End").Invoke(session, null);
		return output.ToString();
	}

	// A save folder holding these PlayerPrefs ("i" or "s", key, value), as the stand-in writes them.
	public static string Saved(params (string type, string key, object value)[] prefs)
	{
		string save = Directory.CreateTempSubdirectory("ninja").FullName;
		// Each line is type, key and value, separated by tabs.
		File.WriteAllLines(Path.Combine(save, "PlayerPrefs.txt"), prefs.Select(p => p.type + "\t" + p.key + "\t" + p.value));
		return save;
	}
	// Every hint already seen, so that none pauses play.
	public static string HintsSeen() => Saved(Enumerable.Range(0, 11).Select(i => ("i", "Hint " + i, (object)1)).ToArray());

	// The field's objects listed by the last "show" in the output: name and viewport place.
	public static List<(string name, float x, float y)> Field(string output)
	{
		string[] lines = output.Split('\n');
		int last = Array.FindLastIndex(lines, l => l.StartsWith("field: "));
		var field = new List<(string, float, float)>();
		// With no "field: " line, last is -1 and the list stays empty. The listed lines are
		// indented two spaces, for example "  Bomb 30 at 0.50 0.20", which gives Bomb, 0.50, 0.20.
		for (int i = last + 1; 0 < last && i < lines.Length && lines[i].StartsWith("  "); i++) {
			string[] w = lines[i].Trim().Split(' ');
			field.Add((w[0], float.Parse(w[^2], CultureInfo.InvariantCulture), float.Parse(w[^1], CultureInfo.InvariantCulture)));
		}
		return field;
	}
	// count ninjas of one colour below viewport height below, in the last "show".
	public static List<(string name, float x, float y)> Same(string output, int count, float below = 0.6f) =>
		Field(output).Where(o => o.name.StartsWith("Ball(") && o.y < below).GroupBy(o => o.name).First(g => g.Count() >= count).Take(count).ToList();
	// A drag across these objects.
	public static string Drag(IEnumerable<(string name, float x, float y)> objects) =>
		"drag " + string.Join(" ", objects.Select(o => o.x.ToString("0.00", CultureInfo.InvariantCulture) + " " + o.y.ToString("0.00", CultureInfo.InvariantCulture)));

	// A tap on this object.
	public static string Tap((string name, float x, float y) o) => FormattableString.Invariant($"tap {o.x:0.00} {o.y:0.00}");

	public static string Play(string commands, string save = null)
	{
		App app = new App(save);
		app.Do(commands);
		return app.End();
	}
}

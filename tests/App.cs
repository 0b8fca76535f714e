using System.Reflection;
using System.Runtime.Loader;

// One launch of the example's game: its assemblies loaded afresh, so the game's statics start anew as in a new process.
sealed class App
{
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
		this.save = save ?? Directory.CreateTempSubdirectory("ninja").FullName;
		example = new Launch().LoadFromAssemblyName(new AssemblyName("Example"));
		session = Activator.CreateInstance(example.GetType("Session"), this.save, output);
	}

	// Runs the commands (one a line) and returns what they printed.
	public string Do(string commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string line in commands.Split('\n')) example.GetType("Session").GetMethod("Command").Invoke(session, new object[] { line });
		return output.ToString().Substring(from);
	}

	// Calls a static method of the game, as another part of the program would.
	public object Call(string type, string method, params object[] args) => LoadType(type).GetMethod(method).Invoke(null, args);

	Type LoadType(string type) => AssemblyLoadContext.GetLoadContext(example).Assemblies.Select(a => a.GetType(type)).First(t => t != null);

	public string End()
	{
		example.GetType("Session").GetMethod("End").Invoke(session, null);
		return output.ToString();
	}

	public static string Play(string commands, string save = null)
	{
		App app = new App(save);
		app.Do(commands);
		return app.End();
	}
}

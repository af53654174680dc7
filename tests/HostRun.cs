// Drives examples/Host in its own process, as a user would: a command script on standard input, a data folder of its
// own (SLOTS_DATA_DIR), and what it printed back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;

public class HostRun
{
	public readonly string dataDir = Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid().ToString("N"));
	public readonly Dictionary<string, string> env = new Dictionary<string, string>();
	public string output;

	public string PrefsFile { get { return Path.Combine(dataDir, "PlayerPrefs.json"); } }

	public JsonObject Prefs()
	{
		return (JsonObject)JsonNode.Parse(File.ReadAllText(PrefsFile));
	}

	// Changes the saved profile before the next run, as time passing or an earlier session would.
	public void SetPrefs(Action<JsonObject> change)
	{
		JsonObject prefs = Prefs();
		change(prefs);
		File.WriteAllText(PrefsFile, prefs.ToJsonString());
	}

	public string Run(params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"");
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		start.Environment["SLOTS_DATA_DIR"] = dataDir;
		foreach (var pair in env) {
			start.Environment[pair.Key] = pair.Value;
		}
		using (Process process = Process.Start(start)) {
			process.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
			process.StandardInput.Close();
			output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
		}
		return output;
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

// Starts the example (the game as Unity would start it) in a folder of its own and types commands into it.
public class GameRun : IDisposable
{
	public readonly string folder;
	public string screen = "";
	Process _process;

	public GameRun(string folder = null, bool signedIn = false)
	{
		this.folder = folder ?? NewFolder();
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\"");
		info.WorkingDirectory = this.folder;
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.Environment["SWING_SIGNED_IN"] = signedIn ? "1" : "0";
		_process = Process.Start(info);
		_process.ErrorDataReceived += delegate {};
		_process.BeginErrorReadLine();
	}

	static string NewFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "swing-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	// A new folder whose saves hold the current save version and the given PlayerPrefs lines (key, type, value by tabs).
	public static string Seeded(string lines)
	{
		string folder = NewFolder();
		File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), "Last_version_played\tint\t11\n" + lines);
		return folder;
	}

	public string Saves()
	{
		return File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt"));
	}

	// The JSON saved under a key.
	public string Saved(string key)
	{
		return Regex.Match(Saves(), "^" + key + "\tstring\t(.*)$", RegexOptions.Multiline).Groups[1].Value;
	}

	// Waits out the loading page and taps Play.
	public string Play()
	{
		return Do("wait 2") + Tap("button Button_Play", 2);
	}

	// With the player at the edge: a one second hold lands the round's first swing on its sweet spot (+2 and a diamond),
	// then a long hold walks off the back; returns what was printed up to the game-over menu.
	public string Round(float endWait = 7)
	{
		return Do("down 0 0", "wait 1", "up", "wait 2", "down 0 0", "wait 3.5", "up", "wait " + endWait);
	}

	// Types the commands, then `screen`; returns all that was printed, and keeps the screen part.
	public string Do(params string[] commands)
	{
		foreach(string command in commands)
		{
			_process.StandardInput.WriteLine(command);
		}
		_process.StandardInput.WriteLine("screen");
		StringBuilder text = new StringBuilder();
		string line;
		while((line = _process.StandardOutput.ReadLine()) != null && line != "---")
		{
			text.AppendLine(line);
		}
		if(line == null)
		{
			throw new Exception("the program ended:\n" + text);
		}
		string all = text.ToString();
		screen = string.Join("\n", Regex.Matches(all, @"^(label|button|sprite) .*$", RegexOptions.Multiline));
		return all;
	}

	// Taps the first thing on the last screen whose line starts so.
	public string Tap(string start, float wait = 0.5f)
	{
		return Do("tap " + Where(start), "wait " + wait);
	}

	// Where the n-th line of the last screen that starts so stands, as "x y".
	public string Where(string start, int n = 0)
	{
		foreach(string line in screen.Split('\n'))
		{
			if(line.StartsWith(start) && n-- == 0)
			{
				Match m = Regex.Match(line, @"\((-?\d+), (-?\d+)\)$");
				return m.Groups[1].Value + " " + m.Groups[2].Value;
			}
		}
		throw new Exception("not on screen: " + start + "\n" + screen);
	}

	public void Dispose()
	{
		_process.StandardInput.WriteLine("quit");
		_process.StandardInput.Close();
		_process.WaitForExit();
		_process.Dispose();
	}
}

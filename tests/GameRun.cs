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
		this.folder = folder ?? Path.Combine(Path.GetTempPath(), "swing-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(this.folder);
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

	public string Where(string start)
	{
		foreach(string line in screen.Split('\n'))
		{
			if(line.StartsWith(start))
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

// Plays Unity's part: starts the game as its scene would, runs frames at 1/60 s and reads one command a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const float FRAME_TIME = 1.0f / 60.0f;

	static Vector2 _touchPos;

	public static void Main()
	{
		GameObject main = new GameObject("Main");
		main.AddComponent<Futile>();
		main.AddComponent<SwingGameMain>();
		Host.Frame(FRAME_TIME);

		string line;
		while((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0)
			{
				continue;
			}
			switch(words[0])
			{
			case "wait":
				int frames = Mathf.RoundToInt(Number(words[1]) / FRAME_TIME);
				for(int i = 0; i < frames; i++)
				{
					Host.Frame(FRAME_TIME);
				}
				break;
			case "tap":
				Touch(TouchPhase.Began, words);
				Touch(TouchPhase.Ended, null);
				break;
			case "down":
				Touch(TouchPhase.Began, words);
				break;
			case "move":
				Touch(TouchPhase.Moved, words);
				break;
			case "up":
				Touch(TouchPhase.Ended, null);
				break;
			case "key":
				Input.SetKeyUp(KeyCode.Escape);
				Host.Frame(FRAME_TIME);
				break;
			case "pause":
				Host.Pause(true);
				break;
			case "resume":
				Host.Pause(false);
				break;
			case "screen":
				foreach(FStage stage in Futile.stages)
				{
					Print(stage, 1.0f);
				}
				Console.WriteLine("---");
				break;
			case "quit":
				return;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
			}
		}
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	// A touch given in screen points, centre 0,0, y up, handed to the engine in pixels from the bottom left.
	static void Touch(TouchPhase phase, string[] words)
	{
		if(words != null)
		{
			_touchPos = new Vector2(Number(words[1]), Number(words[2]));
		}
		Input.SetTouch(phase, new Vector2(_touchPos.x + Screen.width * 0.5f, _touchPos.y + Screen.height * 0.5f));
		Host.Frame(FRAME_TIME);
	}

	// What a person would see: each visible label's text, each button and sprite with its element and global position.
	static void Print(FNode node, float alpha)
	{
		alpha *= node.alpha;
		if(!node.isVisible || alpha < 0.01f)
		{
			return;
		}
		Vector2 pos = node.LocalToGlobal(Vector2.zero);
		string at = string.Format(CultureInfo.InvariantCulture, "({0:0}, {1:0})", pos.x, pos.y);
		if(node is FLabel)
		{
			Console.WriteLine("label \"" + ((FLabel)node).text.Replace("\n", "\\n") + "\" " + at);
		}
		else if(node is FButton)
		{
			FButton button = (FButton)node;
			string text = button.label == null ? "" : " \"" + button.label.text + "\"";
			Console.WriteLine("button " + button.sprite.element.name + text + " " + at);
			// What a button holds besides its sprite and label (a spacer with a text or an icon) is seen too.
			for(int i = 0; i < button.GetChildCount(); i++)
			{
				if(button.GetChildAt(i) is FContainer)
				{
					Print(button.GetChildAt(i), alpha);
				}
			}
			return;
		}
		else if(node is FSprite)
		{
			Console.WriteLine("sprite " + ((FSprite)node).element.name + " " + at);
		}
		if(node is FContainer)
		{
			FContainer container = (FContainer)node;
			for(int i = 0; i < container.GetChildCount(); i++)
			{
				Print(container.GetChildAt(i), alpha);
			}
		}
	}
}

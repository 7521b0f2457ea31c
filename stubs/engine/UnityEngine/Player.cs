// Stands in for the Unity player that hosts the game: the process's Main. It creates the
// scene's behaviour (the one MonoBehaviour subclass of this program), calls Start once and Update
// every frame at Application.targetFrameRate, and between frames takes commands from standard
// input:
//   tap X Y              a touch down and up at X, Y of the 240x240 screen
//   drag X1 Y1 X2 Y2     a touch down at X1, Y1 moved over some frames to X2, Y2 and lifted
//   hold X Y N           a touch down at X, Y held there for N frames and lifted
//   wait N               N frames pass before the next command
//   text STRING          the answer of the next text-input panel
//   key NAME             a key pressed for one frame (SELECT, UP, SOFT1, BACK, _0...)
//   screen               prints the top form and the strings drawn in the last frame, each
//                        with the screen point at its middle
//   quit                 ends the program (so does the end of input)
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using bririlin.unity.ui;

namespace UnityEngine
{
	public static class Player
	{
		private const int DRAG_FRAMES = 6;

		public static int Main(string[] args)
		{
			var lines = new BlockingCollection<string>();
			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null) lines.Add(line);
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();

			MonoBehaviour behaviour = CreateBehaviour();
			behaviour.Start();
			var clock = Stopwatch.StartNew();
			long frames = 0;
			int wait = 0;
			var touches = new System.Collections.Generic.Queue<Touch>();
			while (true)
			{
				string line = null;
				while (wait == 0 && touches.Count == 0 && line == null && lines.TryTake(out line))
				{
					if (!Command(line.Trim(), ref wait, touches)) return 0;
					line = null;
				}
				if (wait == 0 && touches.Count == 0 && lines.IsCompleted) return 0;

				Input.touchCount = touches.Count > 0 ? 1 : 0;
				if (touches.Count > 0) Input.touch_ = touches.Dequeue();
				behaviour.Update();
				Input.inputString = null;
				Input.keyDown_ = null;
				if (wait > 0) wait--;
				if (!Running(behaviour)) return 0;

				frames++;
				long due = frames * 1000 / Math.Max(1, Application.targetFrameRate);
				long sleep = due - clock.ElapsedMilliseconds;
				if (sleep > 0) Thread.Sleep((int)sleep);
			}
		}

		private static MonoBehaviour CreateBehaviour()
		{
			foreach (Type t in typeof(Player).Assembly.GetTypes())
			{
				if (t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract) return (MonoBehaviour)Activator.CreateInstance(t);
			}
			throw new InvalidOperationException("no behaviour in the scene");
		}

		private static bool Running(MonoBehaviour behaviour)
		{
			var m = behaviour.GetType().GetMethod("IsRunning");
			return m == null || (bool)m.Invoke(behaviour, null);
		}

		/// <summary>
		/// Carries out one command; false ends the program.
		/// </summary>
		private static bool Command(string line, ref int wait, System.Collections.Generic.Queue<Touch> touches)
		{
			string[] w = line.Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return true;
			string rest = w.Length > 1 ? w[1] : "";
			int[] n = Numbers(rest);
			switch (w[0])
			{
				case "tap":
					touches.Enqueue(At(n[0], n[1], TouchPhase.Began));
					touches.Enqueue(At(n[0], n[1], TouchPhase.Ended));
					break;
				case "drag":
					touches.Enqueue(At(n[0], n[1], TouchPhase.Began));
					for (int i = 1; i <= DRAG_FRAMES; i++)
					{
						touches.Enqueue(At(n[0] + (n[2] - n[0]) * i / DRAG_FRAMES, n[1] + (n[3] - n[1]) * i / DRAG_FRAMES, TouchPhase.Moved));
					}
					touches.Enqueue(At(n[2], n[3], TouchPhase.Ended));
					break;
				case "hold":
					touches.Enqueue(At(n[0], n[1], TouchPhase.Began));
					for (int i = 0; i < n[2]; i++) touches.Enqueue(At(n[0], n[1], TouchPhase.Stationary));
					touches.Enqueue(At(n[0], n[1], TouchPhase.Ended));
					break;
				case "wait":
					wait = n[0];
					break;
				case "text":
					Input.inputString = rest;
					wait = 1;
					break;
				case "key":
					Input.keyDown_ = rest.Trim();
					wait = 1;
					break;
				case "screen":
					Screen(Console.Out);
					break;
				case "quit":
					return false;
				default:
					Console.WriteLine("[player] unknown command: " + line);
					break;
			}
			return true;
		}

		private static int[] Numbers(string s)
		{
			string[] f = s.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			int[] n = new int[4];
			for (int i = 0; i < f.Length && i < 4; i++) int.TryParse(f[i], out n[i]);
			return n;
		}

		private static Touch At(int x, int y, TouchPhase phase)
		{
			Touch t = new Touch();
			t.position = new Vector2(x, y);
			t.phase = phase;
			return t;
		}

		private static void Screen(System.IO.TextWriter o)
		{
			var fm = IApplication.GetCurrentApp().GetFormManager();
			var top = fm != null ? fm.GetTopForm() : null;
			o.WriteLine("[screen] " + (top != null ? top.GetType().Name : "(none)"));
			var strings = Graphics.GetDrawnStrings();
			var places = Graphics.GetDrawnPlaces();
			for (int i = 0; i < strings.Count; i++)
			{
				// A bold or outlined string is drawn several times over: it is printed once.
				if (i > 0 && strings[i] == strings[i - 1]) continue;
				o.WriteLine("  " + strings[i].Replace("\n", " / ") + "  @" + places[i][0] + "," + places[i][1]);
			}
		}
	}
}

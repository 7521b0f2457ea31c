using System;
using System.Collections.Generic;
using System.Text;
using bririlin.unity.io;

namespace bririlin.unity.ui
{
	/// <summary>
	/// The images (img), animations (seb) and sounds (sound) of one pack record.
	///
	/// Pack format: UTF-8 text, one entry per line, fields separated by spaces or tabs; empty
	/// lines and lines starting with '#' are skipped.
	///   img N W H                   img[N] is a blank image W by H pixels
	///   seb N                       seb[N] starts; the frame and sprite lines below belong to it
	///   seb N M                     seb[N] to seb[M] start, all alike: each gets the frames below
	///   frame                       the next frame of the current seb starts
	///   sprite F I SX SY W H OX OY  one layer of the current frame (the eight ints of a Seb row)
	///   snd N [NAME]                sound[N] is a sound, named NAME in list_[2]
	/// Each array is as long as its highest index plus one; indices no line names stay null. A
	/// later line for the same index replaces the earlier one (a single seb N over a run N M).
	/// Load's second argument picks what is read: bit 1 images, bit 2 animations and sounds.
	/// </summary>
	public class ResourceManager
	{
		private const int LOAD_IMAGE = 1;
		private const int LOAD_SEB = 2;

		public Image[] img;
		public Seb[] seb;
		public Sound[] sound;
		/// <summary>
		/// Entry names by kind: [2] holds the sounds' names (the debug menu lists them).
		/// </summary>
		public string[][] list_ = new string[3][];

		private int recordNameBits_;

		/// <summary>
		/// The arrays a pack would fill, given beforehand (the callers give null for each). Texts,
		/// raw data and tables are kinds this project's packs do not hold, so they are not kept.
		/// </summary>
		public ResourceManager(Image[] img, Seb[] seb, Sound[] sound, string[] text, byte[][] data, int[][] table, string name)
		{
			this.img = img;
			this.seb = seb;
			this.sound = sound;
		}

		/// <summary>
		/// Kept for the pack readers that name records by a bit count; the text pack has no record
		/// names.
		/// </summary>
		public ResourceManager SetRecordNameBits(int bits)
		{
			recordNameBits_ = bits;
			return this;
		}

		/// <summary>
		/// Reads the pack stored in the third storage area under that file name.
		/// </summary>
		public void Load(string fileName, int kinds)
		{
			Load(Storage.Read(3, false, fileName), kinds);
		}

		public void Load(byte[] data, int kinds)
		{
			if (data == null) throw new ArgumentNullException("data");
			var imgs = new SortedDictionary<int, Image>();
			var sebs = new SortedDictionary<int, List<List<int[]>>>();
			var sounds = new SortedDictionary<int, Sound>();
			var names = new SortedDictionary<int, string>();
			List<List<int[]>> curSeb = null;
			List<int[]> curFrame = null;
			string[] lines = Encoding.UTF8.GetString(data).Split('\n');
			for (int n = 0; n < lines.Length; n++)
			{
				string line = lines[n].Trim();
				if (line.Length == 0 || line[0] == '#') continue;
				string[] f = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				switch (f[0])
				{
					case "img":
						Need(f, 4, n);
						imgs[Int(f[1], n)] = new Image(null, Int(f[2], n), Int(f[3], n), Image.Format.UNDEFINE, Image.Filter.UNDEFINE);
						break;
					case "seb":
						Need(f, 2, n);
						curSeb = new List<List<int[]>>();
						curFrame = null;
						for (int i = Int(f[1], n), last = f.Length > 2 ? Int(f[2], n) : i; i <= last; i++) sebs[i] = curSeb;
						break;
					case "frame":
						if (curSeb == null) throw new FormatException("pack line " + (n + 1) + ": frame before seb");
						curFrame = new List<int[]>();
						curSeb.Add(curFrame);
						break;
					case "sprite":
						Need(f, 9, n);
						if (curFrame == null) throw new FormatException("pack line " + (n + 1) + ": sprite before frame");
						int[] row = new int[8];
						for (int i = 0; i < 8; i++) row[i] = Int(f[i + 1], n);
						curFrame.Add(row);
						break;
					case "snd":
						Need(f, 2, n);
						sounds[Int(f[1], n)] = new Sound(null);
						names[Int(f[1], n)] = f.Length > 2 ? f[2] : f[1];
						break;
					default:
						throw new FormatException("pack line " + (n + 1) + ": unknown entry " + f[0]);
				}
			}
			if ((kinds & LOAD_IMAGE) != 0)
			{
				img = new Image[Length(imgs.Keys)];
				foreach (var e in imgs) img[e.Key] = e.Value;
			}
			if ((kinds & LOAD_SEB) != 0)
			{
				seb = new Seb[Length(sebs.Keys)];
				foreach (var e in sebs)
				{
					int[][][] frames = new int[e.Value.Count][][];
					for (int i = 0; i < frames.Length; i++) frames[i] = e.Value[i].ToArray();
					seb[e.Key] = new Seb(this, frames);
				}
				sound = new Sound[Length(sounds.Keys)];
				foreach (var e in sounds) sound[e.Key] = e.Value;
				list_[2] = new string[sound.Length];
				foreach (var e in names) list_[2][e.Key] = e.Value;
			}
		}

		private static int Length(IEnumerable<int> keys)
		{
			int max = -1;
			foreach (int k in keys)
			{
				if (k > max) max = k;
			}
			return max + 1;
		}

		private static void Need(string[] f, int count, int line)
		{
			if (f.Length < count) throw new FormatException("pack line " + (line + 1) + ": " + f[0] + " needs " + (count - 1) + " values");
		}

		private static int Int(string s, int line)
		{
			int v;
			if (!int.TryParse(s, out v)) throw new FormatException("pack line " + (line + 1) + ": not a number: " + s);
			return v;
		}

		public void Dispose()
		{
			img = null;
			seb = null;
			sound = null;
		}

		public void DrawSeb(Graphics g, float x, float y, int sebIndex, int frame)
		{
			seb[sebIndex].DrawFrame(g, x, y, img, frame);
		}

		/// <summary>
		/// Draws a frame of seb[sebId]: only one layer unless layer is -1, with img[imgId] in place
		/// of the layers' own images unless imgId is -1, scaled by scale percent, mirrored by
		/// flipMode, and placed by anchor: TOP|LEFT puts the anchor point at x, y; HCENTER or RIGHT
		/// (VCENTER or BOTTOM) put the middle or far edge of the frame's bounding rectangle there.
		/// </summary>
		public void DrawSebImg(Graphics g, int x, int y, int sebId, int frame, int imgId, int layer, int scale, int anchor, int flipMode)
		{
			Seb s = seb[sebId];
			// 自動アニメは通しのフレーム数で来るので、その絵のコマ数で回す
			frame %= s.GetMaxFrame();
			short[] rect = s.GetBoundingRect(frame);
			float dx = x, dy = y;
			if ((anchor & Graphics.HCENTER) != 0) dx -= (rect[0] + rect[2] / 2f) * scale / 100f;
			else if ((anchor & Graphics.RIGHT) != 0) dx -= (rect[0] + rect[2]) * scale / 100f;
			if ((anchor & Graphics.VCENTER) != 0) dy -= (rect[1] + rect[3] / 2f) * scale / 100f;
			else if ((anchor & Graphics.BOTTOM) != 0) dy -= (rect[1] + rect[3]) * scale / 100f;
			g.SetFlipMode(flipMode);
			int[][] rows = s.GetSprites(frame);
			for (int i = 0; i < rows.Length; i++)
			{
				if (layer != -1 && layer != i) continue;
				Seb.DrawRow(g, dx, dy, img, rows[i], imgId, scale);
			}
			g.SetFlipMode(0);
		}
	}
}

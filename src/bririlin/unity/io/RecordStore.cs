using System.IO;

namespace bririlin.unity.io
{
	/// <summary>
	/// Numbered stores of numbered records (from 0), each record one file:
	///   store 0  the save, written at run time:
	///            $GAME_SAVE_DIR/store0/record&lt;N&gt;.bin
	///            GAME_SAVE_DIR is the one setting that moves it; unset or empty, it is the folder
	///            save/ beside the program (AppContext.BaseDirectory + "save/").
	///   store 1  the data that ships, read-only, beside the program:
	///            AppContext.BaseDirectory + "res/store1/record&lt;N&gt;.bin"
	///            (any other store number S likewise res/store&lt;S&gt;/record&lt;N&gt;.bin)
	/// A store holds the records 0..n-1 whose files exist in a row; GetNumRecords is n. Reading a
	/// record that is not there (no store, or an id past the last) gives null; an empty record
	/// gives an empty array. Writing replaces the whole file through a temporary one, so a crash
	/// never leaves half a record. Writing, adding or removing in a read-only store, and writing a
	/// record that was never added, throw IOException.
	/// </summary>
	public class RecordStore
	{
		private static readonly object lock_ = new object();

		private int store_;
		private string dir_;

		private RecordStore(int store)
		{
			store_ = store;
			dir_ = GetStoreDirectory(store);
		}

		/// <summary>
		/// The save folder, from GAME_SAVE_DIR or save/ beside the program; read on each call.
		/// </summary>
		public static string GetSaveDirectory()
		{
			string dir = System.Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
			if (string.IsNullOrEmpty(dir)) {
				dir = System.AppContext.BaseDirectory + "save/";
			}
			return dir;
		}

		private static string GetStoreDirectory(int store)
		{
			if (store == 0) {
				return Path.Combine(GetSaveDirectory(), "store0");
			}
			return Path.Combine(System.AppContext.BaseDirectory, "res", "store" + store);
		}

		/// <summary>
		/// Makes store 0 anew: an empty store, whatever it held before (first install).
		/// </summary>
		public static void CreateRecordStore()
		{
			lock (lock_) {
				string dir = GetStoreDirectory(0);
				if (Directory.Exists(dir)) {
					Directory.Delete(dir, true);
				}
				Directory.CreateDirectory(dir);
			}
		}

		/// <summary>
		/// Opens a store; store 0 is made if it is missing.
		/// </summary>
		public static RecordStore OpenRecordStore(int store)
		{
			RecordStore rs = new RecordStore(store);
			if (rs.IsWritable()) {
				lock (lock_) {
					Directory.CreateDirectory(rs.dir_);
				}
			}
			return rs;
		}

		public static byte[] ReadRecord(int store, int id)
		{
			RecordStore rs = OpenRecordStore(store);
			try {
				return rs.ReadRecord(id);
			} finally {
				rs.CloseRecordStore();
			}
		}

		public static void WriteRecord(int store, int id, byte[] data)
		{
			RecordStore rs = OpenRecordStore(store);
			try {
				rs.WriteRecord(id, data);
			} finally {
				rs.CloseRecordStore();
			}
		}

		public int GetNumRecords()
		{
			lock (lock_) {
				int n = 0;
				while (File.Exists(GetPath(n))) {
					n++;
				}
				return n;
			}
		}

		public byte[] ReadRecord(int id)
		{
			lock (lock_) {
				string path = GetPath(id);
				if (id < 0 || !File.Exists(path)) {
					return null;
				}
				return File.ReadAllBytes(path);
			}
		}

		/// <summary>
		/// Replaces the bytes of record id (null writes an empty record).
		/// </summary>
		public void WriteRecord(int id, byte[] data)
		{
			CheckWritable();
			lock (lock_) {
				string path = GetPath(id);
				if (id < 0 || !File.Exists(path)) {
					throw new IOException("no record " + id + " in store " + store_);
				}
				string tmp = path + ".tmp";
				File.WriteAllBytes(tmp, data ?? new byte[0]);
				File.Move(tmp, path, true);
			}
		}

		/// <summary>
		/// Adds an empty record after the last and gives its id. size is the room the record was
		/// given on the device; a file grows as needed, so it is not kept.
		/// </summary>
		public int AddRecord(int size)
		{
			CheckWritable();
			lock (lock_) {
				int id = GetNumRecords();
				File.WriteAllBytes(GetPath(id), new byte[0]);
				return id;
			}
		}

		/// <summary>
		/// Removes every record of the store.
		/// </summary>
		public void RemoveAllRecord()
		{
			CheckWritable();
			lock (lock_) {
				int n = GetNumRecords();
				for (int i = 0; i < n; i++) {
					File.Delete(GetPath(i));
				}
			}
		}

		/// <summary>
		/// Records are opened per call, so closing holds nothing to release.
		/// </summary>
		public void CloseRecordStore()
		{
		}

		private bool IsWritable()
		{
			return store_ == 0;
		}

		private void CheckWritable()
		{
			if (!IsWritable()) {
				throw new IOException("store " + store_ + " is read-only");
			}
		}

		private string GetPath(int id)
		{
			return Path.Combine(dir_, "record" + id + ".bin");
		}
	}
}

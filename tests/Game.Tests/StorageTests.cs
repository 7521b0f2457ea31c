using System;
using System.IO;
using bririlin.unity.io;
using bririlin.unity.util;
using Xunit;

namespace Game.Tests
{
	// Tests that move GAME_SAVE_DIR share this collection, so they never run at the same time.
	[Collection("GAME_SAVE_DIR")]
	public class StorageTests : IDisposable
	{
		// Layouts with the shape of AppData's: head, ints, longs, strings, byte blocks.
		static readonly int[] P = { 1, 1 };
		static readonly int[] I = { 0, -1, 0, 5 };
		static readonly long[] L = { 0L, 0L };
		static readonly string[] S = { "", null, "" };
		static readonly byte[][] B = { null, new byte[0] };

		readonly string dir_ = Path.Combine(Path.GetTempPath(), "util-store-" + Guid.NewGuid().ToString("N"));
		readonly string old_ = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");

		public StorageTests()
		{
			Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir_);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("GAME_SAVE_DIR", old_);
			if (Directory.Exists(dir_)) {
				Directory.Delete(dir_, true);
			}
		}

		[Fact]
		public void RecordStoreWritesReadsOverwritesAndMisses()
		{
			// First install as BootForm.InitApp does it: a new store 0 and records added to it.
			RecordStore.CreateRecordStore();
			RecordStore rs = RecordStore.OpenRecordStore(0);
			rs.AddRecord(200 * 1024 / 4);
			rs.AddRecord(800 * 1024 / 4);
			Assert.Equal(2, rs.GetNumRecords());
			rs.CloseRecordStore();
			Assert.Empty(RecordStore.ReadRecord(0, 1));

			RecordStore.WriteRecord(0, 1, new byte[] { 1, 2, 3, 4 });
			Assert.Equal(new byte[] { 1, 2, 3, 4 }, RecordStore.ReadRecord(0, 1));
			RecordStore.WriteRecord(0, 1, new byte[] { 9 });
			Assert.Equal(new byte[] { 9 }, RecordStore.ReadRecord(0, 1));
			Assert.True(File.Exists(Path.Combine(dir_, "store0", "record1.bin")));

			// A record never added reads as null and cannot be written; the shipped store is read-only.
			Assert.Null(RecordStore.ReadRecord(0, 5));
			Assert.Throws<IOException>(() => RecordStore.WriteRecord(0, 5, new byte[] { 1 }));
			Assert.Throws<IOException>(() => RecordStore.OpenRecordStore(1).AddRecord(10));
			Assert.Throws<IOException>(() => RecordStore.WriteRecord(1, 0, new byte[] { 1 }));

			// CreateRecordStore starts store 0 over.
			RecordStore.CreateRecordStore();
			Assert.Null(RecordStore.ReadRecord(0, 1));
		}

		[Fact]
		public void PropertiesRoundTripWithTheSaveLayout()
		{
			Property sys = new Property(P, I, L, S, B);
			sys.ints[2] = 42;
			sys.lngs[1] = 1L << 40;
			sys.strs[0] = "名前";
			sys.bins[0] = new byte[] { 7, 8 };
			Property sys2 = new Property(P, I, L, S, B);
			sys2.Load(sys.Write());
			Assert.Equal(sys.ints, sys2.ints);
			Assert.Equal(sys.lngs, sys2.lngs);
			Assert.Equal(new string[] { "名前", null, "" }, sys2.strs);
			Assert.Equal(new byte[] { 7, 8 }, sys2.bins[0]);
			Assert.Empty(sys2.bins[1]);

			SecureProperty save = new SecureProperty(P, I, L, S, B);
			save.ints[3] = (SecureInt)((int)save.ints[3] + 1);
			save.lngs[0] = new SecureLong(-5L);
			save.strs[2] = "hero";
			save.bins[1] = new byte[] { 1, 2, 3 };
			SecureProperty save2 = new SecureProperty(P, I, L, S, B);
			save2.Load(save.Write());
			Assert.Equal(6, (int)save2.ints[3]);
			Assert.Equal(-1, (int)save2.ints[1]);
			Assert.Equal(-5L, (long)save2.lngs[0]);
			Assert.Equal("hero", (string)save2.strs[2]);
			Assert.Null((string)save2.strs[1]);
			Assert.Equal(new byte[] { 1, 2, 3 }, save2.bins[1]);
		}

		[Fact]
		public void TruncatedRecordThrowsWhileGoodOneLoads()
		{
			// BootForm's recovery parses each source into a throwaway Property; a bad one must throw.
			Property good = new Property(P, I, L, S, B);
			good.ints[3] = 77;
			good.strs[0] = "ok";
			byte[] bytes = good.Write();

			Property prop = new Property(P, I, L, S, B);
			for (int cut = 0; cut < bytes.Length; cut++) {
				Assert.ThrowsAny<Exception>(() => prop.Load(bytes.AsSpan(0, cut).ToArray()));
			}
			// Nothing of a failed load is kept.
			Assert.Equal(5, prop.ints[3]);
			// A record of another layout (the game save in the system slot) is refused too.
			Assert.ThrowsAny<Exception>(() => new Property(new int[] { 2, 1 }, I, L, S, B).Load(bytes));

			prop.Load(bytes);
			Assert.Equal(77, prop.ints[3]);
			Assert.Equal("ok", prop.strs[0]);

			// A record from before slots were added loads, and the new slots keep their defaults.
			Property wider = new Property(P, new int[] { 0, -1, 0, 5, -1 }, L, S, B);
			wider.Load(bytes);
			Assert.Equal(new int[] { 0, -1, 0, 77, -1 }, wider.ints);
		}
	}
}

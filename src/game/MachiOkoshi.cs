/*
 * Holds a data entry, a map and a second count, with apdat_ fetched once by whichever constructor
 * runs first. Serialize stores the data id, the map's index in apdat_.scene_.maps_ and the count,
 * and Deserialize must read them back in that order to rebuild the references.
 */
using System;
using main;
using game;
using bririlin.unity.util;
using bririlin.unity.ui;

namespace game {
	public class MachiOkoshi {
		private static AppData apdat_;
		public data.MachiOkoshiData data_;
		public Map map_;
		public long second_;
		public MachiOkoshi () {
			if( apdat_ == null ){
				apdat_ = AppData.GetInstance();			
			}
		}
		public MachiOkoshi ( data.MachiOkoshiData data, Map map, long second ) {
			if( apdat_ == null ){
				apdat_ = AppData.GetInstance();			
			}
			data_ = data;
			map_ = map;
			second_ = second;
		}
		public void Serialize ( java.io.OutputStream os ) {
			StreamUtil.WriteInt( os, data_.id_ );
			StreamUtil.WriteInt( os, apdat_.scene_.maps_.IndexOf( map_ ) );
			StreamUtil.WriteLong( os, second_ );
		}
		public void Deserialize ( java.io.InputStream stream ) {
			int id = StreamUtil.ReadInt( stream );
			data_ = apdat_.machiOkoshiData_[id];
			id = StreamUtil.ReadInt( stream );
			map_ = apdat_.scene_.maps_.ElementAt( id );
			second_ = StreamUtil.ReadLong( stream );
		}
		public void AddSecond ( int add ) {
		}
		/// <summary>
		/// Divides the stored count by 10, e.g. 125 gives 12.
		/// </summary>
		public long GetMinute () { return second_ / 10; }
		public const int LIMIT= 4;
		public const int BONUS_MINUTE = 1;
	}
}

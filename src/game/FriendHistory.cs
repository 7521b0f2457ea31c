/*
 * Keeps a history of other players as seen by this player, in a list shared through AppData,
 * newest first and capped at LIMIT entries. AddHistory snapshots a Human's friend id, name,
 * appearance part ids, weapon and shield ids, and main and sub jobs with levels, then stores the
 * snapshot. CheckSurechigai looks up an entry by friend id and type. Serialize and Deserialize
 * move each entry to and from a binary stream in one fixed field order.
 */
using System.Xml.Serialization;
using UnityEngine;
using java.io;
using java.lang;
using java.net;
using java.util;

using Font = bririlin.unity.ui.Font;
using Graphics = bririlin.unity.ui.Graphics;
using StreamUtil = bririlin.unity.util.StreamUtil;
using SecureInt = bririlin.unity.util.SecureInt;
using EquipData = data.EquipData;
using AppData = main.AppData;

namespace game{
	//本人から見たフレンドの履歴
	public class FriendHistory {
		public static void AddHistory( Human human, int type ) {
			if( apdat_ == null ) {
				apdat_ = AppData.GetInstance();
			}
			
			// A Human without friend_ is never recorded, because the snapshot constructor reads
			// its friend id.
			if( human.friend_ == null ) {
				return;
			}
			
			FriendHistory friendHistoryData = new FriendHistory( human, type, AppData.GetTimeMillis() );
			// Inserting at index 0 keeps the list newest first, so the entry removed next is
			// always the oldest.
			apdat_.friendHistory_.InsertElementAt( friendHistoryData , 0 );
			
			// At most one entry is removed per call, so the list stays at LIMIT once it reaches
			// it: adding a 101st entry drops the oldest.
			if( apdat_.friendHistory_.Size() > LIMIT ) {
				apdat_.friendHistory_.RemoveElement( apdat_.friendHistory_.LastElement() );
			}
		}
		
		// すれちがった履歴を調べる
		public static FriendHistory CheckSurechigai( Human human, int type ) {
			if( apdat_ == null ) {
				apdat_ = AppData.GetInstance();
			}
			
			// Because the list is newest first, the first match returned is the most recent entry
			// for that friend and type.
			for( int i = 0 ; i < apdat_.friendHistory_.Size() ; i ++ ) {
				FriendHistory friendHistoryData = apdat_.friendHistory_.ElementAt( i );
				if( friendHistoryData.friendid_ == human.friend_.GetFriendId() && friendHistoryData.type_ == type ) {
					return friendHistoryData;
				}
			}
			return null;
		}

		private static AppData apdat_;		//AppDataクラス
				
		/// <summary>
		/// -1 stays in any slot whose part or job is null on the Human, since the constructor only
		/// overwrites slots it can read.
		/// </summary>
		public long friendid_ = -1;
		public string name_ = string.Empty;
		public int body_ = -1;
		public int head_ = -1;
		public int hair_ = -1;
		public int boushi_ = -1;
		public int shippo_ = -1;
		public int buki_ = -1;
		public int tate_ = -1;
		public int job_ = -1;
		public int jobLevel_ = -1;
		public int jobSub_ = -1;
		public int jobSubLevel_ = -1;
		public int type_;
		public long millisecond_;
		
		public const int TYPE_SURECHIGAI = 0;
		public const int TYPE_QUEST = 1;
		
		public const int LIMIT = 100;
		
		public FriendHistory() {
			if( apdat_ == null ) {
				apdat_ = AppData.GetInstance();
			}
		}
		
		public FriendHistory( Human human, int type, long millisecond ) {
			friendid_ = human.friend_.GetFriendId();
			name_ = human.GetName();
			if( human.body_ != null ) {
				body_ = human.body_.id_;
			}
			if( human.head_ != null ) {
				head_ = human.head_.id_;
			}
			if( human.hair_ != null ) {
				hair_ = human.hair_.id_;
			}
			if( human.boushi_ != null ) {
				boushi_ = human.boushi_.id_;
			}
			if( human.shippo_ != null ) {
				shippo_ = human.shippo_.id_;
			}
			if( human.buki_ != null ) {
				// The weapon and shield hold an Equip, so their id comes from its equipData_, not
				// from the object itself.
				buki_ = human.buki_.equipData_.id_;
			}
			if( human.tate_ != null ) {
				tate_ = human.tate_.equipData_.id_;
			}
			if( human.GetJobData() != null ) {
				job_ = human.GetJobData().id_;
				jobLevel_ = human.GetJobLevel();
			}
			if( human.GetJobSubData() != null ) {
				jobSub_ = human.GetJobSubData().id_;
				jobSubLevel_ = human.GetJobSubLevel();
			}
			
			type_ = type;
			millisecond_ = millisecond;
		}
		
		//データの保存
		public void Serialize( java.io.OutputStream os ) {
			// Ids and levels are narrowed to a short, and job and type to a signed byte, so values
			// must fit those widths to come back unchanged.
			StreamUtil.WriteLong( os, friendid_ );
			StreamUtil.WriteString( os, name_ );
			StreamUtil.WriteShort( os, (short)body_ );
			StreamUtil.WriteShort( os, (short)head_ );
			StreamUtil.WriteShort( os, (short)hair_ );
			StreamUtil.WriteShort( os, (short)boushi_ );
			StreamUtil.WriteShort( os, (short)shippo_ );
			StreamUtil.WriteShort( os, (short)buki_ );
			StreamUtil.WriteShort( os, (short)tate_ );
			StreamUtil.WriteByte( os, (sbyte)job_ );
			StreamUtil.WriteShort( os, (short)jobLevel_ );
			StreamUtil.WriteByte( os, (sbyte)jobSub_ );
			StreamUtil.WriteShort( os, (short)jobSubLevel_ );
			StreamUtil.WriteByte( os, (sbyte)type_ );
			StreamUtil.WriteLong( os, millisecond_ );
		}

		//バイナリデータの読み込み
		public void Deserialize( java.io.InputStream stream ) {			
			// Fields must be read in exactly the order and width Serialize writes them, or every
			// later field is misread.
			friendid_ = StreamUtil.ReadLong( stream );
			name_ = StreamUtil.ReadString( stream );
			body_ = StreamUtil.ReadShort( stream );
			head_ = StreamUtil.ReadShort( stream );
			hair_ = StreamUtil.ReadShort( stream );
			boushi_ = StreamUtil.ReadShort( stream );
			shippo_ = StreamUtil.ReadShort( stream );
			buki_ = StreamUtil.ReadShort( stream );
			tate_ = StreamUtil.ReadShort( stream );
			job_ = StreamUtil.ReadByte( stream );
			jobLevel_ = StreamUtil.ReadShort( stream );
			jobSub_ = StreamUtil.ReadByte( stream );
			jobSubLevel_ = StreamUtil.ReadShort( stream );
			type_ = StreamUtil.ReadByte( stream );
			millisecond_ = StreamUtil.ReadLong( stream );
		}
	}
	
}

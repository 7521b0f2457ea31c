/*
 * Holds one data entry: its definition from a tab-separated row (id, name, gender, image id, flag)
 * and its progress (found state, new mark and kikonashi_). NewGame resets progress, Serialize and
 * Deserialize store only progress, and the static IsNewMark scans the shared table.
 */
using UnityEngine;
using System;
using java.lang;
using java.util;
using java.io;
using main;
using bririlin;
using bririlin.unity.util;

namespace data
{
    public class ShippoData : BaseData
    {
        public static AppData apdat_;//vm複数で使うときに分けます

        // ソート
        public int sort_;

        // 名前
        public string name_;

        // 性別
        public int gender_;

        //かめおImageID
        public int imgId_;

        // 状態
        public const int STATE_UNFINDED = 0;
        public const int STATE_FINDED = 1;
        public int state_;

        public bool new_;

        // ユニットカード
        public int kikonashi_;

        // フラグ
        public const int FLAG_INIT_FIND = 1 << 0;

        public ShippoData()
        {

        }
        /// <summary>
        /// The number goes to sort_, not id_; Load sets id_ from the row's first field.
        /// </summary>
        public ShippoData(int no, string src)
        {
            sort_ = no;

            Load(src);
        }
        public void NewGame()
        {
			// Entries flagged FLAG_INIT_FIND start found and without the new mark.
			new_ = true;
            ChangeState(ShippoData.STATE_UNFINDED);
			if(Check(FLAG_INIT_FIND)){
				ChangeState(ShippoData.STATE_FINDED);
			    new_ = false;
			}
            kikonashi_ = 0;
        }
        public void Load(string src)
        {
			if(apdat_ == null){
				apdat_ = AppData.GetInstance();
			}
            int dp = 0;
            string[] item = StringUtil.Split(src, "\t");
            id_ = JInteger.ParseInt(item[dp++]);
            name_          = item[dp++];
			gender_        = JInteger.ParseInt(item[dp++]);
			imgId_        = JInteger.ParseInt(item[dp++]);
            flag_ = JInteger.ParseInt(item[dp++]);
        }
        public void ChangeState(int state)
        {
            state_ = state;
        }
        public void Serialize(OutputStream os)
        {
            // The order state_, new_, kikonashi_ must match Deserialize; kikonashi_ is stored as a
            // short.
            StreamUtil.WriteShort(os, (short)state_);
            StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteShort(os,  (short)kikonashi_);
        }
        public void Deserialize(InputStream stream)
        {
            state_ = StreamUtil.ReadShort(stream);
            new_ = StreamUtil.ReadBoolean(stream);
			kikonashi_ = StreamUtil.ReadShort(stream);
        }
	public bool IsKikonashiOK()
	{
		// False only for image id -1.
		return !(imgId_ == -1);
	}

		
	public static bool IsNewMark()
	{
		// True on the first found entry with new_ set; unfound entries never count.
		for(int i = 0; i < apdat_.shippoData_.Length; i++)
		{
            if(apdat_.shippoData_[i] == (ShippoData)null)
			{
				continue;
			}
            if(apdat_.shippoData_[i].state_ != ShippoData.STATE_FINDED)
			{
				continue;
			}
			if(apdat_.shippoData_[i].new_)
			{
				return true;
			}
		}
		return false;

	}
    }
}

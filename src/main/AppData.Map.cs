/*
 * Gathers shared helpers for the partial AppData class: sound playback with throttling of queued
 * effects, conversion between isometric and top-down grid coordinates, saved scores and currencies
 * kept in fixed slots of the save arrays, placement of humans queuing at buildings, neighbour
 * selection on path-node maps, and ordering of map chips by walking cost. Several methods return a
 * reused field array (the coordinate and queue-position results), so callers must copy the values
 * before the next call overwrites them. Research points support a pending subtraction:
 * SubResearchPoint with temp set only accumulates, and CommitResearchPoint or
 * RollbackResearchPoint must follow to apply or discard it.
 */
namespace main {

using java.io;
using java.lang;
using java.util;
using form;
using game;
using data;
using bririlin;
using bririlin.unity;
using bririlin.unity.form;
using bririlin.unity.io;
using bririlin.unity.ui;
using bririlin.unity.util;
using system;
using system.billing.ui;
using system.coin;

public partial class AppData : SaveRecorder {
	
	/**
	 * 指定されたBGMを再生する
	 * 再生予定と違うとき、再生を止めます
	 * 
	 * @param	bgm 再生したいBGM
	 */
	public void  PlayBgm(int bgm)
	{
		// -1 is the "no BGM" request and is handled as a plain stop.
		if (bgm == - 1)
		{
			StopBGM();
			return ;
		}
		
		// If the requested track already reports state 2, nothing else is stopped, so calling this
		// every frame with the same BGM does not restart it.
		if (resSound_.sound[bgm].GetState() == 2)
		{
			return ;
		}
		// Every track in BGM that is in state 2 is stopped first, so at most the new track is left
		// playing.
		for (int i = 0; i < BGM.Length; i++)
		{
			if (resSound_.sound[BGM[i]].GetState() == 2)
			{
				resSound_.sound[BGM[i]].Stop();
			}
		}
		
		SoundPlayer player = SoundPlayer.GetInstance();
		player.Play(resSound_.sound[bgm]);
	}
	
	/**
	 * BGMを停止する
	 */
	public void  StopBGM()
	{
		// Same stop loop as in PlayBgm; tracks in any other state are left alone.
		for (int i = 0; i < BGM.Length; i++)
		{
			if (resSound_.sound[BGM[i]].GetState() == 2)
			{
				resSound_.sound[BGM[i]].Stop();
			}
		}
	}
	
	/**
	 * 指定された効果音を再生する
	 * 
	 * @param	se 再生したい効果音
	 */
	public void  PlaySe(int se)
	{
		// Plays at once, without the 150 ms filtering that PlaySeFinal applies to the requests
		// held in playSeTable_.
		SoundPlayer player = SoundPlayer.GetInstance();
		player.Play(resSound_.sound[se]);
	}
	
	/**
	 * 指定されたジングルを再生する
	 * 
	 * @param	jingle 再生したいジングル
	 */
	public void  PlayJingle(int jingle)
	{
		// The jingle is registered with Main first and then started through the normal effect
		// path.
		Main.SetJingle(resSound_.sound[jingle], 20);
		PlaySe(jingle);
	}
	
	/**
	 * 効果音への命令の統合と絞込み
	 */
	public void  PlaySeFinal()
	{
		// 統合と絞込み用配列の準備
		if (playSeFinal_table == null)
		{
			// Allocated once, on the first call, with the length of playSeTable_ at that time, and
			// reused afterwards to hold the surviving sound indices.
			playSeFinal_table = new int[playSeTable_.Length];
		}
		int[] table = playSeFinal_table;
		
		// 150msに1つに絞る
		int minInterval = 150;

		// 現在の時刻
		long time = JSystem.CurrentTimeMillis();
		
		// 絞込み処理
		int last = 0;
		// playSeTable_ is indexed by sound id; a non-zero entry is a request and its value is used
		// as the priority when sorting.
		for (int i = 0; i < playSeTable_.Length; i++)
		{
			if (playSeTable_[i] == 0)
			{
				continue;
			}
			// A sound played 150 ms or less ago has its request dropped; with time 1000 and a last
			// play at 900 the request is cleared, with a last play at 849 it is kept.
			if (time - playSeTime_[i] <= minInterval)
			{
				playSeTable_[i] = 0;
			}
			else
			{
				// table[0..last) collects the sound ids still requested, in ascending id order.
				table[last] = i;
				last++;
			}
		}
		if (last == 0)
		{
			return ;
		}
		SoundPlayer player = SoundPlayer.GetInstance();
		
		// 優先度順に並び変え
		for (int z = 0; z < last - 1; z++)
		{
			// Bubble sort moving smaller priority values toward the front, so after sorting the
			// highest priorities sit at the end of table[0..last).
			for (int c = last - 1; c > z; c--)
			{
				if (this.playSeTable_[table[c - 1]] > this.playSeTable_[table[c]])
				{
					ArrayChange(table, c - 1, c);
				}
			}
		}

		// 演奏数制限
		int maxSoundNum = 2;
		// Only the last two entries are played; with five survivors start is 3 and table[3] and
		// table[4] play, with one survivor start is 0.
		int start = ClampMin(last - maxSoundNum, 0);
		for (int i = start; i < last; i++)
		{
			// Only sounds actually played get their timestamp refreshed; dropped lower-priority
			// requests can play on the next call.
			this.playSeTime_[table[i]] = time;
			player.Play(resSound_.sound[table[i]]);
		}
		

	    // Every request, played or not, is discarded here, so requests never carry over to the
	    // next call.
	    this.playSeCount_ = 0;

		ArrayInit(this.playSeTable_, 0);
	}
	
	/**
	 * 通信エラーを取得する
	 * FormCommonのkombini_error表示を参考に作成
	 * 
	 * @return	エラー文字列
	 */
	public string  GetHttpErrorText()
	{
		// Falls back to the translated fixed message when Http reports no error text.
		string tmp = Language.TranslateText("通信を許可し電波状況\nを確認して下さい", true);
		if (Http.GetErrorText() != null)
		{
			tmp = Http.GetErrorText();
		}
		return tmp;
	}
	
	/**
	 * 変換先のX座標を取得
	 * 
	 * @param	isoX 変換する元のX座標
	 * @param	isoY 変換する元のY座標
	 * @return	変換先のX座標
	 */
	public int  TransormTopViewX(int isoX, int isoY)
	{
		// Top view x = isoX + 2*isoY; for iso (4,2) this gives 8.
		return isoX + isoY * 2;
	}
	
	/**
	 * 変換先のY座標を取得
	 * 
	 * @param	isoX 変換する元のX座標
	 * @param	isoY 変換する元のY座標
	 * @return	変換先のY座標
	 */
	public int  TransormTopViewY(int isoX, int isoY)
	{
		// isoX / 2 is integer division truncating toward zero; for iso (4,2) this gives 2 - 2 = 0.
		return isoY - isoX / 2;
	}
	
	/**
	 * アイソメトリック(斜め見下ろし)座標values(x, y)位置を
	 * 直上から見た(式見下ろし)座標に変換する
	 * 
	 * @param	isoX x 変換元のX座標
	 * @param	isoY y 変換元のY座標
	 * @return	変換後の座標
	 */
	public int[] TransormTopView(int isoX, int isoY)
	{
		// The result goes into the shared transormTopView_tmp array, so a second call overwrites
		// the values the first caller received.
		transormTopView_tmp[0] = TransormTopViewX(isoX, isoY);
		transormTopView_tmp[1] = TransormTopViewY(isoX, isoY);
		return transormTopView_tmp;
	}
	
	/**
	 * 変換先のX座標を取得
	 * 
	 * @param	topX 変換する元のX座標
	 * @param	topY 変換する元のY座標
	 * @return	変換先のX座標
	 */
	public int  TransormIsometricViewX(int topX, int topY)
	{
		// Inverse of TransormTopViewX: top (8,0) gives 8/2 - 0 = 4.
		return topX / 2 - topY;
	}
	
	/**
	 * 変換先のY座標を取得
	 * 
	 * @param	topX 変換する元のX座標
	 * @param	topY 変換する元のY座標
	 * @return	変換先のY座標
	 */
	public int  TransormIsometricViewY(int topX, int topY)
	{
		// Top (8,0) gives (0 + 4)/2 = 2, recovering iso (4,2); with odd inputs truncation loses
		// precision, e.g. iso (3,1) goes to top (5,0) and back to (2,1).
		return (topY + topX / 2) / 2;
	}
	
	/**
	 * 直上から見た(式見下ろし)座標values(x, y)位置を
	 * アイソメトリック(斜め見下ろし)座標に変換する
	 * 
	 * @param	topX x 変換元のX座標
	 * @param	topY y 変換元のY座標
	 * @return	変換後の座標
	 */
	public int[] TransormIsometricView(int topX, int topY)
	{
		// Shares the reuse rule of TransormTopView: the returned array is overwritten by the next
		// call.
		transormIsometricView_tmp[0] = TransormIsometricViewX(topX, topY);
		transormIsometricView_tmp[1] = TransormIsometricViewY(topX, topY);
		return transormIsometricView_tmp;
	}
	
	/**
	 * 整数２つを一つのlongにまとめる
	 * @param	hi 上位32ビットにバインドされる整数
	 * @param	lo 下位32ビットにバインドされる整数
	 * @return	一つのlongになった数
	 */
	public long IntsToLong(int hi, int lo)
	{
		// lo is masked to its 32 bits so a negative value does not sign-extend into the high half;
		// hi=1, lo=-1 gives 0x00000001FFFFFFFF.
		return ((long) hi) << 32 | (lo & 0xFFFFFFFFL);
	}
	
	/**
	 * ハイスコアを取得する
	 * @return	ハイスコア
	 */
	public long GetHighScore()
	{
		// sysSave_.lngs slots 0 to 3 hold the four score records read and written by these
		// accessors.
		return sysSave_.lngs[0];
	}
	
	/**
	 * ハイスコアを保存する
	 * @param	score ハイスコア
	 */
	public void  SetHighScore(long score)
	{
		sysSave_.lngs[0] = score;
	}
	
	/**
	 * ネットハイスコアを取得する
	 * @return	ネットハイスコア
	 */
	public long GetNetHighScore()
	{
		return sysSave_.lngs[1];
	}
	
	/**
	 * ネットハイスコアを保存する
	 * @param	score ネットハイスコア
	 */
	public void  SetNetHighScore(long score)
	{
		sysSave_.lngs[1] = score;
	}
	
	/**
	 * おかねてらハイスコアを取得する
	 * @return	おかねてらハイスコア
	 */
	public long GetMoneyHighScore()
	{
		return sysSave_.lngs[2];
	}
	
	/**
	 * おかねてらハイスコアを保存する
	 * @param	score おかねてらハイスコア
	 */
	public void  SetMoneyHighScore(long score)
	{
		sysSave_.lngs[2] = score;
	}
	
	/**
	 * おかねてら.Tネットハイスコアを取得する
	 * @return	おかねてらハイスコア
	 */
	public long GettMoneyNetHighScore()
	{
		return sysSave_.lngs[3];
	}
	
	/**
	 * おかねてら.Tネットハイスコアを保存する
	 * @param	score おかねてらハイスコア
	 */
	public void  SettMoneyNetHighScore(long score)
	{
		sysSave_.lngs[3] = score;
	}

	private void  Post(string url, string file, string index, string date, byte[] data)
	{
		// Parameters are appended starting with '&', so url must already contain a query part;
		// date is wrapped in parentheses.
		Http.Connect(url + "&" + "file=" + file + "&" + "index=" + index + "&" + "date=(" + date + ")", data, true);
	}
	
	public int[] GetCrossPoint(int x1, int y1, int x2, int y2, bool side)
	{
		// Both endpoints are taken into top view, where the corner of the rectangle they span is
		// found by swapping one coordinate.
		int x11 = TransormTopViewX(x1, y1);
		int y11 = TransormTopViewY(x1, y1);
		int x22 = TransormTopViewX(x2, y2);
		int y22 = TransormTopViewY(x2, y2);
		
		// This overload allocates a fresh array on each call, so its result stays valid after
		// later calls.
		crossPointTmp_ = new int[2];
		// side true picks the corner (x2, y1) in top view, false picks (x1, y2); the corner is
		// converted back to isometric.
		if (side)
		{
			crossPointTmp_[0] = TransormIsometricViewX(x22, y11);
			crossPointTmp_[1] = TransormIsometricViewY(x22, y11);
		}
		else
		{
			crossPointTmp_[0] = TransormIsometricViewX(x11, y22);
			crossPointTmp_[1] = TransormIsometricViewY(x11, y22);
		}
		return crossPointTmp_;
	}
	
	public int[][] GetCrossPoint(int x1, int y1, int x2, int y2)
	{
		int x11 = TransormTopViewX(x1, y1);
		int y11 = TransormTopViewY(x1, y1);
		int x22 = TransormTopViewX(x2, y2);
		int y22 = TransormTopViewY(x2, y2);
		
		// Row 0 holds the corner chosen when side is true in the other overload and row 1 the
		// corner for false; crossPoint2Tmp_ is reused, so the result is overwritten by the next
		// call.
		crossPoint2Tmp_[0][0] = TransormIsometricViewX(x22, y11);
		crossPoint2Tmp_[0][1] = TransormIsometricViewY(x22, y11);
		
		crossPoint2Tmp_[1][0] = TransormIsometricViewX(x11, y22);
		crossPoint2Tmp_[1][1] = TransormIsometricViewY(x11, y22);
		
		return crossPoint2Tmp_;
	}
	
	/**
	 * おかねてらを取得する
	 * @return おかねてら
	 */
	public int  GetMedal()
	{
		// The coin balance is read from MyCoin rather than from the local save arrays.
		MyCoin coin = MyCoin.GetInstance();
		return coin.GetCoin();
	}
	
	/**
	 * おかねてらを追加する
	 * 正常に追加したときは現在のおかねてらを返します
	 * myCoin失敗しているときは追加値を返します
	 * 
	 * @param	add 追加値
	 * @return	現在のおかねてら/追加値
	 */
	public int  AddMedal(int add, int logType = 0)
	{
		return AddMedal(add, null, logType);
	}
	
	public int  AddMedal(int add, BillingItem item)
	{
		// Purchases with an item are logged with logType 2, other additions with 0.
		int logType = item != null ? 2 : 0;
		return AddMedal(add, item, logType);
	}
    
    public int AddMedal(int add, BillingItem item, int logType = 0, params int[] logParams) {
        // Adding zero skips MyCoin and the redraw and just reports the balance.
        if (add == 0)
        {
            return GetMedal();
        }
        MyCoin coin = MyCoin.GetInstance();
        coin.AddCoin(add, item, logType, logParams);
        FormManager formManager = FormManager.GetInstance();
        // All forms are redrawn unless the game form is on top, so menus showing the balance
        // refresh immediately.
        if (formManager.GetTopForm() != this.frmGame_)
        {
            formManager.DrawAllForms();
        }
        return GetMedal();
    }
	/**
	 * おかねでらを使用する
	 * 
	 * @param	sub 使用値
	 * @return	使用値
	 */
	public int  SubMedal(int sub)
	{
		return SubMedal(sub, 0);
	}
	
	public int  SubMedal(int sub, int logType, params int[] logParams)
	{
		// Same shape as AddMedal: zero does nothing, otherwise MyCoin spends the amount, forms are
		// redrawn unless the game form is on top, and the new balance is returned.
		if (sub == 0)
		{
			return GetMedal();
		}
		
		int v = GetMedal();
		MyCoin coin = MyCoin.GetInstance();
        coin.UseCoin(sub, logType, logParams);
        FormManager formManager = FormManager.GetInstance();
        if (formManager.GetTopForm() != this.frmGame_)
        {
            formManager.DrawAllForms();
        }
        return GetMedal();
	}
	
	/**
	 * 記録されているおかねを取得する
	 * @return おかね
	 */
	public long GetMoney()
	{
		return (long)save_.lngs[0];
	}
	
	/**
	 * 記録されているおかねを増加させる
	 * @param	add 増加値
	 * @param   report  収入リポート位置
	 * @return	記録されているおかね
	 */
	public long AddMoney(long add, int report = 0)
	{
	    // report -1 suppresses the income report; any other value passes it to AddReport with
	    // category 0, and the report is written even when the cap below stops the money from
	    // growing.
	    if (report != -1)
	    {
	        AddReport(0, report, add);
	    }
	    
		// GetMoneyMax is long.MaxValue, so this early return and the clamp below cap the stored
		// amount at that value.
		if (GetMoney() >= GetMoneyMax())
		{
			return GetMoney();
		}
		// The sum is computed as a long, clamped, and stored back wrapped as SecureLong.
		save_.lngs[0] = (SecureLong)ClampMax((long)save_.lngs[0] + add, GetMoneyMax());
		return (long)save_.lngs[0];
	}
	
	/**
	 * 記録されているおかねを減らす
	 * @param	sub 減少値
	 * @param   report  支出リポート位置
	 * @return	記録されているおかね
	 */
	public long SubMoney(long sub, int report = 0)
	{
	    // Spending is reported with category 1 unless report is -1.
	    if (report != -1)
	    {
	        AddReport(1, report, sub);
	    }
	    
		// No lower bound is applied here, unlike SubResearchPoint and SubFriendPoint.
		this.save_.lngs[0] = new SecureLong((long)this.save_.lngs[0] - sub);
		return (long)save_.lngs[0];
	}
	
	/**
	 * 記録しているおかねの最大値を取得する
	 * @return	記録しているおかねの最大値
	 */
	public long GetMoneyMax()
	{
		return long.MaxValue;
	}
	
    public int GetResearchPointMax()
    {
        return int.MaxValue;
    }
    
    public void CommitResearchPoint()
    {
        // Nothing to apply when no temporary subtraction is pending.
        if (this._research_point_sub_temp == 0)
        {
            return;
        }
        // Applies the pending amount with the clamping path, then clears it so a second commit
        // does nothing.
        this.SubResearchPoint(this._research_point_sub_temp);
        this._research_point_sub_temp = 0;
    }
    
    public void RollbackResearchPoint()
    {
        // Drops the pending amount; the stored value in save_.ints[17] was never changed, so
        // nothing else needs undoing.
        this._research_point_sub_temp = 0;
    }
    
	/**
	 * 記録しているリサーチポイントを取得する
	 * @return	記録しているリサーチポイント
	 */
	public int GetResearchPoint()
	{
		// Returns the stored points minus the pending subtraction; stored 100 with pending 30
		// reports 70.
		return (int)this.save_.ints[17] - this._research_point_sub_temp;
	}
	
	/**
	 * 記録しているリサーチポイントを増やす
	 * @param	add	増加値
	 * @return	記録しているリサーチポイント
	 */
	public int AddResearchPoint(int add)
	{
		// Once the stored value reaches int.MaxValue further additions are ignored.
		if ((int)this.save_.ints[17] >= GetResearchPointMax())
		{
			return (int)this.save_.ints[17];
		}
		this.save_.ints[17] = (SecureInt)ClampMax((int)this.save_.ints[17] + add, GetResearchPointMax());
		return (int)this.save_.ints[17];
	}
	
    public int SubResearchPoint(int sub)
    {
        return SubResearchPoint(sub, false);
    }
    
	/**
	 * 記録しているリサーチポイントを減らす
	 * @param	sub	減少値
	 * @param	temp	結果を一時変数に収める
	 * @return	記録しているリサーチポイント
	 */
	public int SubResearchPoint(int sub, bool temp)
	{
		if (temp)
		{
            // Temporary subtractions accumulate without a floor; stored 100, temp subtractions of
            // 30 and 20 report 50, and CommitResearchPoint then stores 50.
            _research_point_sub_temp += sub;
            return GetResearchPoint();
		}
		else
		{
            // Permanent subtraction clamps at 0, so subtracting 150 from 100 stores 0.
            this.save_.ints[17] = (SecureInt)ClampMin((int)this.save_.ints[17] - sub, 0);
            return (int)this.save_.ints[17];
		}
	}

    public int GetFriendPointMax()
    {
        return int.MaxValue;
    }

    public int GetFriendPoint()
    {
        return (int)this.save_.ints[40];
    }

    public int AddFriendPoint(int add)
    {
        // Friend points live in save_.ints[40] and are kept between 0 and int.MaxValue by these
        // two methods.
        this.save_.ints[40] = (SecureInt)ClampMax((int)this.save_.ints[40] + add, GetFriendPointMax());
        return (int)this.save_.ints[40];
    }

    public int SubFriendPoint(int sub)
    {
        this.save_.ints[40] = (SecureInt)ClampMin((int)this.save_.ints[40] - sub, 0);
        return (int)this.save_.ints[40];
    }
	
	public void  UpdatePassiveScript()
	{
	}
	
	/**
	 * メニューフォームをすべて削除する
	 */
	public bool RemoveAllMenuForms()
	{
		// Walks from the top index down because Pop removes forms and would shift the indices
		// still to be visited in an upward loop.
		FormManager formManager = FormManager.GetInstance();
		int num = formManager.GetFormsNum();
		for (int i = num - 1; i >= 0; i--)
		{
            FormBase formm = formManager.GetForm(i);
            // Only forms with id 4 are cast to SubForm; any other form is skipped before the cast.
            if (formm.GetId() != 4)
            {
                continue;
            }
            SubForm subform = (SubForm) formm;
			// Among sub forms, only those reporting IsMenu are removed.
			if (subform.IsMenu())
			{
				formManager.Pop(subform);
			}
		}
		return true;
	}
	
	/**
	 * サブフォームをすべて削除する
	 * ただし、LOGIN_LOBBYだけは削除しない
	 */
	public bool RemoveAllSubForms()
	{
		// Same backward walk as RemoveAllMenuForms, but every sub form is popped except the one
		// whose type is LOGIN_LOBBY.
		FormManager formManager = FormManager.GetInstance();
		int num = formManager.GetFormsNum();
		for (int i = num - 1; i >= 0; i--)
		{
            FormBase formm = formManager.GetForm(i);
            if (formm.GetId() != 4)
            {
                continue;
            }
            SubForm subform = (SubForm) formm;
		    if (SubForm.TYPE.LOGIN_LOBBY == subform.type_)
		    {
		        continue;
		    }
		    formManager.Pop(subform);
		}
		return true;
	}
	
	public int[] GetNearNeighborNode(int[][][] nodeMap, int x, int y)
	{
	    return GetNearNeighborNode(nodeMap, x, y, null);
	}
	public int[] GetNearNeighborNode(int[][][] nodeMap, int x, int y, int[] priority)
	{
	    // A node's element 5 and 4 are used as the row and column of a stored next node; when that
	    // link exists and no priority node is given, it is returned without scanning.
	    if (nodeMap[y][x][5] != -1 && priority == null)
	    {
	        return nodeMap[nodeMap[y][x][5]][nodeMap[y][x][4]];
	    }
	    int min = int.MaxValue;
	    int[] node = null;
	    
	    // Each DIRECT3 offset is tried; the row length of row 0 is taken as the width for every
	    // row.
	    for (int i = 0; i < DIRECT3.Length; i++)
	    {
	        int xx = x + DIRECT3[i][0];
	        int yy = y + DIRECT3[i][1];
	        
	        if (yy < 0 || nodeMap.Length <= yy)
	        {
	            continue;
	        }
	        if (xx < 0 || nodeMap[0].Length <= xx)
	        {
	            continue;
	        }
	        int[] tmpNode = nodeMap[yy][xx];
	        
	        // priority is compared by reference: if it is one of the neighbours it wins regardless
	        // of cost.
	        if (priority != null && tmpNode == priority)
	        {
	            return priority;
	        }
	        
	        // Element 0 is the node's cost; the strict comparison keeps the earliest neighbour on
	        // ties, and a neighbour costing int.MaxValue is never chosen, so null is returned when
	        // no neighbour qualifies.
	        int tmp = tmpNode[0];
	        if (tmp < min)
	        {
	            min = tmp;
	            node = tmpNode;
	        }
	    }
	    return node;
	}
    public int[] GetNearNeighborNode(int sx, int sy, int x, int y)
    {
        //go from the smallest
        int min = int.MaxValue;
        // A new array is returned on each call; candidates are not bounds-checked against any map.
        int[] node = new int[2];
        bool is1 = false;
        for (int i = 0; i < DIRECT3.Length; i++)
        {
            int xx = x + DIRECT3[i][0];
            int yy = y + DIRECT3[i][1];

            int xx2 = xx - sx;
            int yy2 = yy - sy;

            // Squared Euclidean distance to (sx, sy); for a start 3 cells right and 4 down the
            // distance is 25.
            int tmp = xx2 * xx2 + yy2 * yy2;
            if (tmp < min)
            {
                min = tmp;
                node[0] = xx;
                node[1] = yy;
                is1 = true;
            }
        }
        if (is1 == false)
        {
            return null;
        }
        return node;
    }
	
	public int[][] GetNeighborNodeList(int[][][] nodeMap, int x, int y)
	{
		// Collects the in-bounds DIRECT1 neighbours whose cost is below int.MaxValue.
		Vector que = new Vector();
		for (int i = 0; i < DIRECT1.Length; i++) {
			int xx = x+DIRECT1[i][0];
			int yy = y+DIRECT1[i][1];
			
			if(yy<0 || nodeMap.Length <= yy){
				continue;
			}
			if(xx<0 || nodeMap[0].Length <= xx){
				continue;
			}
			int[] tmpNode = nodeMap[yy][xx];
			if(tmpNode[0]<int.MaxValue){
				que.AddElement(tmpNode);
			}
		}
		
		int[][] queueNode = new int[que.Size()][];
		for (int i = 0; i < que.Size(); i++) {
			queueNode[i] = (int[])que.ElementAt(i);
		}
		
		for (int i = 0; i < queueNode.Length-1; i++) {
			for (int j = queueNode.Length-1; j >i; j--) {
				// Bubble sort by element 0 with a strict comparison, giving ascending cost with
				// equal costs left in DIRECT1 order.
				if(queueNode[j][0] < queueNode[j-1][0]){
					int[] b = queueNode[j];
					queueNode[j] = queueNode[j-1];
					queueNode[j-1] = b;
				}
			}
		}
		return queueNode;
	}
	public static int[] GetIntArray(string src)
	{
		// Splits on commas; "1,2,3" gives {1, 2, 3}.
		string[] datas = StringUtil.Split(src, ",");
		int[] dest = new int[datas.Length];
		for (int i = 0; i < dest.Length; i++)
		{
			dest[i] = JInteger.ParseInt(datas[i]);
		}
		return dest;
	}
	
	public static int[][] GetInt2Array(string src)
	{
		// Rows are separated by '&', so "1,2&3" gives {{1,2},{3}}.
		string[] datas = StringUtil.Split(src, "&");
		int[][] dest = new int[datas.Length][];
		for (int i = 0; i < dest.Length; i++)
		{
			dest[i] = GetIntArray(datas[i]);
		}
		return dest;
	}
	
	public static int[][][] GetInt3Array(string src)
	{
		// Planes are separated by '|', so "1,2&3|4" gives {{{1,2},{3}},{{4}}}.
		string[] datas = StringUtil.Split(src, "|");
		int[][][] dest = new int[datas.Length][][];
		for (int i = 0; i < dest.Length; i++)
		{
			dest[i] = GetInt2Array(datas[i]);
		}
		return dest;
	}
	public int GetQueueNum(Map map, int xi, int yi, int type, int visitPos)
	{
		return GetQueueNum(map, xi, yi, type, null, visitPos);
	}
	
	/**
	 * 指定した位置に、指定したタイプの人がいくら並んでいるかを取得
	 */
	public int GetQueueNum(Map map, int xi, int yi, int type, Human exclude, int visitPos)
	{
		Building bld = null;
		// The building on the target cell; when there is none the count stays 0, because the match
		// below needs a non-null building.
		bld = map.mapchips_[yi][xi].GetBuilding();
		
		int num = 0;
		for (int i = 0; i < humans_.Size(); i++)
		{
			Human h = (Human) humans_.ElementAt(i);
			// queueXi_ of -1 marks a human that is not queuing.
			if(h.queueXi_ == -1)
			{
				continue;
			}
			// type -1 counts every human type.
			if(-1 != type)
			{
				if( type != h.type_)
				{
					continue;
				}
			}
			if(h == exclude)
			{
				continue;
			}
			// A human counts only when queued at exactly this cell and visit position on the same
			// map.
			if(h.map_ == map && h.queueXi_==xi && h.queueYi_==yi && h.queueVisitPos_==visitPos)
			{
				Building bld2 = map.mapchips_[h.queueYi_][h.queueXi_].GetBuilding();
				if(bld != null && bld == bld2)
				{
					num++;
				}
			}
		}
		return num;
	}
	
    public int GetLastQueueIndex(Map map, int xi, int yi, int type, int visitPos)
    {
        return GetLastQueueIndex(map, xi, yi, type, null, visitPos);
    }
    
	/**
	 * 指定した位置に、指定したタイプの人の末尾のインデックスを取得
	 */
	public int GetLastQueueIndex(Map map, int xi, int yi, int type, Human exclude, int visitPos)
	{
	    // An invalid lot returns 0, while a valid lot with nobody queued returns -1.
	    if (!map.CheckLot(xi, yi))
	    {
	        return 0;
	    }
	    
		Building bld = null;
		bld = map.mapchips_[yi][xi].GetBuilding();
		
		int index = -1;
		
		for (int i = 0; i < humans_.Size(); i++)
		{
			Human h = (Human) humans_.ElementAt(i);
			
			if(h.map_!= map){
				continue;
			}
			if(h.queueXi_ == -1)
			{
				continue;
			}
			if(h == exclude)
			{
				continue;
			}
			if(h.queueXi_==xi && h.queueYi_==yi && h.queueVisitPos_==visitPos)
			{
                // type 3 skips the building check and just takes the highest queue index at the
                // cell; type is not compared with the humans' own types here.
                if (type == 3)
                {
                    if (index < h.queueIndex_)
                    {
                        index = h.queueIndex_;
                    }
                    continue;
                }
                Building bld2 = map.mapchips_[h.queueYi_][h.queueXi_].GetBuilding();
                // For other types, a human counts only when the cell holds a building.
                if(bld != null && bld == bld2)
                {
					if(index < h.queueIndex_)
					{
						index = h.queueIndex_;
					}
				}
			}
		}
		// The highest queueIndex_ found, or -1; the next arrival would take index + 1.
		return index;
	}
	
	/**
	 * 指定した位置に、指定したタイプの人を取得
	 */
	public Human GetQueueHuman(Map map, int xi, int yi, int type, int index, int visitPos)
	{
		Building bld = map.mapchips_[yi][xi].GetBuilding();
		
		for (int i = 0; i < humans_.Size(); i++)
		{
			Human h = (Human) humans_.ElementAt(i);
			if(h.queueXi_ == -1)
			{
				continue;
			}
			
			if(-1 != type)
			{
				if(type != h.type_)
				{
					continue;
				}
			}
			
			if(h.map_ != map){
				continue;
			}
			Building bld2 = map.mapchips_[h.queueYi_][h.queueXi_].GetBuilding();
			// Matches a human queued on any chip of the same building, or at the exact cell and
			// visit position, and then requires the exact queue index.
			if((bld != null && bld == bld2) || (xi==h.queueXi_ && yi==h.queueYi_ && visitPos==h.queueVisitPos_))
			{
				if(h.queueIndex_==index)
				{
					return h;
				}
			}
		}
		return null;
	}
	
	public int[] GetOrderPosition(Map map, int xi, int yi, int dir, int index, Human human, int modelId, int visitPos, int queue_type)
	{
		MapChip mapchip = map.mapchips_[yi][xi];
		// For index above 0 the requested slot is recomputed from the humans already queued at
		// this cell and visit position, ignoring the caller.
		if(index>0)
		{
			int edgeIndex = System.Int32.MaxValue;
			int edgeDir = 0;
			int cnt =0;
			//最終列に自分以外の人が一人もいない場合 + dir != edgeDirの場合
			for (int i = 0; i < humans_.Size(); i++){
				Human h = (Human) humans_.ElementAt(i);
				if(h.map_ != map){
					continue;
				}
				if(h == human){
					continue;
				}
				if(h.queueXi_ == -1 || h.queueXi_!=xi || h.queueYi_!=yi || h.queueIndex_==-1){
					continue;
				}
				if(h.queueVisitPos_ != visitPos){
					continue;
				}
				// Tracks the direction of the human at the front of the line (smallest queue
				// index).
				if(h.queueIndex_ < edgeIndex){
					edgeIndex = h.queueIndex_;
					edgeDir = h.queueDirection_;
				}
				// Counts others in the same direction ahead of the requested slot, plus whoever
				// holds index 0.
				if((h.queueDirection_==dir && h.queueIndex_<index) || h.queueIndex_==0){
					cnt++;
				}
			}
			// A positive requested index always ends with a slot of at least 1, so the new human
			// never takes the front position.
			if(cnt==0 && edgeIndex<=1 && edgeDir!=dir){
				cnt = 1;
			}
			if(cnt==0 && 0!=index){
				cnt = 1;
			}
			index = cnt;
		}
		
		ChipModel chipModel = null;
		if(0<=modelId){
			chipModel = chipModels_[modelId];
		}
		int type = 0;
		if(chipModel!=null){
			// A model with several placements starts the visible line later; with 3 placements the
			// index drops by 2, clamped at 0.
			index-=(chipModel.placements_.Length-1);
			index = ClampMin(index, 0);
			type = chipModel.queueType_;
		}
		
		//キャラが並ぶ位置
		int[][] QUEUE_OFFSET = AppData.QUEUE_OFFSET[type];
		int[] nextMapChip = null;
		
		// By default the line is anchored on the centre of the neighbouring chip in direction dir,
		// clamped into the map.
		int ny = Clamp(yi+DIRECT1[dir][1],0,map.GetHeightNum()-1);
		int nx = Clamp(xi+DIRECT1[dir][0], 0,map.GetWidthNum()-1);
		// queue_type 3 anchors on the cell's own centre; the offset table was already chosen above
		// from the model's queue type.
		if(queue_type==3){
			type = -1;
			chipModel = null;
			nx = xi;
			ny = yi;
		}
		nextMapChip = map.mapchips_[ny][nx].GetCenter();
		// Queue type 0 anchors on the chip's visit position for visitPos instead of a centre.
		if(type==0){//queueType_が0ならば、visitPos_の場所に移動する
			ny = Clamp(yi,0,map.GetHeightNum()-1);
			nx = Clamp(xi, 0,map.GetWidthNum()-1);
			nextMapChip = map.mapchips_[ny][nx].GetVisitPos(visitPos);
		}
		
		// Slots past the end of the table reuse its last offset.
		int[] offset = QUEUE_OFFSET[ClampMax(index,QUEUE_OFFSET.Length-1)];
		int xx, yy;
		// Rotates the offset by 90 degree steps for dir 0 to 3; offset (1,0) becomes (0,1) for dir
		// 1, (-1,0) for dir 2 and (0,-1) for dir 3.
		if(dir==0){
			xx = offset[0];
			yy = offset[1];
		}else if(dir==1){
			xx = -offset[1];
			yy = offset[0];
		}else if(dir==2){
			xx = -offset[0];
			yy = -offset[1];
		}else{
			xx = offset[1];
			yy = -offset[0];
		}
		
		// The rotated offset is doubled before being added to the anchor; anchor (10,20) with
		// (0,1) gives (10,22).
		int x = nextMapChip[0] + xx *2;
		int y = nextMapChip[1] + yy*2;
		// The result lives in the reused getOrderPosition_tmp array, with element 2 always 0.
		this.getOrderPosition_tmp[0] = x;
		this.getOrderPosition_tmp[1] = y;
		this.getOrderPosition_tmp[2] = 0;
		return this.getOrderPosition_tmp;
	}
	
	/**
	 * boolean -> byte[]
	 * @param	boolean 配列
	 * @return	byte[]配列
	 */
	public byte[] BooleanToByteArray(bool[] bools)
	{
		ByteArrayOutputStream stream = new ByteArrayOutputStream();
		// Layout: an int count followed by one byte per value, 1 for true and 0 for false.
		StreamUtil.WriteInt(stream, bools.Length);
		for (int i = 0; i < bools.Length; i++)
		{
			StreamUtil.WriteByte(stream, (sbyte) (bools[i]?1:0));
		}
		byte[] bs = stream.ToByteArray();
		stream.Close();
		return bs;
	}
	
	/**
	 * byte[] -> boolean
	 */
	public bool[] SbyteArrayToBoolean(byte[] src)
	{
		return SbyteArrayToBoolean(src, - 1);
	}
	
	/**
	 * byte[] -> boolean
	 */
	public bool[] SbyteArrayToBoolean(byte[] src, int size)
	{
		ByteArrayInputStream stream = new ByteArrayInputStream(src);
		int srcSize = StreamUtil.ReadInt(stream);
		// size -1 takes the length from the header; otherwise the array has the given size,
		// reading stops at the shorter of the two, and extra slots stay false.
		if (size == - 1)
		{
			size = srcSize;
		}
		bool[] bools = new bool[size];
		for (int i = 0; i < srcSize && i < bools.Length; i++)
		{
			// Only a byte equal to 1 reads as true.
			bools[i] = StreamUtil.ReadByte(stream) == 1;
		}
		stream.Close();
		return bools;
	}
	
	/**
	 * int(配列) -> byte(配列)
	 */
	public byte[] IntToByteArray(int[] ints)
	{
		ByteArrayOutputStream stream = new ByteArrayOutputStream();
		// Layout: an int count followed by one int per value, written with StreamUtil.
		StreamUtil.WriteInt(stream, ints.Length);
		for (int i = 0; i < ints.Length; i++)
		{
			StreamUtil.WriteInt(stream, ints[i]);
		}
		byte[] bs = stream.ToByteArray();
		stream.Close();
		return bs;
	}
	
	/**
	 * byte(配列) -> int(配列)
	 */
	public int[] SbyteArrayToInt(byte[] src)
	{
		return SbyteArrayToInt(src, - 1);
	}
	
	/**
	 * byte(配列) -> int(配列)
	 */
	public int[] SbyteArrayToInt(byte[] src, int size)
	{
		ByteArrayInputStream stream = new ByteArrayInputStream(src);
		int srcSize = StreamUtil.ReadInt(stream);
		if (size == - 1)
		{
			size = srcSize;
		}
		// As with the boolean reader, a header of 5 with size 3 reads three values, and size 7
		// leaves the last two as 0.
		int[] ints = new int[size];
		for (int i = 0; i < srcSize && i < ints.Length; i++)
		{
			ints[i] = StreamUtil.ReadInt(stream);
		}
		stream.Close();
		return ints;
	}
	
	/**
	 * 発見アイテムを更新する
	 * @param	timing タイミング
	 * @return	true:ポップアップ情報あり、false:ポップアップ情報なし
	 */
	public bool UpdateFindItems(int timing)
	{
		return UpdateFindItems(timing, true, false);
	}
	
	/**
	 * 発見アイテムを更新する
	 * @param	timing タイミング
	 * @param	popup ポップアップさせるかどうか
	 * @return	true:ポップアップ情報あり、false:ポップアップ情報なし
	 */
	public bool UpdateFindItems(int timing, bool popup)
	{
		return UpdateFindItems(timing, popup, false);
	}
	
	/**
	 * 発見アイテムを更新する
	 * @param	timing タイミング
	 * @param	popup ポップアップさせるかどうか
	 * @param	onece 比較条件が等しいとき、再度調べない
	 * @return	true:ポップアップ情報あり、false:ポップアップ情報なし
	 */
	public bool UpdateFindItems(int timing, bool popup, bool onece)
	{
	    bool popUpInfo = false;
		return popUpInfo;
	}
	
	/**
	 * アイテムを見つける
	 * @param	item アイテムID
	 * @param	popup ポップアップするかどうか
	 */
	public void  SetFindItem(int item, bool popup)
	{
	    ItemData itemData = this.itemData_[item];
        // An item already in state 1 is left unchanged, so repeated finds do not call ChangeState
        // again.
        if(itemData.state_ == 1)
	    {
	        return;
	    }
        itemData.ChangeState(1);
	}
	
	/**
	 * Vectorの中身をMapChip配列に矯正する
	 * @param	vector 矯正するVector
	 * @return	矯正後のMapChip
	 */
	public MapChip[] MapChipVectorToArray(Vector vector)
	{
		MapChip[] mapChips = new MapChip[vector.Size()];
		for (int i = 0; i < mapChips.Length; i++)
		{
			// Every element must be a MapChip, otherwise the cast throws InvalidCastException.
			mapChips[i] = (MapChip) vector.ElementAt(i);
		}
		return mapChips;
	}
	
	/**
	 * Vectorの中身をBuilding配列に矯正する
	 * @param	vector 矯正するVector
	 * @return	矯正後のBuilding
	 */
	public Building[] BuildingVectorToArray(Vector vector)
	{
		Building[] buildings = new Building[vector.Size()];
		for (int i = 0; i < buildings.Length; i++)
		{
			// Every element must be a Building, otherwise the cast throws InvalidCastException.
			buildings[i] = (Building) vector.ElementAt(i);
		}
		return buildings;
	}
	
	/**
	 * マップチップたちを歩行時間で昇順の並びに変換する
	 * @param	mapchips 変換するマップチップ配列
	 * @param	costs マップチップに対する歩行時間
	 * @return	変換されたマップチップ
	 */
	public MapChip[] AdjustMapChip(MapChip[] mapchips, int[] costs)
	{
		int length = 0;
		// costs must run parallel to mapchips; an entry of int.MaxValue marks a chip to drop.
		for (int i = 0; i < costs.Length; i++)
		{
			if (costs[i] < int.MaxValue)
			{
				length++;
			}
		}
		
		MapChip[] tmpMapChip = new MapChip[length];
		int[] tmpCost = new int[length];
		int last = 0;
		for (int i = 0; i < mapchips.Length; i++)
		{
			if (costs[i] == int.MaxValue)
			{
				continue;
			}
			tmpMapChip[last] = mapchips[i];
			tmpCost[last] = costs[i];
			last++;
		}
		// Bubble sort that swaps chips and costs together, giving ascending cost with equal costs
		// kept in input order; costs {5, MaxValue, 2} give {chip2, chip0}.
		for (int i = 0; i<tmpMapChip.Length-1; i++)
		{
			for (int j = tmpMapChip.Length-1; j> i; j--)
			{
				if (tmpCost[j] < tmpCost[j-1])
				{
					MapChip tmpMapChipTmp = tmpMapChip[j];
					tmpMapChip[j] = tmpMapChip[j-1];
					tmpMapChip[j-1] = tmpMapChipTmp;
					
					int tmpCostTmp = tmpCost[j];
					tmpCost[j] = tmpCost[j-1];
					tmpCost[j-1] = tmpCostTmp;
				}
			}
		}
		return tmpMapChip;
	}
	
	/**
	 * マップチップたちを歩行時間で昇順の並びに変換する
	 * @param	mapchips 変換するマップチップ配列
	 * @param	nodeMap 変換するマップチップ配列
	 * @param   includeConstruction    建設中のものも含めるか
	 * @return	変換されたマップチップ
	 */
	public MapChip[] AdjustLinkedMapChip(MapChip[] mapchips, int[][][] nodeMap, bool includeConstruction)
	{
	    // null or empty input is returned as it is, not as a new array.
	    if (mapchips == null || mapchips.Length == 0)
	    {
	        return mapchips;
	    }
	    int[] costs = new int[mapchips.Length];
	    for (int index = 0; index < mapchips.Length; index++)	
	    {
	    	costs[index] = System.Int32.MaxValue;
	    	// null chips, and chips under construction unless includeConstruction is set, keep
	    	// cost int.MaxValue and are dropped by AdjustMapChip.
	    	if (mapchips[index] == null || (mapchips[index].IsConstructing() && !includeConstruction))
	    	{
	    		continue;
	    	}
			MapChip mapchip = mapchips[index];
			// The chip's cost is the cost of its cheapest neighbouring node, or of its stored next
			// node when one is linked.
			int[] node = this.GetNearNeighborNode(nodeMap, mapchip.xi_, mapchip.yi_);
			if (node != null)
			{
				costs[index] = node[0];
			}
	    }
	    return this.AdjustMapChip(mapchips, costs);
	}
	
	/**
	 * 建物たちのマップチップたちをつながる歩道から歩行時間で昇順の並びに変換する
	 * @param	buildings 変換する建物配列
	 * @param	nodeMap 変換するマップチップ配列
	 * @param   includeConstruction    建設中のものも含めるか
	 * @return	変換されたマップチップ
	 */
	public MapChip[] AdjustLinkedBuildings(Map map, Building[] buildings, int[][][] nodeMap, bool includeConstruction)
	{
        if (buildings == null || buildings.Length == 0)
        {
            return new MapChip[0];
        }
        int length = 0;
        for (int index = 0; index < buildings.Length; index++)
        {
            if (buildings [index] == null)
            {
                continue;
            }
            ChipModel model = buildings [index].GetModel();
            // Counts one slot per footprint chip so that every building's whole footprint fits.
            length += model.sizeWidth_ * model.sizeHeight_;
        }
        int[] costs = new int[length];
        MapChip[] mapchips = new MapChip[length];
        int last = 0;
        for (int index = 0; index < buildings.Length; index++)
        {
            if (buildings [index] == null)
            {
                continue;
            }
            Building building = buildings [index];
            ChipModel model = building.GetModel();
            // true means the building is excluded; its slots stay null with cost int.MaxValue and
            // are dropped later.
            bool effective = building.IsConstructing() && !includeConstruction;
            for (int y = 0; y < model.sizeHeight_; ++y)
            {
                for (int x = 0; x < model.sizeWidth_; ++x)
                {
                    // The footprint is read toward lower indices, so the building's xi_ and yi_
                    // are its corner with the largest coordinates.
                    MapChip tmpChip = map.mapchips_ [building.yi_ - y] [building.xi_ - x];
                    costs [last] = System.Int32.MaxValue;
                    if (!effective)
                    {
                        mapchips [last] = tmpChip;
                        int[] node = this.GetNearNeighborNode(nodeMap, tmpChip.xi_, tmpChip.yi_);
                        if (node != null)
                        {
                            costs [last] = node [0];
                        }
                    }
                    last++;
                }
            }
        }
        // A chip listed more than once, as when the same building appears twice, keeps only its
        // first cost, so it appears once in the result.
        for (int i = 0; i < mapchips.Length; ++i)
        {
            if (costs [i] == System.Int32.MaxValue)
            {
                continue;
            }
            for (int j = i + 1; j < mapchips.Length; ++j)
            {
                if (mapchips [i] == mapchips [j])
                {
                    costs [j] = System.Int32.MaxValue;
                }
            }
        }
		return this.AdjustMapChip(mapchips, costs);
	}
	
	public MapChip[] AdjustLinkedBuildings(Map map, Building[] buildings, int x, int y, bool includeConstruction)
	{
        if (buildings == null || buildings.Length == 0)
        {
            return new MapChip[0];
        }
        int length = 0;
        for (int index = 0; index < buildings.Length; index++)
        {
            if (buildings [index] == null)
            {
                continue;
            }
            ChipModel model = buildings [index].GetModel();
            length += model.sizeWidth_ * model.sizeHeight_;
        }
        int[] costs = new int[length];
        MapChip[] mapchips = new MapChip[length];
        int last = 0;
        for (int index = 0; index < buildings.Length; index++)
        {
            if (buildings [index] == null)
            {
                continue;
            }
            Building building = buildings [index];
            ChipModel model = building.GetModel();
            bool effective = building.IsConstructing() && !includeConstruction;
            for (int yy = 0; yy < model.sizeHeight_; ++yy)
            {
                for (int xx = 0; xx < model.sizeWidth_; ++xx)
                {
                    MapChip tmpChip = map.mapchips_ [building.yi_ - yy] [building.xi_ - xx];
                    costs [last] = System.Int32.MaxValue;
                    if (!effective)
                    {
                        mapchips [last] = tmpChip;
                        // Here the cost is the squared grid distance from the chip at (x, y), not
                        // a path cost; a chip 2 columns and 1 row away costs 5.
                        int sx = map.mapchips_[y][x].xi_ - tmpChip.xi_;
                        int sy = map.mapchips_[y][x].yi_ - tmpChip.yi_;
                        costs[last] = sx * sx + sy * sy;
                    }
                    last++;
                }
            }
        }
        // Same duplicate removal as the node-map overload.
        for (int i = 0; i < mapchips.Length; ++i)
        {
            if (costs[i] == System.Int32.MaxValue)
            {
                continue;
            }
            for (int j = i + 1; j < mapchips.Length; ++j)
            {
                if (mapchips[i] == mapchips[j])
                {
                    costs[j] = System.Int32.MaxValue;
                }
            }
        }
		return this.AdjustMapChip(mapchips, costs);
	}

    public BaseData[] AdjustDataList(BaseData[] list, int id)
    {
        int num = 0;
        // The result is sized max id_ + 1; ids {2, 5} give length 6 with slots 0, 1, 3 and 4 left
        // null.
        for (int i = 0; i < list.Length; i++)
        {
            if (num < list[i].id_)
                num = list[i].id_;
        }
        num++;
        BaseData[] array = null;
        // id selects the concrete element type; each element of list must be of that type, or
        // storing it throws ArrayTypeMismatchException.
        if (id == 1)
            array = new Character[num];
        if (id == 2)
            array = new ChipModel[num];
        if (id == 3)
            array = new EventData[num];
        if (id == 4)
            array = new ItemData[num];
        if (id == 5)
            array = new KoMapData[num];
        if (id == 6)
            array = new MapData[num];
        if (id == 8)
            array = new VisitAnimeData[num];
        if (id == 9)
            array = new ActionData[num];
        if (id == 7)
            array = new JobData[num];
        if (id == 10)
            array = new SkillData[num];
        if (id == 11)
            array = new ChipConvData[num];
        if (id == 20)
            array = new EquipData[num];
        if (id == 21)
            array = new HairData[num];
        if (id == 22)
            array = new BodyData[num];
        if (id == 23)
            array = new BoushiData[num];
        if (id == 24)
            array = new ShippoData[num];
        if (id == 25)
            array = new HeadData[num];
        if (id == 12)
            array = new QuestGroupData[num];
        if (id == 13)
            array = new QuestData[num];
        if (id == 14)
            array = new TokutyouData[num];
        if (id == 15)
            array = new MachiTokutyouData[num];
        if (id == 18)
            array = new MachiOkoshiData[num];
        if (id == 16)
            array = new UranaiData[num];
        if (id == 17)
            array = new LevelUpTableData[num];
        if (id == 26)
            array = new YuudouTextData[num];
        if (id == 27)
            array = new GatyaData[num];
        if (id == 28)
            array = new GouseiCharacterData[num];
        if (id == 30)// ZISSEKI
            array = new ZissekiData[num];
        if (id == 31)
            array = new ZissekiRankData[num];
        if (id == 32)
            array = new TakarabakoEquipData[num];
        if (id == 33)
            array = new SkillKaizouData[num];
        if (id == 34)
            array = new IraiData[num];
        if (id == 35)
            array = new HintData[num];
        for (int i = 0; i < list.Length; i++)
        {
            array[list[i].id_] = list[i];
        }
        return array;
    }
	
	/**
	 * 現在時刻を取得し、時間帯判定をする
	 * 開始と終了をまたいでいるかどうかまで判定可能
	 * 例えば、開始 21:00 、終了 04:00 でも判定できる
	 * 
	 * @param	time 判定する時間
	 * @param	start 時間帯の開始 
	 * @param	end 時間帯の終了
	 * @return	合格ならtrue、不合格ならfalse
	 */
	public static bool CheckTimeZone(int time, int start, int end)
	{
		// A range with start above end wraps past the end of the day: start 21, end 4 accepts 23
		// and 2 but not 10.
		if (start > end)
		{
			return start <= time || time < end;
		}
		// start is inclusive and end exclusive, so start equal to end accepts no time.
		return start <= time && time < end;
	}
    
    public void DrawMeter(Graphics g, int x, int y, int value, int max, int scaleNum, bool reverse, int anchor)
    {
        // Forwards to the full DrawMeter overload with 12 as the final argument.
        this.DrawMeter(g, x, y, value, max, scaleNum, reverse, anchor, 12);
    }
}
}

/*
 * Boot and loading screen that prepares save storage and shared game data before the title screen
 * appears. Init repairs or creates the system save, moves older save values into it, sets up the
 * network service and the loading-screen sprites, then starts a worker thread that runs Run. Run
 * loads every resource bank and data table into apdat_ through Load, starts the service, decides
 * whether to show an interstitial ad, waits out a short skippable delay and ends in STATE_FINISH
 * or STATE_ERROR. Update on the frame loop reacts to state_: it shows the error dialog, moves
 * FINISH to CM, and switches to the title form once gotoTitle_ is set. Draw animates the
 * background and draws a gauge from loadCnt_ and loadMax_, which the worker raises as it loads.
 */
using System;

namespace form{
    using data;
    using bririlin.unity.ad;
    using bririlin.unity.form;
    using bririlin.unity.io;
    using bririlin.unity.native;
    using bririlin.unity.ui;
    using bririlin.unity.util;
    using main;
    using system;
    using java.io;
    using java.lang;
	using bririlin.common.cfg;
	using Byte = System.Byte;
	using Exception = System.Exception;

    /// <summary>
    /// The form callbacks run on the frame loop, while Run runs on th_. The two sides share state
    /// through fields such as state_, loadCnt_, loadMax_, bowWait_, gotoTitle_, error_ and e_.
    /// </summary>
    public class BootForm : MyFormBase, JRunnable{
	    private const int WAIT 	= 4;
	    /// <summary>
	    /// Wraps through 0..15 in Update and is reset to 0 by every ChangeState.
	    /// </summary>
	    private int frame_;
	    /// <summary>
	    /// Raised once per LoadBox call and kept below int.MaxValue by the modulo.
	    /// </summary>
	    private int loop_;
	    /// <summary>
	    /// Number of 50 ms ticks Run waits before finishing, so 10 is about half a second; pressing
	    /// KEY_0 clears it to end the wait early.
	    /// </summary>
	    private int bowWait_;
	    /// <summary>
	    /// The gauge denominator; loadCnt_ is the numerator. Both are written by the worker thread
	    /// and read by Draw.
	    /// </summary>
	    private int loadMax_;
	    private int loadCnt_;
	    /// <summary>
	    /// Picked in Init; Run lengthens the final wait when this is 0.
	    /// </summary>
	    private int flowerType_;
	    private int flowerFrame_;
	    /// <summary>
	    /// Raw reply bytes; Run splits them on newlines and reads a number from the second line.
	    /// </summary>
	    private byte[] regist_;
	    /// <summary>
	    /// In the error state, a non-null value means the error dialog form has already been
	    /// pushed, so later frames only handle keys.
	    /// </summary>
	    private SubForm dialog_;
	    private String error_;
	    private JThread th_;
	    /// <summary>
	    /// Kept so the YES key in the error state can pass it to SpForm.
	    /// </summary>
	    private Exception e_;
	    /// <summary>
	    /// Indices into resLoad_.seb, the sprite banks for this screen. Some of these constants are
	    /// also used below as plain numbers.
	    /// </summary>
	    private const int RESLOAD_SEB_LOAD_BG 		= 30;
	    private const int RESLOAD_SEB_LOAD_CHARA_A 	= 31;
	    private const int RESLOAD_SEB_LOAD_CHARA_B 	= 32;
	    private const int RESLOAD_SEB_LOAD_CHARA_C 	= 33;
	    private const int RESLOAD_SEB_LOAD_GAUGE 	= 34;
	    private const int RESLOAD_SEB_LOAD_MOZI 	= 38;
	    private const int RESLOAD_SEB_LOAD_TEMAE 	= 39;
	    /// <summary>
	    /// Built in Init from load.dat and released in Finish; Draw and LoadBox read sprites and
	    /// images from it.
	    /// </summary>
	    private ResourceManager resLoad_;
	    /// <summary>
	    /// Each state value is also a row index into softLabels_, which has eight rows, so values
	    /// 0..6 are in range.
	    /// </summary>
	    private const int STATE_BOOT 	= 0;
	    private const int STATE_LOAD 	= 1;
	    private const int STATE_REGIST 	= 2;
	    private const int STATE_ERROR 	= 3;
	    private const int STATE_FINISH 	= 4;
	    private const int STATE_VERSIONUP = 5;
	    private const int STATE_CM = 6;
	    /// <summary>
	    /// Holds one pair of soft-key labels per state. Every entry is left at its type's default
	    /// value, so each state looks up the same pair.
	    /// </summary>
	    private static readonly MyFormEditor.SoftLabel.SOFT[][] softLabels_ = new MyFormEditor.SoftLabel.SOFT[][]{
		    new MyFormEditor.SoftLabel.SOFT[2],
		    new MyFormEditor.SoftLabel.SOFT[2],
		    new MyFormEditor.SoftLabel.SOFT[2],
		    new MyFormEditor.SoftLabel.SOFT[2],
		    new MyFormEditor.SoftLabel.SOFT[2],
		    new MyFormEditor.SoftLabel.SOFT[2],
		    new MyFormEditor.SoftLabel.SOFT[2],
		    new MyFormEditor.SoftLabel.SOFT[2]
	    };
	    private int state_;
	    /// <summary>
	    /// When true, Run skips the service start and the ad step and instead fills the gauge from
	    /// 0 to 34. Run clears it before finishing.
	    /// </summary>
	    public bool migrationReboot_ = false;

	    /// <summary>
	    /// Counts Draw calls and drives the scroll offsets and animation frames.
	    /// </summary>
	    public int __draw   = 0;
	    private int frameHSV_;
	    private int load_anim_;
	    /// <summary>
	    /// Set by Run after the ad step; Update in STATE_CM switches to the title form once it is
	    /// true.
	    /// </summary>
	    private bool gotoTitle_;
	    internal bool _first_boot;

	    public BootForm() : base(0){}

	    public override string ToString(){
		    return "BootForm:" + state_;
	    }

	    /// <summary>
	    /// The order matters: the system save must be readable before the service Init (which takes
	    /// bins[0]) and before the migration loop reads sysSave_.
	    /// </summary>
	    public override bool Init(){
		    base.Init();

		    try{
			    // A false result from LoadSystem(null) is treated as a first launch and builds
			    // fresh storage. Otherwise UpdateRecordStore only tops store 0 up to six records.
			    if(!apdat_.LoadSystem(null)){
				    InitApp();
			    }else{
				    UpdateRecordStore();
			    }
		    }catch(Exception e){
			    // When loading throws, the record slots are made sure to exist first, because the
			    // fallbacks below read and write them.
			    UpdateRecordStore();

			    bool success = false;

			    // Tries three sources in turn: record 4 of store 0, the platform preference "sys",
			    // then record 2 of store 0. The first one that parses wins.
			    for(int i = 0; i < 3; i++){
				    try{
					    Byte[] bytes = null;

					    if(i == 0){
						    bytes = RecordStore.ReadRecord(0, 4);
					    }else if(i == 1){
						    bytes = BririlinPlugin.GetPreference("sys");
					    }else if(i == 2){
						    bytes = RecordStore.ReadRecord(0, 2);
					    }

					    // A missing or empty source goes straight to the next attempt.
					    if(bytes == null || bytes.Length <= 0){
						    continue;
					    }

					    /**
                         * データロード.
                        **/
					    Property prop = new Property(
						    AppData.defSysSaveP_,
						    AppData.defSysSaveI_,
						    AppData.defSysSaveL_,
						    AppData.defSysSaveS_,
						    AppData.defSysSaveB_
					    );
					    // Parsing into a throwaway Property checks the bytes first; a malformed
					    // copy throws here, before LoadSystem is fed anything, and the loop moves
					    // on.
					    prop.Load(bytes);
					    prop = null;

					    apdat_.LoadSystem(bytes);

					    // The recovered bytes are copied into record 0 of store 0.
					    RecordStore.WriteRecord(0, 0, bytes);

					    success = true;

					    // The catch below swallows the failure of this source so the next one is
					    // tried.
					    break;
				    }catch(Exception e2){}
			    }

			    // If all three sources failed, the save is reset to defaults and written out, so
			    // later code always sees a usable sysSave_.
			    if(!success){
				    apdat_.InitSystemSaveData();
				    apdat_.SaveSystem();
			    }
		    }

            // Service setup needs bins[0] from the system save, which is why this comes after the
            // recovery above.
            BririlinService service = BririlinService.GetInstance();
		    service.Init(
			    119,
			    "game-portal.example",
			    "game-api.example",
			    apdat_.sysSave_.bins[0],
			    2,
			    false
		    );

		    // Each row is {flag index, string index, second string index, record index}. There is
		    // one row: ints[6], strs[3], strs[5], record 1 of store 0.
		    bool needSave = false;
		    foreach(int[] params_ in new int[][]{
					    new int[]{6, 3, 5, 1},
					    }){
			    int id 		= params_[0];
			    int strId 	= params_[1];
			    int strId2 	= params_[2];
			    int dataId 	= params_[3];

			    // The step runs only while the flag is -1. Once it is set to 0 below, later boots
			    // skip it.
			    if(apdat_.sysSave_.ints[id] != -1){
				    continue;
			    }

			    try{
				    // Reads the older save record and parses it with the regular save defaults.
				    // The first long goes into strs[5] as text, and the first string goes into
				    // strs[3].
				    byte[] bytes = RecordStore.ReadRecord(0, dataId);

				    SecureProperty prop = new SecureProperty(
					    AppData.defSaveP_,
					    AppData.defSaveI_,
					    AppData.defSaveL_,
					    AppData.defSaveS_,
					    AppData.defSaveB_
				    );
				    prop.Load(bytes);

				    // If the read or parse throws, the empty catch leaves the flag at -1, so the
				    // move is tried again on the next boot.
				    apdat_.sysSave_.ints[id] 		= 0;
				    apdat_.sysSave_.strs[strId2]	= JString.ValueOf(prop.lngs[0]);
				    apdat_.sysSave_.strs[strId] 	= (String)prop.strs[0];
				    needSave = true;
			    }catch(Exception e){}
		    }
		    // Saves once after the loop, and only when some row actually moved data.
		    if(needSave){
			    apdat_.SaveSystem();
		    }

		    canvas_.SetKeyRepeatInterval(10);
		    canvas_.SetKeyDoubleInterval(4);
		    // The loading-screen sprites come from load.dat and are needed before the first Draw.
		    resLoad_ = new ResourceManager(null, null, null, null, null, null, null);
		    resLoad_.Load(Storage.Read(3, false, "load.dat"), 3);
		    loop_ = 0;
		    bowWait_ = 0;

		    // Set before the thread starts, so Run begins from STATE_BOOT.
		    ChangeState(STATE_BOOT);

		    error_ = null;
		    regist_ = null;

		    // From here on Run works at the same time as the frame loop and changes state_ and the
		    // load counters.
		    th_ = new JThread(this);
		    th_.Start();

		    flowerType_ = AppData.Random(5);

		    // Render settings for this screen: no linear filtering, automatic text layout and a
		    // 0.5 text outline.
		    canvas_.SetLinearFilterEnable(false);
            Graphics.SetAutoTextLayout(true);
            Graphics.SetOutlineWidth(0.5f);
		    return true;
	    }

	    public override bool Update(){
		    base.Update();

		    // The power key flips the debug display on each pulse.
		    if(canvas_.CheckKeyPulse(Canvas.KEY_POWER)){
			    Config.SHOW_DEBUG = !Config.SHOW_DEBUG;
		    }

		    frame_ = (frame_ + 1) % 16;
		    frameHSV_ = frameHSV_ + 1;

		    // In the error state the first frame pushes a dialog. Later frames clear all forms
		    // every time and push SpForm with the stored exception when YES is held.
		    if(state_ == STATE_ERROR){
			    if(dialog_ != null){
				    formMan_.RemoveAllForms();
				    if((canvas_.GetKeypadState() & Canvas.KEY_YES) != 0){
					    formMan_.Push(new SpForm(e_));
				    }
				    return true;
			    }

			    // resCom_ is assigned during Load. When it exists, the game's own dialog form is
			    // used; otherwise the native Dialog below is shown.
			    if(apdat_.resCom_ != null){
				    dialog_ = SubForm.MakeDialog(error_);
				    return formMan_.Push(dialog_);
			    }else{
				    // This branch never sets dialog_, so it runs again on every frame while
				    // resCom_ stays null.
				    Dialog message = new Dialog(Dialog.OK, LT("ｴﾗｰ"));
				    message.SetText(error_);
				    message.Show();
				    formMan_.RemoveAllForms();
				    if((canvas_.GetKeypadState() & Canvas.KEY_YES) != 0){
					    formMan_.Push(new SpForm(e_));
				    }
				    return true;
			    }
		    }else if(state_ == STATE_FINISH){
			    ChangeState(STATE_CM);
		    }else if(state_ == STATE_CM){
			    // On the migration-reboot path Run does not set gotoTitle_, so this switch is not
			    // triggered from there.
			    if(gotoTitle_){
				    formMan_.ChangeCurrentForm(apdat_.frmTitle_, false);
			    }
		    }

		    // Each Update call blocks for 50 ms, which limits this screen's frame rate.
		    JThread.Sleep(50);//スリープ値指定

		    return true;
	    }

	    public override void Draw(Graphics g){
		    base.Draw(g);

		    //背景
		    __draw++;
		    // The background is drawn twice, 240 px apart, and shifted by __draw mod width, which
		    // makes it scroll. For example, with width 240 and __draw 250, _d is 10 and the copies
		    // sit at -230 and 10.
		    int _width 	= view_.GetGameWidth();
		    int _d 		= __draw % _width;
		    resLoad_.seb[RESLOAD_SEB_LOAD_BG].DrawFrame(g, _d - 240, view_.GetGameHeight(), resLoad_.img, 0, -1);
		    resLoad_.seb[RESLOAD_SEB_LOAD_BG].DrawFrame(g, _d, view_.GetGameHeight(), resLoad_.img, 0, -1);
		    //キャラ
		    resLoad_.seb[RESLOAD_SEB_LOAD_CHARA_A].DrawFrame(g, 60, view_.GetGameHeight() - 154, resLoad_.img, __draw % resLoad_.seb[RESLOAD_SEB_LOAD_CHARA_A].GetMaxFrame(), -1);
		    // Each character's frame is __draw modulo its bank's frame count, so each one loops at
		    // its own length.
		    resLoad_.seb[RESLOAD_SEB_LOAD_CHARA_A].DrawFrame(g, 60, view_.GetGameHeight() - 154, resLoad_.img, __draw % resLoad_.seb[RESLOAD_SEB_LOAD_CHARA_A].GetMaxFrame(), -1);
		    resLoad_.seb[RESLOAD_SEB_LOAD_CHARA_B].DrawFrame(g, 120, view_.GetGameHeight() - 154, resLoad_.img, __draw % resLoad_.seb[RESLOAD_SEB_LOAD_CHARA_B].GetMaxFrame(), -1);
		    resLoad_.seb[RESLOAD_SEB_LOAD_CHARA_C].DrawFrame(g, 180, view_.GetGameHeight() - 154, resLoad_.img, __draw % resLoad_.seb[RESLOAD_SEB_LOAD_CHARA_C].GetMaxFrame(), -1);
		    //手前
		    int _d2 	= ((__draw / 2) % _width);
		    // The foreground uses __draw / 2, so it scrolls at half the background speed: __draw
		    // 250 gives an offset of 125.
		    resLoad_.seb[RESLOAD_SEB_LOAD_TEMAE].DrawFrame(g, _d2 - 240, view_.GetGameHeight(), resLoad_.img, 0, -1);
		    resLoad_.seb[RESLOAD_SEB_LOAD_TEMAE].DrawFrame(g, _d2, view_.GetGameHeight(), resLoad_.img, 0, -1);

		    //文字
		    resLoad_.seb[RESLOAD_SEB_LOAD_MOZI].DrawFrame(g, view_.GetGameWidth() / 2, view_.GetGameHeight() - 16, resLoad_.img, 0, -1);
		    // STATE_LOAD draws the gauge from the worker's counters. STATE_REGIST draws it with 0
		    // of 0, which LoadBox shows as empty.
		    if(state_ == STATE_BOOT){

		    }else if(state_ == STATE_LOAD){
			    String str = LT("ｱﾌﾟﾘ起動中");
			    str = String.Empty;
			    LoadBox(g, str, loadCnt_, loadMax_);

		    }else if(state_ == STATE_REGIST){
			    String str = LT("認証中");
			    LoadBox(g, str, 0, 0);
		    }

            // The home-indicator backdrop is drawn only while this form is the top form.
            if(apdat_.IsTopForm(this)){
                DrawHomeIndicatorBG(g);
            }
	    }

	    public override bool Resume(){
		    base.Resume();
		    return true;
	    }

	    public override bool Finish(){
		    base.Finish();

		    // Releases the loading-screen sprites when the form finishes.
		    if(resLoad_ != null){
			    resLoad_.Dispose();
		    }
		    resLoad_ = null;

		    return true;
	    }

	    //ゲージ読み込み画面描画
	    public void LoadBox(Graphics g, String str, int cnt, int num){
		    // Kept below int.MaxValue by the modulo.
		    loop_ = (loop_ + 1) % int.MaxValue;
		    // The gauge sits 37 px above the bottom edge. Element 4 of a sprite entry is used as
		    // its width when centring.
		    int _yGauge 	= view_.GetGameHeight() - 37;

		    int[] _sprite = resLoad_.seb[RESLOAD_SEB_LOAD_GAUGE].GetSprite(0, 0);
		    resLoad_.seb[RESLOAD_SEB_LOAD_GAUGE].DrawFrame(g, view_.GetGameWidth() / 2 - _sprite[4] / 2, _yGauge, resLoad_.img, 0, -1);

		    // A zero total is treated as 0 of 1. This avoids dividing by zero and draws an empty
		    // bar.
		    if(num == 0){
			    num = 1;
			    cnt = 0;
		    }

		    _sprite 			= resLoad_.seb[RESLOAD_SEB_LOAD_GAUGE].GetSprite(1, 0);

		    // The filled width is in proportion to progress: cnt 35 of num 70 with a 200 px sprite
		    // gives 100 px.
		    int _xProgress = cnt * _sprite[4] / num;
		    // The clip is applied only while loading is incomplete. At cnt >= num the fill is
		    // drawn whole, without clipping. The clip's left edge is also shifted by element 6 of
		    // the sprite entry.
		    if(cnt < num){
			    g.ClipRect(view_.GetGameWidth() / 2 - _sprite[4] / 2 - _sprite[6], 0, _xProgress, view_.GetGameHeight(), true);
		    }
		    resLoad_.seb[RESLOAD_SEB_LOAD_GAUGE].DrawFrame(g, view_.GetGameWidth() / 2 - _sprite[4] / 2 - _sprite[6], _yGauge, resLoad_.img, 1, -1);
		    // Pops only when a clip was pushed above, so the two calls stay paired.
		    if(cnt < num){
			    g.PopClip();
		    }
	    }



	    //---------1。状態変更
	    private void ChangeState(int state){
		    // The state indexes softLabels_, so it must stay within its eight rows. frame_
		    // restarts at 0 for the new state.
		    MyFormEditor.SoftLabel.SOFT[] _soft 	= softLabels_[state];
		    SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[_soft[0]], MyFormEditor.SoftLabel.softLabels_[_soft[1]]);
		    state_ 					= state;
		    frame_ 					= 0;
	    }
	    /// <summary>
	    /// First-launch path. It creates storage, reserves six record slots in store 0, then writes
	    /// a default system save.
	    /// </summary>
	    private void InitApp(){
		    RecordStore.CreateRecordStore();

		    RecordStore rs = null;
		    try{
			    rs = RecordStore.OpenRecordStore(0);
			    // The sizes alternate 51200 and 204800 (200*1024/4 and 800*1024/4), giving the
			    // same six-slot layout that UpdateRecordStore fills in.
			    int size = 200 * 1024 / 4;
			    int size2 = 800 * 1024 / 4;
			    rs.AddRecord(size);
			    rs.AddRecord(size2);
			    rs.AddRecord(size);
			    rs.AddRecord(size2);
			    rs.AddRecord(size);
			    rs.AddRecord(size2);
		    }finally{
			    if(rs != null){
				    rs.CloseRecordStore();
			    }
			    rs = null;
		    }

		    // A default system save is written after the slots exist.
		    apdat_.InitSystemSaveData();
		    apdat_.SaveSystem();

		    // In debug builds only, a bundled save.bin is used to seed game data. Any failure in
		    // this block is swallowed.
		    if(Config.DEBUG){
				try{
					byte[] rData = Storage.Read(3, false, "save.bin");
					ByteArrayInputStream in_ 	= new ByteArrayInputStream(rData);
					// Skips a 4-byte header and three one-byte fields. The fields are read but not
					// used here.
					in_.Skip(4);
					int fileVersion 			= StreamUtil.ReadByte(in_);
					int gameVersion 			= StreamUtil.ReadByte(in_);
					int saveNumber 				= StreamUtil.ReadByte(in_);
					Byte[] saveData 			= StreamUtil.Read(in_, true);
					in_.Close();
					in_ 						= null;
					// The payload becomes record 1 of store 0, which is the record the migration
					// loop in Init reads.
					RecordStore.WriteRecord(0, 1, saveData);

					SecureProperty prop = new SecureProperty(
						AppData.defSaveP_,
						AppData.defSaveI_,
						AppData.defSaveL_,
						AppData.defSaveS_,
						AppData.defSaveB_
					);
					prop.Load(saveData);

					// Same copy as the migration in Init. Setting ints[6] to 0 stops that loop
					// from running again.
					apdat_.sysSave_.ints[6] 	= 0;
					apdat_.sysSave_.strs[5]	= JString.ValueOf(prop.lngs[0]);
					apdat_.sysSave_.strs[3] 	= (String)prop.strs[0];
					apdat_.SaveSystem();
				}catch(Exception e){}
		    }
	    }

	    /// <summary>
	    /// Worker-thread body started by Init. Every exit path leaves through the finally below,
	    /// which clears th_.
	    /// </summary>
	    public void Run(){

            // Gauge total for the normal boot; Load sets it again.
            loadMax_ = 70;
		    loadCnt_ = 0;
		    try{
			    if(state_ == STATE_BOOT){

			    }

			    // Both paths enter STATE_LOAD. The migration path also resets the gauge to 0 of 34
			    // (the value of that constant).
			    if(!migrationReboot_){
				    ChangeState(STATE_LOAD);
			    }
			    if(migrationReboot_){
				    ChangeState(STATE_LOAD);
				    loadCnt_ = 0;
				    loadMax_ = RESLOAD_SEB_LOAD_GAUGE;
			    }

			    if(state_ == STATE_REGIST){
				    try{
					    regist_ = apdat_.CgiRegist("-1", "0");
					    apdat_.sysSave_.ints[5] = 30;
					    apdat_.SaveSystem();
					    ChangeState(STATE_LOAD);
				    }catch(Exception e){
					    if(Config.PRINT){
						    Log.Info(e);
					    }
					    e_ 		= e;
					    error_ 	= apdat_.GetHttpErrorText();
					    ChangeState(STATE_ERROR);
					    return;
				    }
			    }

			    // A failure anywhere in Load stores the exception, sets a fixed message and moves
			    // to STATE_ERROR, where Update shows it.
			    if(state_ == STATE_LOAD){
				    try{
					    flowerFrame_ = 0;
					    Load();
					    apdat_.SaveSystem();
				    }catch(Exception e){
					    if(Config.PRINT){
						    Log.Info(e);
					    }
					    e_ 		= e;
					    error_ 	= LT("読み込みに失敗しました。");
					    ChangeState(STATE_ERROR);
					    return;
				    }
			    }

			    // When ints[15] is nonzero, ints[16] counts this boot and is saved. Errors here
			    // are only logged and do not stop the boot.
			    try{
				    if(apdat_.sysSave_.ints[15] == 0){
				    }else{
					    apdat_.sysSave_.ints[16] = AppData.Clamp(apdat_.sysSave_.ints[16] + 1, 0, int.MaxValue);
					    apdat_.SaveSystem();
				    }

			    }catch(Exception e){
				    if(Config.PRINT){
					    Log.Info(e);
				    }
			    }

			    // The wait is 10 ticks by default and 30 when flowerType_ is 0. It becomes 0 when
			    // the number on the second line of regist_ is over 119, or when parsing that reply
			    // throws.
			    try{
				    bowWait_ = 10;
				    if(flowerType_ == 0){
					    bowWait_ = RESLOAD_SEB_LOAD_BG;
				    }
				    if(regist_ != null){
					    String[] buf = StringUtil.Split(JString.New(regist_), "\n");
					    if(JInteger.ParseInt(buf[1]) > 119){
						    bowWait_ = 0;
					    }
				    }
			    }catch(Exception e){
				    bowWait_ = 0;
			    }


			    // The service start and the ad step run only on a normal boot.
			    if(!migrationReboot_){
				    try{
                        BririlinService service = BririlinService.GetInstance();
					    service.Start();
					    
					    // The ad flag is raised only when lineup_ is off, ads are not turned off,
					    // and the service reports more than one start.
					    if(!AppData.lineup_ && !apdat_.IsAdmobOff() && service.GetStartCount() > 1){
						    AppData.showAd_ = true;
					    }
					    // If no forms are left, the worker returns here without finishing the
					    // state change.
					    if(formMan_.GetFormsNum() == 0){
						    return;
					    }
				    }catch(Exception e){
					    if(Config.PRINT){
						    Log.Info(e);
					    }
					    e_ 		= e;
					    // Uses the HTTP error text, or a fixed fallback message when that text is
					    // empty.
					    error_ 	= Http.GetErrorText();
					    if(error_.Length == 0){
						    error_ = LT("通信に失敗しました。");
					    }
					    ChangeState(STATE_ERROR);
					    return;
				    }

				    // No ad is shown while ints[26] is 0, the same flag that pushes the KIYAKU
				    // dialog below.
				    if(apdat_.sysSave_.ints[26] == 0){
					    AppData.showAd_ = false;
				    }

				    // The flag is cleared before use so the ad is shown at most once per run.
				    if(AppData.showAd_){
					    AppData.showAd_ = false;
					    AppData.interstitial_ = new InterstitialAd();
					    AppData.interstitial_.SetAdUnitId("YOUR_INTERSTITIAL_AD_UNIT_ID");
					    AppData.interstitial_.Load();
					    AppData.adMillsecond_ = JSystem.CurrentTimeMillis();
					    if(AppData.interstitial_ != null){
						    // Errors from Show are swallowed. The finally still disposes the ad,
						    // clears the timer and sets gotoTitle_, so the title switch happens
						    // either way.
						    try{
							    AppData.interstitial_.Show();
						    }catch(Exception e){
						    }finally{
							    if(AppData.interstitial_ != null){
								    AppData.interstitial_.Dispose();
							    }
							    AppData.interstitial_ = null;
							    gotoTitle_ = true;
							    AppData.adMillsecond_ = -1;
						    }
					    }
				    }else{
					    // Without an ad, the title can follow right away.
					    gotoTitle_ = true;
				    }
			    }
			    // The gauge is filled one step every 10 ms, so 0 to 34 takes about 340 ms.
			    if(migrationReboot_){
				    while(loadCnt_ < loadMax_){
					    loadCnt_++;
					    JThread.Sleep(10);
				    }
			    }

			    // Each tick sleeps 50 ms, so 30 ticks is about 1.5 s. A KEY_0 pulse ends the wait.
			    while(bowWait_ > 0){
				    try{
					    JThread.Sleep(50);
				    }catch(System.Threading.ThreadAbortException e){
				    }
				    bowWait_--;
				    if(canvas_.CheckKeyPulse(Canvas.KEY_0)){
					    bowWait_ = 0;
				    }
			    }
			    // While ints[26] is 0, the KIYAKU dialog is pushed before finishing.
			    if(apdat_.sysSave_.ints[26] == 0){
				    dialog_ = new SubForm(SubForm.TYPE.KIYAKU);
				    Push(dialog_);
			    }
			    // Clears the migration flag, then hands the flow to Update through STATE_FINISH.
			    migrationReboot_ = false;
			    ChangeState(STATE_FINISH);
		    }finally{
			    th_ = null;
		    }
	    }

	    /// <summary>
	    /// Each step raises loadCnt_ so the gauge moves. A resource manager that already exists is
	    /// disposed before it is replaced, so calling Load again releases the earlier resources.
	    /// </summary>
	    public void Load(){
            loadMax_ = 70;

		    loadCnt_ = 0;

		    if(apdat_.resSound_ != null){
			    apdat_.resSound_.Dispose();
		    }
		    apdat_.resSound_ 	= null;
		    apdat_.resSound_ 	= new ResourceManager(null, null, null, null, null, null, null);
		    // Sounds come from the file named at RSFILENAMESS[1][1]. BGM entries are then set to
		    // loop forever, and all entries are tagged by channel.
		    apdat_.resSound_.Load(AppData.RSFILENAMESS[1][1], 3);
		    loadCnt_++;

		    for(int i = 0; i < AppData.BGM.Length; i++){
			    apdat_.resSound_.sound[AppData.BGM[i]].SetLoop(Sound.LOOP_INFINITE);
			    apdat_.resSound_.sound[AppData.BGM[i]].SetSoundType(Canvas.SOUND_BGM);
		    }

		    loadCnt_++;
		    for(int i = 0; i < AppData.SE.Length; i++){
			    apdat_.resSound_.sound[AppData.SE[i]].SetSoundType(Canvas.SOUND_SE);
		    }
		    loadCnt_++;
		    // The array is built fresh with 11 slots. Only slots 0..3 are loaded, from records
		    // 21..24 of store 1; the rest stay null. The counter still advances for all 11 slots.
		    apdat_.resChip_ = new ResourceManager[11];
		    for(int i = 0; i < 11; i++){
			    if(i < 4){
				    if(apdat_.resChip_[i] != null){
					    apdat_.resChip_[i].Dispose();
				    }
				    // SetRecordNameBits(0) returns the manager, which lets it be chained into the
				    // assignment.
				    apdat_.resChip_[i] = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
				    apdat_.resChip_[i].Load(RecordStore.ReadRecord(1, 21 + i), 3);
			    }else{

			    }
			    loadCnt_++;
		    }

		    // Each manager below is read from a fixed record of store 1; resFormEditor_ uses
		    // record 32, the value of RESLOAD_SEB_LOAD_CHARA_B.
		    if(apdat_.resNum_ != null){
			    apdat_.resNum_.Dispose();
		    }
		    apdat_.resNum_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
		    apdat_.resNum_.Load(RecordStore.ReadRecord(1, 5), 3);
		    loadCnt_++;

		    if(apdat_.resInterface_ != null){
			    apdat_.resInterface_.Dispose();
		    }
		    apdat_.resInterface_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
		    apdat_.resInterface_.Load(RecordStore.ReadRecord(1, 9), 3);
		    loadCnt_++;

		    if(apdat_.resCom_ != null){
			    apdat_.resCom_.Dispose();
		    }
		    apdat_.resCom_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
		    apdat_.resCom_.Load(RecordStore.ReadRecord(1, 3), 3);

		    if(apdat_.resFormEditor_ != null){
			    apdat_.resFormEditor_.Dispose();
		    }
		    apdat_.resFormEditor_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
		    apdat_.resFormEditor_.Load(RecordStore.ReadRecord(1, RESLOAD_SEB_LOAD_CHARA_B), 3);
		    loadCnt_++;

		    if(apdat_.resGame_ != null){
			    apdat_.resGame_.Dispose();
		    }
		    apdat_.resGame_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
		    apdat_.resGame_.Load(RecordStore.ReadRecord(1, 6), 3);
		    loadCnt_++;

		    if(apdat_.resBattle_ != null){
			    apdat_.resBattle_.Dispose();
		    }
		    apdat_.resBattle_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
		    apdat_.resBattle_.Load(RecordStore.ReadRecord(1, 16), 3);
		    loadCnt_++;

		    if(apdat_.resBody_ != null){
			    apdat_.resBody_.Dispose();
		    }
		    apdat_.resBody_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
		    apdat_.resBody_.Load(RecordStore.ReadRecord(1, 11), 3);
		    loadCnt_++;

		    if(apdat_.resHair_ != null){
			    apdat_.resHair_.Dispose();
		    }
		    apdat_.resHair_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
		    apdat_.resHair_.Load(RecordStore.ReadRecord(1, 13), 3);
		    loadCnt_++;

		    if(apdat_.resBoushi_ != null){
			    apdat_.resBoushi_.Dispose();
		    }
		    apdat_.resBoushi_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
		    apdat_.resBoushi_.Load(RecordStore.ReadRecord(1, 18), 3);
		    loadCnt_++;

		    if(apdat_.resShippo_ != null){
			    apdat_.resShippo_.Dispose();
		    }
		    apdat_.resShippo_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
		    apdat_.resShippo_.Load(RecordStore.ReadRecord(1, 19), 3);
		    loadCnt_++;

		    if(apdat_.resHead_ != null){
			    apdat_.resHead_.Dispose();
		    }
		    apdat_.resHead_ 	= new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
		    apdat_.resHead_.Load(RecordStore.ReadRecord(1, 17), 3);
		    loadCnt_++;

		    if(apdat_.resBuki_ != null){
			    apdat_.resBuki_.Dispose();
		    }
		    apdat_.resBuki_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
		    apdat_.resBuki_.Load(RecordStore.ReadRecord(1, 14), 3);
		    loadCnt_++;

		    if(apdat_.resTate_ != null){
			    apdat_.resTate_.Dispose();
		    }
		    apdat_.resTate_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
		    apdat_.resTate_.Load(RecordStore.ReadRecord(1, 15), 3);
		    loadCnt_++;

		    if(apdat_.resBody_enemy_ != null){
			    apdat_.resBody_enemy_.Dispose();
		    }
		    apdat_.resBody_enemy_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
		    apdat_.resBody_enemy_.Load(RecordStore.ReadRecord(1, 12), 3);
		    loadCnt_++;

		    {
			    // Record 0 of store 1 holds an archive. The text and data tables below are read
			    // from it.
			    RecordStore rs 	= RecordStore.OpenRecordStore(1);
			    Byte[] _bytes 	= rs.ReadRecord(0);
			    rs.CloseRecordStore();
			    loadCnt_++;

			    // The archive is closed in the outer finally. Each entry stream has its own
			    // try/finally, so it is closed even when parsing fails.
			    JarInflater jis = null;
			    try{
				    jis 		= new JarInflater(_bytes);
				    loadCnt_++;
				    InputStream in_ = null;
				    try{
					    in_ 							= jis.GetInputStream("manual.txt");
					    loadCnt_++;
					    Byte[] bytes 					= StreamUtil.Read(in_);
					    loadCnt_++;
					    // Entries are split on '|'.
					    apdat_.manualTexts_ 			= StringUtil.Split(JString.New(bytes), "|");
				    }finally{
					    if(in_ != null){
						    in_.Close();
					    }
					    in_ = null;
				    }
				    loadCnt_++;
				    try{
					    in_ 							= jis.GetInputStream("talk.txt");
					    Byte[] bytes 					= StreamUtil.Read(in_);
					    AppData.talks_ 					= StringUtil.Split(JString.New(bytes), "|");
				    }finally{
					    if(in_ != null){
						    in_.Close();
					    }
					    in_ = null;
				    }
				    loadCnt_++;

				    try{
					    in_ 							= jis.GetInputStream("news.txt");
					    Byte[] bytes 					= StreamUtil.Read(in_);
					    // Entries are split on '|', and fields within an entry on tabs: type
					    // number, title, text. For example, "1\tA\tB" gives type 1, title A and
					    // text B. A bad number or fewer than three fields throws and fails the
					    // load.
					    String[] dataArr 	= StringUtil.Split(JString.New(bytes), "|");
					    apdat_.newsTypes_ 				= new int[dataArr.Length];
					    apdat_.newsTitles_ 				= new String[dataArr.Length];
					    apdat_.newsTexts_ 				= new String[dataArr.Length];
					    for(int i = 0; i < dataArr.Length; i++){
						    String[] br 			= StringUtil.Split(dataArr[i], "\t");
						    apdat_.newsTypes_[i] 		= JInteger.ParseInt(br[0]);
						    apdat_.newsTitles_[i] 		= br[1];
						    apdat_.newsTexts_[i] 		= br[2];
					    }
				    }finally{
					    if(in_ != null){
						    in_.Close();
					    }
					    in_ = null;
				    }

				    loadCnt_++;
				    // Each table follows one pattern: one object per line, then AdjustDataList
				    // with a table-specific number, and its result replaces the array.
				    String[] _ddt 					= StringUtil.LoadStringArray(jis, "events.txt");
				    apdat_.eventData_ 				= new EventData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.eventData_[i] 		= new EventData(_ddt[i]);
				    }
				    apdat_.eventData_ 				= (EventData[])apdat_.AdjustDataList(apdat_.eventData_, 3);

				    loadCnt_++;
				    try{
					    in_ 							= jis.GetInputStream("evtmsgs.txt");
					    Byte[] bytes 					= StreamUtil.Read(in_);
					    apdat_.eventMsgs_ 				= StringUtil.Split(JString.New(bytes), "|");
				    }finally{
					    if(in_ != null){
						    in_.Close();
					    }
					    in_ = null;
				    }

				    loadCnt_++;
				    try{
					    in_ 							= jis.GetInputStream("strtbl.txt");
					    Byte[] bytes 					= StreamUtil.Read(in_);
					    // The string table is stored as static state on EventData.
					    EventData.LoadStringTable(JString.New(bytes));
				    }finally{
					    if(in_ != null){
						    in_.Close();
					    }
					    in_ = null;
				    }

				    loadCnt_++;
				    // The raw character lines are kept in characterSource_ next to the parsed
				    // objects.
				    apdat_.characterSource_ 			= StringUtil.LoadStringArray(jis, "charas.txt");
				    apdat_.characters_ 				= new data.Character[apdat_.characterSource_.Length];
				    for(int i = 0; i < apdat_.characterSource_.Length; i++){
					    apdat_.characters_[i] 		= new data.Character(i, apdat_.characterSource_[i]);
				    }
				    apdat_.characters_ 				= (data.Character[])apdat_.AdjustDataList(apdat_.characters_, 1);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "chips.txt");
				    apdat_.chipModels_ 				= new ChipModel[_ddt.Length];
				    for(int i = 0; i < apdat_.chipModels_.Length; i++){
					    apdat_.chipModels_[i] 		= new ChipModel(i, _ddt[i]);
				    }
				    apdat_.chipModels_ 				= (ChipModel[])apdat_.AdjustDataList(apdat_.chipModels_, 2);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "items.txt");
				    apdat_.itemData_ 				= new ItemData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.itemData_[i] 		= new ItemData(i, _ddt[i]);
				    }
				    apdat_.itemData_ 				= (ItemData[])apdat_.AdjustDataList(apdat_.itemData_, 4);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "map.txt");
				    apdat_.mapData_ 				= new MapData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.mapData_[i] 			= new MapData(i, _ddt[i]);
				    }
				    apdat_.mapData_ 				= (MapData[])apdat_.AdjustDataList(apdat_.mapData_, 6);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "komap.txt");
				    apdat_.komapData_ 				= new KoMapData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.komapData_[i] 		= new KoMapData(i, _ddt[i]);
				    }
				    apdat_.komapData_ 				= (KoMapData[])apdat_.AdjustDataList(apdat_.komapData_, 5);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "chip_conv.txt");
				    apdat_.chipConvData_ 			= new ChipConvData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.chipConvData_[i] 	= new ChipConvData(i, _ddt[i]);
				    }
				    apdat_.chipConvData_ 			= (ChipConvData[])apdat_.AdjustDataList(apdat_.chipConvData_, 11);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "visit_anime.txt");
				    apdat_.visitAnimeData_ 			= new VisitAnimeData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.visitAnimeData_[i] 	= new VisitAnimeData(i, _ddt[i]);
				    }
				    apdat_.visitAnimeData_ 			= (VisitAnimeData[])apdat_.AdjustDataList(apdat_.visitAnimeData_, 8);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "action.txt");
				    apdat_.actionData_ 				= new ActionData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.actionData_[i] 		= new ActionData(_ddt[i]);
				    }
				    apdat_.actionData_ 				= (ActionData[])apdat_.AdjustDataList(apdat_.actionData_, 9);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "hint.txt");
				    apdat_.hintData_ 				= new HintData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.hintData_[i] 		= new HintData(_ddt[i]);
				    }
				    apdat_.hintData_ 				= (HintData[])apdat_.AdjustDataList(apdat_.hintData_, 35);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "job.txt");
				    apdat_.jobData_ 				= new JobData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.jobData_[i] 			= new JobData(i, _ddt[i]);
				    }
				    apdat_.jobData_ 				= (JobData[])apdat_.AdjustDataList(apdat_.jobData_, 7);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "skill.txt");
				    apdat_.skillData_ 				= new SkillData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.skillData_[i] 		= new SkillData(i, _ddt[i]);
				    }
				    apdat_.skillData_ 				= (SkillData[])apdat_.AdjustDataList(apdat_.skillData_, 10);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "equip.txt");
				    apdat_.equipData_ 				= new EquipData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.equipData_[i] 		= new EquipData(i, _ddt[i]);
				    }
				    apdat_.equipData_ 				= (EquipData[])apdat_.AdjustDataList(apdat_.equipData_, 20);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "hair.txt");
				    apdat_.hairData_ 				= new HairData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.hairData_[i] 		= new HairData(i, _ddt[i]);
				    }
				    apdat_.hairData_ 				= (HairData[])apdat_.AdjustDataList(apdat_.hairData_, 21);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "boushi.txt");
				    apdat_.boushiData_ 				= new BoushiData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.boushiData_[i] 		= new BoushiData(i, _ddt[i]);
				    }
				    apdat_.boushiData_ 				= (BoushiData[])apdat_.AdjustDataList(apdat_.boushiData_, 23);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "shippo.txt");
				    apdat_.shippoData_ 				= new ShippoData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.shippoData_[i] 		= new ShippoData(i, _ddt[i]);
				    }
				    apdat_.shippoData_ 				= (ShippoData[])apdat_.AdjustDataList(apdat_.shippoData_, 24);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "body.txt");
				    apdat_.bodyData_ 				= new BodyData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.bodyData_[i] 		= new BodyData(i, _ddt[i]);
				    }
				    apdat_.bodyData_ 				= (BodyData[])apdat_.AdjustDataList(apdat_.bodyData_, 22);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "head.txt");
				    apdat_.headData_ 				= new HeadData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.headData_[i] 		= new HeadData(i, _ddt[i]);
				    }
				    apdat_.headData_ 				= (HeadData[])apdat_.AdjustDataList(apdat_.headData_, 25);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "quest_group.txt");
				    apdat_.questGroupData_ 			= new QuestGroupData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.questGroupData_[i] 	= new QuestGroupData(i, _ddt[i]);
				    }
				    apdat_.questGroupData_ 			= (QuestGroupData[])apdat_.AdjustDataList(apdat_.questGroupData_, 12);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "quest.txt");
				    apdat_.questData_ 				= new QuestData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.questData_[i] 		= new QuestData(i, _ddt[i]);
				    }
				    apdat_.questData_ 				= (QuestData[])apdat_.AdjustDataList(apdat_.questData_, 13);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "tokutyou.txt");
				    apdat_.tokutyouData_ 			= new TokutyouData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.tokutyouData_[i] 	= new TokutyouData(i, _ddt[i]);
				    }
				    apdat_.tokutyouData_ 			= (TokutyouData[])apdat_.AdjustDataList(apdat_.tokutyouData_, 14);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "machi_tokutyou.txt");
				    apdat_.machiTokutyouData_ 		= new MachiTokutyouData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.machiTokutyouData_[i] 	= new MachiTokutyouData(i, _ddt[i]);
				    }
				    apdat_.machiTokutyouData_ 		= (MachiTokutyouData[])apdat_.AdjustDataList(apdat_.machiTokutyouData_, 15);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "machi_okoshi.txt");
				    apdat_.machiOkoshiData_ 		= new MachiOkoshiData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.machiOkoshiData_[i] 	= new MachiOkoshiData(i, _ddt[i]);
				    }
				    apdat_.machiOkoshiData_ 		= (MachiOkoshiData[])apdat_.AdjustDataList(apdat_.machiOkoshiData_, 18);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "uranai.txt");
				    apdat_.uranaiData_ 				= new UranaiData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.uranaiData_[i] 		= new UranaiData(i, _ddt[i]);
				    }
				    apdat_.uranaiData_ 			= (UranaiData[])apdat_.AdjustDataList(apdat_.uranaiData_, 16);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "levelup_table.txt");
				    apdat_.levelUpData_ 			= new LevelUpTableData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.levelUpData_[i] 		= new LevelUpTableData(_ddt[i]);
				    }
				    apdat_.levelUpData_ 			= (LevelUpTableData[])apdat_.AdjustDataList(apdat_.levelUpData_, 17);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "takarabako_soubi.txt");
				    apdat_.takarabakoEquipData_ 	= new TakarabakoEquipData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.takarabakoEquipData_[i] 	= new TakarabakoEquipData(i, _ddt[i]);
				    }
				    apdat_.takarabakoEquipData_ 	= (TakarabakoEquipData[])apdat_.AdjustDataList(apdat_.takarabakoEquipData_, 32);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "yuudou.txt");
				    apdat_.yuudouTextData_ 			= new YuudouTextData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.yuudouTextData_[i] 	= new YuudouTextData(_ddt[i]);
				    }
				    apdat_.yuudouTextData_ 			= (YuudouTextData[])apdat_.AdjustDataList(apdat_.yuudouTextData_, 26);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "gatya.txt");
				    apdat_.gatyaData_ 				= new GatyaData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.gatyaData_[i] 		= new GatyaData(i, _ddt[i]);
				    }
				    apdat_.gatyaData_ 				= (GatyaData[])apdat_.AdjustDataList(apdat_.gatyaData_, 27);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "gousei_character.txt");
				    apdat_.gouseiCharacterData_ 	= new GouseiCharacterData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.gouseiCharacterData_[i] 	= new GouseiCharacterData(_ddt[i]);
				    }
				    apdat_.gouseiCharacterData_ 	= (GouseiCharacterData[])apdat_.AdjustDataList(apdat_.gouseiCharacterData_, 28);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "irai.txt");
				    apdat_.iraiData_ 				= new IraiData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.iraiData_[i] 		= new IraiData(i, _ddt[i]);
				    }
				    apdat_.iraiData_ 				= (IraiData[])apdat_.AdjustDataList(apdat_.iraiData_, 34);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "zisseki.txt");
				    apdat_.zissekiData_ 			= new ZissekiData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.zissekiData_[i] 		= new ZissekiData(i, _ddt[i]);
				    }
				    apdat_.zissekiData_ 			= (ZissekiData[])apdat_.AdjustDataList(apdat_.zissekiData_, 30);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "zisseki_rank.txt");
				    apdat_.zissekiRankData_ 		= new ZissekiRankData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.zissekiRankData_[i] 	= new ZissekiRankData(_ddt[i]);
				    }
				    apdat_.zissekiRankData_ 		= (ZissekiRankData[])apdat_.AdjustDataList(apdat_.zissekiRankData_, 31);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "skill_kaizou.txt");
				    apdat_.skillKaizouData_ 		= new SkillKaizouData[_ddt.Length];
				    for(int i = 0; i < _ddt.Length; i++){
					    apdat_.skillKaizouData_[i] 	= new SkillKaizouData(_ddt[i]);
				    }
				    apdat_.skillKaizouData_ 		= (SkillKaizouData[])apdat_.AdjustDataList(apdat_.skillKaizouData_, 33);
				    loadCnt_++;

				    _ddt 							= StringUtil.LoadStringArray(jis, "levelup_table_soubi_zairyou.txt");
				    // Each line becomes an int array, stored as static state on EquipData.
				    EquipData.levelUpZairyou_ 		= new int[_ddt.Length][];
				    for(int i = 0; i < _ddt.Length; i++){
					    EquipData.levelUpZairyou_[i] = AppData.GetIntArray(_ddt[i]);
				    }
				    apdat_.levelUpData_ 			= (LevelUpTableData[])apdat_.AdjustDataList(apdat_.levelUpData_, 17);
				    loadCnt_++;
			    }catch(Exception e){
				    if(Config.PRINT){
					    Log.Info("読み込み=" + loadCnt_);
				    }
				    throw;
			    }finally{
				    // The archive is closed on success and on failure.
				    if(jis != null){
					    jis.Close();
				    }
				    jis = null;
			    }
			    loadCnt_++;

			    if(Config.PRINT){
				    Log.Info("読み込み=" + loadCnt_ + "/" + loadMax_);
			    }

			    // Runs garbage collection once loading is done; memory figures are logged only
			    // when printing is enabled.
			    AppData.Gc();
			    if(Config.PRINT){
				    Log.Info("total:" + JRuntime.GetRuntime().TotalMemory());
				    Log.Info("free:" + JRuntime.GetRuntime().FreeMemory());
			    }
		    }
	    }

	    public void UpdateScoreFromNetwork(){
		    Byte[] _rt 	= apdat_.CgiGetScore("0,1");
		    // Only the second line of the reply is used, read as comma-separated scores.
		    String _line 	= StringUtil.Split(JString.New(_rt), "\n")[1];
		    // Empty fields are filled with "0". For example, ",5" becomes "0,5", "5," becomes
		    // "5,0" and "1,,2" becomes "1,0,2".
		    if(_line.StartsWith(",")){
			    _line = "0" + _line;
		    }
		    if(_line.EndsWith(",")){
			    _line += '0';
		    }
		    if(_line.IndexOf(",,") != -1){
			    _line = StringUtil.Replace(_line, ",,", ",0,");
		    }
		    String[] _arr = StringUtil.Split(_line, ",");
		    for(int i = 0; i < _arr.Length; i++){
			    // Field 0 sets lngs[0] and lngs[1]; field 1 sets lngs[2] and lngs[3]. An empty or
			    // zero field resets the pair. Fields after the second are ignored.
			    if(StringEx.Length(_arr[i]) == 0 || JLong.ParseLong(_arr[i]) == 0){
				    if(i == 0){
					    apdat_.sysSave_.lngs[0] = 0;
					    apdat_.sysSave_.lngs[1] = 0;
				    }else if(i == 1){
					    apdat_.sysSave_.lngs[2] = 0;
					    apdat_.sysSave_.lngs[3] = 0;
				    }
			    }else{
				    // A nonzero score also writes a label into strs[0] or strs[1].
				    long score = JLong.ParseLong(_arr[i]);
				    if(i == 0){
					    apdat_.sysSave_.lngs[0] = score;
					    apdat_.sysSave_.lngs[1] = score;
					    apdat_.sysSave_.strs[0] = LT("[以前のスコア]");
				    }else if(i == 1){
					    apdat_.sysSave_.lngs[2] = score;
					    apdat_.sysSave_.lngs[3] = score;
					    apdat_.sysSave_.strs[1] = LT("[以前のスコア]");
				    }
			    }
		    }
		    // Saves once, after all fields are applied.
		    apdat_.SaveSystem();
	    }
	    //---8。タッチアナログキー

	    public override int GetTouchValue(int type, int index){
		    // This screen has no analog touch input, so the value is always 0.
		    return 0;
	    }
	    /// <summary>
	    /// Touch values are ignored on this screen.
	    /// </summary>
	    public override void SetTouchValue(int type, int value){
	    }
	    public override int GetHashCode(){
		    return base.GetHashCode();
	    }
	    /// <summary>
	    /// Brings store 0 up to six records with the same size pattern as InitApp and never removes
	    /// any. The count is read again before each add, so a store with 3 records gets three more,
	    /// sized 204800, 51200 and 204800.
	    /// </summary>
	    public void UpdateRecordStore(){
		    bririlin.unity.io.RecordStore rs 	= null;
		    try{
			    rs = RecordStore.OpenRecordStore(0);
			    int size = 200 * 1024 / 4;
			    int size2 = 800 * 1024 / 4;
			    if(rs.GetNumRecords() <= 0){
				    rs.AddRecord(size);
			    }
			    if(rs.GetNumRecords() <= 1){
				    rs.AddRecord(size2);
			    }
			    if(rs.GetNumRecords() <= 2){
				    rs.AddRecord(size);
			    }
			    if(rs.GetNumRecords() <= 3){
				    rs.AddRecord(size2);
			    }
			    if(rs.GetNumRecords() <= 4){
				    rs.AddRecord(size);
			    }
			    if(rs.GetNumRecords() <= 5){
				    rs.AddRecord(size2);
			    }
		    }finally{
			    // The store is closed even if an add throws.
			    if(rs != null){
				    rs.CloseRecordStore();
			    }
			    rs = null;
		    }
	    }
    }
}

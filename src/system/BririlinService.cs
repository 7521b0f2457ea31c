/*
 * Runs the app's service-side subsystems as one singleton. The constructor stores the billing,
 * friend, lineup, install, coin, notify and migration singletons in static fields, and OnInit
 * initialises them. The load, write, new-game and save hooks then pass work to each subsystem in a
 * fixed order, so the read order must match the write order. OnStart checks the app version,
 * refreshes billing with retries and may show a lineup screen. Update is called repeatedly: it
 * watches the form at index 0 and starts background purchase provisioning when that form changes.
 */
using form;
using bririlin.common.cfg;
using bririlin.unity.system;
using bririlin.unity.ui;
using bririlin.unity.util;
using java.lang;
using java.io;
using main;
using system.billing;
using system.billing.ui;
using system.form;
using system.friend;
using system.install;
using system.lineup;
using system.coin;
using system.migration;
using system.notification;
using FormBase = bririlin.unity.form.FormBase;
namespace system
{
    public class BririlinService : BririlinBase
    {
        /// <summary>
        /// These statics are filled by the constructor. The hooks below use them without null
        /// checks, except Finish, so GetInstance must have run first.
        /// </summary>
        private static AppData apdat_;
        private static MyBilling billing_;
        private static MyFriend friend_;
        private static MyLineup lineup_;
        private static MyInstall install_;
        private static MyCoin coin_;
        private static MyNotify notify_;
        private static system.migration.MyMigration migration_;
        /// <summary>
        /// Bit flags tested with the inherited Check. The billing and game-save flags are single
        /// bits from 2^16 to 2^21, while the two system-save flags use the low bits 1 and 2.
        /// </summary>
        public const int FLAG_BILLING_LIST_ERR = 65536;
        public const int FLAG_BILLING_IN = 131072;
        public const int FLAG_BILLING_OUT = 262144;
        public const int FLAG_BILLING_NOTES = 524288;
        public const int FLAG_BILLING_CONFIRM = 1048576;
        public const int FLAG_INSTALL_BONUS_GAME_SAVE_DATA = 2097152;
        public const int FLAG_INSTALL_BONUS_SYSTEM_SAVE_DATA = 1;
        public const int FLAG_MIGRATION_SYSTEM_SAVE_DATA = 2;
        /// <summary>
        /// Holds the worker running a provisioning pass. A non-null value stops Update from
        /// starting another pass, and the worker clears it in its finally block.
        /// </summary>
        private JThread provideThread_;
        /// <summary>
        /// Cleared when a provisioning pass throws or still leaves a consume pending. Nothing in
        /// this class sets it back, so Update stops retrying.
        /// </summary>
        private bool autoProvision_ = true;
        /// <summary>
        /// Id of the index-0 form seen on the previous Update. Starting at -1 lets the first
        /// nonzero form id count as a change.
        /// </summary>
        private int lastFormId_ = -1;
        private BririlinService()
            : base()
        {
            apdat_ = AppData.GetInstance();
            billing_ = MyBilling.GetInstance();
            friend_ = MyFriend.GetInstance();
            lineup_ = MyLineup.GetInstance();
            install_ = MyInstall.GetInstance();
            coin_ = MyCoin.GetInstance();
            notify_ = MyNotify.GetInstance();
            migration_ = system.migration.MyMigration.GetInstance();
        }
        /// <summary>
        /// Lazily creates the singleton in the inherited instance_ field and casts it back to this
        /// type.
        /// </summary>
        public static BririlinService GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new BririlinService();
            }
            return (BririlinService)(object)instance_;
        }
        protected override void OnInit()
        {
            billing_.Init();
            friend_.Init();
            lineup_.Init();
            install_.Init();
            coin_.Init();
            migration_.Init();
        }
        public override void OnStart()
        {
            FormManager fm = FormManager.GetInstance();
            // An older installed version first shows a dialog, then opens the store page for this
            // package and removes all forms. The early return skips the billing refresh and the
            // lineup below.
            if (appliVersion_ < GetLatestVersion())
            {
                SubForm versionUpFm = SubForm.MakeDialog(BririlinText.LT("ｱﾌﾟﾘのﾊﾞｰｼﾞｮﾝｱｯﾌﾟを行います"));
                fm.Push(versionUpFm);
                // Blocks this thread, polling every 10 ms, until the dialog is no longer usable.
                while (versionUpFm.CheckUsable())
                {
                    try
                    {
                        JThread.Sleep(10);
                    }
                    catch (System.Exception)
                    {
                    }
                }
                string packageName = IApplication.GetCurrentApp().GetPackageName();
                Canvas.OpenBrowser("market://details?id=" + packageName + "&referrer=utm_source%3Dappli%26utm_medium%3Dhouse_ad%26utm_content%3D" + packageName + "_lite%26utm_campaign%3Dbanner");
                fm.RemoveAllForms();
                return;
            }
            // Makes up to three attempts, pausing one second after each failure. If all three
            // throw, startup continues without refreshed billing data.
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    billing_.UpdateBillingItems(false);
                    billing_.UpdateApplyTask(false);
                    break;
                }
                catch (System.Exception)
                {
                    JThread.Sleep(1000);
                }
            }
            // The lineup screen is shown only when ads are not switched off, the lineup flag is
            // set and the lineup reports something showable. This thread waits for it to close,
            // then pauses 500 ms.
            if (!AppData.GetInstance().IsAdmobOff() && AppData.lineup_)
            {
                MyLineup lineup = MyLineup.GetInstance();
                if (lineup.CheckShowableLineup())
                {
                    LineupForm logo0 = new LineupForm(0);
                    fm.Push(logo0);
                    while (logo0.CheckUsable())
                    {
                        try
                        {
                            JThread.Sleep(10);
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                    try
                    {
                        JThread.Sleep(500);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
        }
        protected override void Connected(string cgi, byte[] send, bool split)
        {
            base.Connected(cgi, send, split);
            // After a login, pending market purchases are registered. Failures are swallowed so
            // they don't propagate out of Connected.
            if (login_)
            {
                try
                {
                    BillingManager bmgr = BillingManager.GetInstance();
                    bmgr.ConnectRegistMarketPurchase();
                }
                catch (System.Exception)
                {
                }
            }
        }
        public override void Update()
        {
            base.Update();
            // Nothing below runs before start_ is set, so provisioning does not begin during
            // startup.
            if (!start_)
            {
                return;
            }
            FormManager fm = FormManager.GetInstance();
            FormBase top = fm.GetForm(0);
            // Fires only when the index-0 form id changes to a nonzero value, auto-provisioning is
            // on and provideThread_ is null. For example, ids 3 then 5 trigger a check; 5 then 5
            // do not.
            if (autoProvision_ && provideThread_ == null && top.GetId() != lastFormId_ && top.GetId() != 0)
            {
                // With a consume pending, the work moves to a background thread. Otherwise apply
                // tasks are updated directly on this thread.
                if (billing_.CheckNextConsume())
                {
                    provideThread_ = new JThread(delegate()
                    {
                        try
                        {
                            BillingManager bmgr = BillingManager.GetInstance();
                            bmgr.RegistApplyTask(true);
                            bmgr.UpdateApplyTask(true);
                            // If a consume is still pending after a full pass, auto-provisioning
                            // is turned off, so the pass isn't repeated on every form change.
                            if (bmgr.CheckNextConsume())
                            {
                                this.autoProvision_ = false;
                            }
                            return;
                        }
                        catch (System.Exception e)
                        {
                            if (Config.PRINT)
                            {
                                bririlin.unity.util.Log.Info(e);
                            }
                            this.autoProvision_ = false;
                            return;
                        }
                        finally
                        {
                            // Runs on success and failure alike. It tells the connect form to
                            // close and lets Update start a new pass.
                            ConnectForm.close_ = true;
                            this.provideThread_ = null;
                        }
                    });
                    provideThread_.Start();
                    try
                    {
                        // The 20 ms pause gives a quick pass time to finish. If the worker has
                        // already cleared provideThread_, no connect form is pushed.
                        JThread.Sleep(20);
                    }
                    catch (System.Exception)
                    {
                    }
                    if (provideThread_ != null)
                    {
                        fm.Push(new ConnectForm());
                    }
                }
                else
                {
                    billing_.UpdateApplyTask(true);
                }
            }
            // Recorded on every call after start, so the trigger always compares against the
            // previous call's form.
            lastFormId_ = top.GetId();
        }
        public override void Finish()
        {
            // Billing is finished before the base class shuts down.
            if (billing_ != null)
            {
                billing_.Finish();
            }
            base.Finish();
        }
        protected override void OnLoad(InputStream stream)
        {
            // Blocks are read in the order OnWrite writes them. A flag-gated block is read only
            // when its flag is set; a mismatch would shift every later block.
            if (Check(FLAG_MIGRATION_SYSTEM_SAVE_DATA))
            {
                migration_.Load(StreamUtil.Read(stream, true));
            }
            billing_.Load(StreamUtil.Read(stream, true));
            friend_.Load(StreamUtil.Read(stream, true));
            lineup_.Load(StreamUtil.Read(stream, true));
            if (Check(FLAG_INSTALL_BONUS_SYSTEM_SAVE_DATA))
            {
                install_.Load(StreamUtil.Read(stream, true));
            }
            // The coin block is last and optional. A stream that ends after the earlier blocks
            // leaves coin data unloaded.
            if (stream.Available() > 0)
            {
                coin_.Load(StreamUtil.Read(stream, true));
            }
        }
        protected override void OnWrite(OutputStream os)
        {
            // Writes the blocks in the order OnLoad reads them; migration and install only when
            // their flags are set, as OnLoad reads them only then.
            if (Check(FLAG_MIGRATION_SYSTEM_SAVE_DATA)) StreamUtil.Write(os, migration_.Write(), true);
            StreamUtil.Write(os, billing_.Write(), true);
            StreamUtil.Write(os, friend_.Write(), true);
            StreamUtil.Write(os, lineup_.Write(), true);
            if (Check(FLAG_INSTALL_BONUS_SYSTEM_SAVE_DATA)) StreamUtil.Write(os, install_.Write(), true);
            StreamUtil.Write(os, coin_.Write(), true);
        }
        /// <summary>
        /// Resets billing, friend, install and coin for a new game; lineup and migration keep their
        /// state.
        /// </summary>
        protected override void OnNewGame(bool take)
        {
            billing_.NewGame(take);
            friend_.NewGame(take);
            install_.NewGame(take);
            coin_.NewGame(take);
        }
        /// <summary>
        /// Mirrors OnWriteGame. Install data is read only under FLAG_INSTALL_BONUS_GAME_SAVE_DATA,
        /// and the trailing coin block only when bytes remain.
        /// </summary>
        protected override void OnLoadGame(InputStream stream)
        {
            billing_.LoadGame(StreamUtil.Read(stream, true));
            friend_.LoadGame(StreamUtil.Read(stream, true));
            if (Check(FLAG_INSTALL_BONUS_GAME_SAVE_DATA))
            {
                install_.LoadGame(StreamUtil.Read(stream, true));
            }
            if (stream.Available() > 0)
            {
                coin_.LoadGame(StreamUtil.Read(stream, true));
            }
        }
        protected override void OnWriteGame(OutputStream os)
        {
            StreamUtil.Write(os, billing_.WriteGame(), true);
            StreamUtil.Write(os, friend_.WriteGame(), true);
            if (Check(FLAG_INSTALL_BONUS_GAME_SAVE_DATA)) StreamUtil.Write(os, install_.WriteGame(), true);
            StreamUtil.Write(os, coin_.WriteGame(), true);
        }
        public override void Save()
        {
            apdat_.SaveSystem();
        }
        /// <summary>
        /// When a game save exists, writes it twice, with true and then false as the first
        /// argument, and then writes the system save. Save alone writes only the system save.
        /// </summary>
        public override void SaveAll()
        {
            if (apdat_.save_ != null)
            {
                apdat_.SaveGame(true, true);
                apdat_.SaveGame(false, true);
            }
            apdat_.SaveSystem();
        }
        public override void OnSaveGameBegin()
        {
            // Called as a game save begins, so the payment record is sent first.
            MyCoin coin = MyCoin.GetInstance();
            coin.SendPaymentRecord(true);
        }
    }
}

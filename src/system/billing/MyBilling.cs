/*
 * Supplies the shop catalogue and the in-game effects of purchases on top of BillingManager. Init
 * hands the base class a product table. ExecuteApplyTask decides for each pending task whether to
 * deliver it, show a notice form first, hold it back or cancel it. Provisioning then grants the
 * item by product type before passing the task to the base class. Cancel handles ad tasks by
 * setting an orientation value, and the two GetNext methods find the first unowned land or
 * character item.
 */
using form;
using java.util;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using system.billing.ui;
using system.form;
using FormBase = bririlin.unity.form.FormBase;
namespace system.billing
{
    public class MyBilling : BillingManager
    {
        /// <summary>
        /// Item numbers match the first entry of the billing table rows.
        /// </summary>
        public const int ITEM_AD_OFF = 1;
        public const int ITEM_SUBSCRIPTION = 1;
        public const int ITEM_TOCHI_0 = 2;
        public const int ITEM_TOCHI_1 = 3;
        public const int ITEM_CHARA_0 = 4;
        public const int ITEM_CHARA_1 = 5;
        public const int ITEM_CHARA_2 = 6;
        public const int ITEM_CHARA_3 = 7;
        public const int ITEM_CHARA_4 = 8;
        public const int ITEM_CHARA_5 = 9;
        public const int ITEM_CHARA_6 = 10;
        public const int ITEM_CHARA_7 = 11;
        public const int ITEM_CHARA_8 = 12;
        /// <summary>
        /// Upper bound on held tickets, checked in ExecuteApplyTask before a ticket task is
        /// delivered.
        /// </summary>
        public const int TICKET_MAX = 99999;
        /// <summary>
        /// Product type strings are compared with a task's provisionType_ in Provisioning; the
        /// ticket one is also passed to Init.
        /// </summary>
        public const string TICKET_PRODUCT = "ticket";
        public const int SHOP_OWNER = 0;
        public const string CHARA_PRODUCT = "chara";
        public const string TOCHI_PRODUCT = "tochi";
        public const string SUBSCRIPTION_PRODUCT = "pass";
        public const string SUBSCRIPTION_PRODUCT_ID = "pass";
        /// <summary>
        /// Cached by the constructor and shared through statics by every method here.
        /// </summary>
        internal static IApplication app_;
        internal static FormManager fm_;
        internal static AppData apdat_;
        public Vector<BillingItem> kakinItem_ = new Vector<BillingItem>();
        private MyBilling()
            : base()
        {
            app_ = IApplication.GetCurrentApp();
            fm_ = (FormManager)(object)app_.GetFormManager();
            apdat_ = AppData.GetInstance();
            BillingManager.BASE64_PUBLIC_KEY = new bririlin.unity.util.SecureString("YOUR_BASE64_PUBLIC_KEY");
        }
        /// <summary>
        /// Builds the table afresh on each call, so language-dependent entries follow the current
        /// language. Each row has seven strings. The first is the item number: 1 to 12 for pass,
        /// land and character rows, and 20 to 25 for ticket rows. The third is an id whose prefix
        /// matches a product type string, and the sixth is 1 only in the first row.
        /// </summary>
        private string[][] GetBillingTable()
        {
            bool JA = Language.Japanese();
            return new string[][]
                       {
                new string[]{"1","0100","pass_0_case0",JA?Language.LT("冒険者パス", string.Empty):Language.LT("冒険者パス", string.Empty),JA?Language.LT("価格を見る", string.Empty):"buy","1",Language.LT("ボーナスの内容", string.Empty)},
                new string[]{"2","0100","tochi_0_case0",JA?Language.LT("土地を増やす #1", string.Empty):Language.LT("土地を増やす #1", string.Empty),JA?Language.LT("価格を見る", string.Empty):"buy","0",Language.LT("ボーナスの内容", string.Empty)},
                new string[]{"3","0100","tochi_1_case0",JA?Language.LT("土地を増やす #2", string.Empty):Language.LT("土地を増やす #2", string.Empty),JA?Language.LT("価格を見る", string.Empty):"buy","0",Language.LT("ボーナスの内容", string.Empty)},
                new string[]{"4","0100","chara_0_case0",JA?Language.LT("ｷｬﾗｸﾀ追加 #1", string.Empty):Language.LT("ｷｬﾗｸﾀ追加 #1", string.Empty),JA?Language.LT("価格を見る", string.Empty):"buy","0",Language.LT("ボーナスの内容", string.Empty)},
                new string[]{"5","0100","chara_1_case0",JA?Language.LT("ｷｬﾗｸﾀ追加 #2", string.Empty):Language.LT("ｷｬﾗｸﾀ追加 #2", string.Empty),JA?Language.LT("価格を見る", string.Empty):"buy","0",Language.LT("ボーナスの内容", string.Empty)},
                new string[]{"6","0100","chara_2_case0",JA?Language.LT("ｷｬﾗｸﾀ追加 #3", string.Empty):Language.LT("ｷｬﾗｸﾀ追加 #3", string.Empty),JA?Language.LT("価格を見る", string.Empty):"buy","0",Language.LT("ボーナスの内容", string.Empty)},
                new string[]{"7","0100","chara_3_case0",JA?Language.LT("ｷｬﾗｸﾀ追加 #4", string.Empty):Language.LT("ｷｬﾗｸﾀ追加 #4", string.Empty),JA?Language.LT("価格を見る", string.Empty):"buy","0",Language.LT("ボーナスの内容", string.Empty)},
                new string[]{"8","0100","chara_4_case0",JA?Language.LT("ｷｬﾗｸﾀ追加 #5", string.Empty):Language.LT("ｷｬﾗｸﾀ追加 #5", string.Empty),JA?Language.LT("価格を見る", string.Empty):"buy","0",Language.LT("ボーナスの内容", string.Empty)},
                new string[]{"9","0100","chara_5_case0",JA?Language.LT("ｷｬﾗｸﾀ追加 #6", string.Empty):Language.LT("ｷｬﾗｸﾀ追加 #6", string.Empty),JA?Language.LT("価格を見る", string.Empty):"buy","0",Language.LT("ボーナスの内容", string.Empty)},
                new string[]{"10","0100","chara_6_case0",JA?Language.LT("ｷｬﾗｸﾀ追加 #7", string.Empty):Language.LT("ｷｬﾗｸﾀ追加 #7", string.Empty),JA?Language.LT("価格を見る", string.Empty):"buy","0",Language.LT("ボーナスの内容", string.Empty)},
                new string[]{"11","0100","chara_7_case0",JA?Language.LT("ｷｬﾗｸﾀ追加 #8", string.Empty):Language.LT("ｷｬﾗｸﾀ追加 #8", string.Empty),JA?Language.LT("価格を見る", string.Empty):"buy","0",Language.LT("ボーナスの内容", string.Empty)},
                new string[]{"12","0100","chara_8_case0",JA?Language.LT("ｷｬﾗｸﾀ追加 #9", string.Empty):Language.LT("ｷｬﾗｸﾀ追加 #9", string.Empty),JA?Language.LT("価格を見る", string.Empty):"buy","0",Language.LT("ボーナスの内容", string.Empty)},
                new string[]{"20","1100","ticket_200_case0",JA?Language.LT("ﾁｹｯﾄ|枚|枚ｾｯﾄ", string.Empty):"Tickets||Tickets",JA?Language.LT("価格を見る", string.Empty):"buy","0",""},
                new string[]{"21","1100","ticket_800_case0",JA?Language.LT("ﾁｹｯﾄ|枚|枚ｾｯﾄ", string.Empty):"Tickets||Tickets",JA?Language.LT("価格を見る", string.Empty):"buy","0",""},
                new string[]{"22","1100","ticket_1500_case0",JA?Language.LT("ﾁｹｯﾄ|枚|枚ｾｯﾄ", string.Empty):"Tickets||Tickets",JA?Language.LT("価格を見る", string.Empty):"buy","0",""},
                new string[]{"23","1100","ticket_3000_case0",JA?Language.LT("ﾁｹｯﾄ|枚|枚ｾｯﾄ", string.Empty):"Tickets||Tickets",JA?Language.LT("価格を見る", string.Empty):"buy","0",""},
                new string[]{"24","1100","ticket_5000_case0",JA?Language.LT("ﾁｹｯﾄ|枚|枚ｾｯﾄ", string.Empty):"Tickets||Tickets",JA?Language.LT("価格を見る", string.Empty):"buy","0",""},
                new string[]{"25","1100","ticket_10000_case0",JA?Language.LT("ﾁｹｯﾄ|枚|枚ｾｯﾄ", string.Empty):"Tickets||Tickets",JA?Language.LT("価格を見る", string.Empty):"buy","0",""},
                       };
        }
        /// <summary>
        /// Lazily creates the singleton in BillingManager's instance_ field.
        /// </summary>
        public static MyBilling GetInstance()
        {
            if (BillingManager.instance_ == null)
            {
                BillingManager.instance_ = new MyBilling();
            }
            return (MyBilling)(object)BillingManager.instance_;
        }
        /// <summary>
        /// Called by BririlinService.OnInit with the freshly built table.
        /// </summary>
        public void Init()
        {
            Init(GetBillingTable(), TICKET_PRODUCT, null);
        }
        public override bool ExecuteApplyTask(ApplyTask task)
        {
            // A gift with talk text shows the talk form and is delivered at once, whatever its
            // type_.
            if (task.IsGift() && task.talkText_ != null)
            {
                fm_.Push(SubForm.MakeTalkForm(task.talkCharaId_, SecureString.ToString(task.talkText_), string.Empty));
                Provisioning(task);
                return true;
            }
            // type_ 0 delivers and type_ 1 cancels; any other type is reported as handled with no
            // action.
            if (task.type_ == 0)
            {
                // A ticket purchase that would push the held count past TICKET_MAX is refused and
                // left pending; for example 99,000 held plus 1,500 is over 99,999.
                if (task.IsItem() && SecureString.ToString(task.provisionType_).Equals(TICKET_PRODUCT) && apdat_.GetMedal() + task.provisionValueI_.Get() > TICKET_MAX)
                {
                    return false;
                }
                // With notice_ set, a BillingForm is pushed with the task instead of calling
                // Provisioning here.
                if (task.notice_)
                {
                    fm_.Push(new BillingForm(4, task));
                }
                else
                {
                    Provisioning(task);
                }
            }
            else
            {
                if (task.type_ == 1)
                {
                    Cancel(task);
                }
            }
            return true;
        }
        public override void Provisioning(ApplyTask task)
        {
            // The product type picks the branch. An unmatched type grants nothing here but still
            // reaches base.Provisioning at the end.
            string type = SecureString.ToString(task.provisionType_);
            int i = task.provisionValueI_.Get();
            Log.Info("###### type " + type, null);
            if (type.Equals("ad"))
            {
                FormBase form = fm_.GetTopForm();
                // Sets -1, where Cancel sets an orientation number, and saves system data. A
                // failed save is ignored so delivery still completes.
                form.SetTouchValue(720896, -1);
                try
                {
                    apdat_.SaveSystem();
                }
                catch (System.Exception)
                {
                }
                // Each Push names the form captured above, so all four messages are pushed against
                // that form.
                if (task.notice_)
                {
                    fm_.Push(form,SubForm.MakeEvent("0&" + BririlinText.LT("画面が広くなって<br>さらに<co=60,100,200>横回転</co>も<br>可能になりました!"),string.Empty));
                    fm_.Push(form, SubForm.MakeTalkForm(0, BririlinText.LT("無事に広告表示が解除されたようですね！"), string.Empty));
                    fm_.Push(form, SubForm.MakeTalkForm(0, BririlinText.LT("さらに、画面の回転に対応しました!!ﾒﾆｭｰ｢ｼｽﾃﾑ｣-｢設定変更｣から横回転のON/OFFが切り替えられます。"), string.Empty));
                    fm_.Push(form, SubForm.MakeTalkForm(0, BririlinText.LT("画面も変わって新しい気分で<br>経営を進めていきましょう!"), string.Empty));
                }
            }
            else
            {
                if (type.Equals(TICKET_PRODUCT))
                {
                    // Gifts use the two-argument AddMedal; purchases also pass the billing item.
                    if (task.IsGift())
                    {
                        apdat_.AddMedal(i, 2);
                    }
                    else
                    {
                        apdat_.AddMedal(i, task.item_, 2, new int[0]);
                    }
                }
                else
                {
                    if (type.Equals(SUBSCRIPTION_PRODUCT))
                    {
                        // Marks the pass in system save slot 21, then refreshes the ad view and
                        // the surface layout.
                        AppData.GetInstance().sysSave_.ints[21] = 1;
                        Canvas.GetInstance().UpdateAdMobView();
                        Canvas.GetInstance().GetSurfaceManager().AdjustSurfaceLayout();
                        fm_.Push(SubForm.MakeDialog(Language.LT("冒険者パスが\n有効になりました！", string.Empty)));
                    }
                    else
                    {
                        if (type.Equals(TOCHI_PRODUCT))
                        {
                            AppData apdat = AppData.GetInstance();
                            // Sets the first clear slot of 83 and 84, enables the first disabled
                            // town map, then stops. For example, with 83 set and 84 clear, only 84
                            // changes. If both are set nothing changes, but the dialog still
                            // appears.
                            for (int k = 83; k <= 84; k++)
                            {
                                if ((int)apdat.save_.ints[k] != 0)
                                {
                                    continue;
                                }
                                apdat.save_.ints[k] = (SecureInt)1;
                                Vector<game.Map> mapLt = apdat.scene_.GetTownMapList();
                                for (int n = 0; n < mapLt.Size(); n++)
                                {
                                    game.Map map = mapLt.ElementAt(n);
                                    if (map.enable_)
                                    {
                                        continue;
                                    }
                                    map.enable_ = true;
                                    break;
                                }
                                break;
                            }
                            fm_.Push(SubForm.MakeDialog(Language.LT("新しい土地を\n手にいれました！", string.Empty)));
                        }
                        else
                        {
                            if (type.Equals(CHARA_PRODUCT))
                            {
                                AppData apdat2 = AppData.GetInstance();
                                // Sets the first clear slot among the nine from 74 to 82. When all
                                // are set nothing changes, though the dialog still shows.
                                for (int j = 74; j <= 82; j++)
                                {
                                    if ((int)apdat2.save_.ints[j] != 0)
                                    {
                                        continue;
                                    }
                                    apdat2.save_.ints[j] = (SecureInt)1;
                                    break;
                                }
                                fm_.Push(SubForm.MakeDialog(Language.LT("新しいキャラクタを\n追加できるようになりました!!", string.Empty)));
                            }
                        }
                    }
                }
            }
            // Reached for every type, after the in-game effect.
            base.Provisioning(task);
        }
        public override void Cancel(ApplyTask task)
        {
            string type = SecureString.ToString(task.provisionType_);
            int i = task.provisionValueI_.Get();
            if (type.Equals("ad"))
            {
                // In landscape the orientation is raised by one, modulo 4; for example, 3 becomes
                // 0 when width exceeds height.
                int orientation = app_.GetOrientation();
                if (app_.GetWidth() > app_.GetHeight())
                {
                    orientation = (orientation + 1) % 4;
                }
                FormBase form = fm_.GetTopForm();
                form.SetTouchValue(720896, orientation);
                try
                {
                    apdat_.SaveSystem();
                }
                catch (System.Exception)
                {
                }
            }
            // Types other than ad only reach base.Cancel.
            base.Cancel(task);
        }
        public override bool CheckPlayingGame()
        {
            // Also counts as playing when the form at index 0 is alive and its id is neither 0 nor
            // 1.
            if (base.CheckPlayingGame())
            {
                return true;
            }
            FormBase LogoForm = fm_.GetForm(0);
            if (LogoForm != null && LogoForm.IsAlive())
            {
                int id = LogoForm.GetId();
                if ((id != 0) && (id != 1))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the first character item, 4 to 12, not yet provisioned, or null when all are.
        /// </summary>
        public BillingItem GetNextBillingItemChara()
        {
            for (int i = 4; i <= ITEM_CHARA_8; i++)
            {
                bool flag = GetItem(i).CheckProvision(false);
                if (!flag)
                {
                    return GetItem(i);
                }
            }
            return null;
        }
        /// <summary>
        /// Does the same for the two land items, 2 and 3.
        /// </summary>
        public BillingItem GetNextBillingItemTochi()
        {
            for (int i = 2; i <= 3; i++)
            {
                bool flag = GetItem(i).CheckProvision(false);
                if (!flag)
                {
                    return GetItem(i);
                }
            }
            return null;
        }
    }
}

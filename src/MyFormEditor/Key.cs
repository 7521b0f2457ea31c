/*
 * Static input tables: each STATE maps to an array of six integer touch parameters, and each key
 * ID maps to a single-bit mask. The static constructor fills both dictionaries once, before any
 * member of Key is first used. Values are read with the dictionary indexer or TryGetValue.
 */
using System.Collections.Generic;

namespace MyFormEditor
{
	public class Key
	{
		/// <summary>
		/// Bit 16, the mask of ID.LEFT.
		/// </summary>
		public const int VALUE_KEY = 1 << 16;
		/// <summary>
		/// Bit 17, the mask of ID.UP.
		/// </summary>
		public const int VALUE_KEY_SCROLL_LIST = (1 << 17);
		/// <summary>
		/// 0x30000 is bits 16 and 17 together, the same as VALUE_KEY | VALUE_KEY_SCROLL_LIST.
		/// </summary>
		public const int VALUE_KEY_CUSTOM = 0x30000;
		public enum STATE {
			TITLEMENU = 0,
			DLGPAGE,
			DLGCMD,
			DLGSEL,
			KEYCLICK,
			KEYPRESS,
			KEYDOWN,
			KEYUP,
			KEYENTER,
			MAINMENU,
			SUBMENU,
			LIST,
			SLIST,
			VSCROLLBAR,
			VSCROLLBTN,
			VSCROLLBAR2,
			VSCROLLBAR3,
			UNMARKER,
			CAMERA,
			ARROW,
			TRACKBAR,
			PLUS,
			MINUS,
			OVER,
			ARROWPRESS,
			ARROWPRESS_L,
			ARROWPRESS_R,
			NOTES,
			MENU_COMMAND,
			BACK,
			ARROWSCROLL,
			WEB,
			SCRARROW,
			GRADATION_BOX,
			GRADATION_PAGE,
			DEBUGCMD,  //効果的には１ボタンのみ＋連射できない
			SCRARROW2,
			BOX_ARC,
			SCRARROW3,
			GRADATION_BOX_NO_KEYCLICK,
			CAMERA2,
			SOFTKEY,
			BUTTON11,
			MENU_COMMAND_DISABLE,
			LIST2,
			RIREKI,
			BOX_ARC_PRESS,
			DEBUG,
			SKIP,
			DIALOG,
			HITTEST,
			SLOW,
			CAPTCHA,
			HIDE,
			DEBUG_PAGE,
			DLGPAGE2,
			PAD,
			SAVE,
			GRADATION_BOX_PRESS2,
			MAX,
		}
		public enum ID {
			_0 = 0,
			_1,
			_2,
			_3,
			_4,
			_5,
			_6,
			_7,
			_8,
			_9,
			ASTERISK,
			POUND,
			/// <summary>
			/// LEFT is pinned to 16, so values 12..15 go unused. This makes each mapped ID's value
			/// equal its bit position, from _0 = 0 up to BACK = 28.
			/// </summary>
			LEFT = 16,
			UP,
			RIGHT,
			DOWN,
			SELECT,
			SOFT1,
			SOFT2,
			SOFT3,
			SOFT4,
			USER1,
			USER2,
			USER3,
			BACK,
			CUSTOM,
			SCROLL_LIST_DRAG,
			SCROLL_LIST,
			MAX,
		}
		/// <summary>
		/// Keyed by STATE. KEYENTER and MAX get no entry, so indexing either throws
		/// KeyNotFoundException. The arrays are shared references, so changing an element changes
		/// it for every reader.
		/// </summary>
		internal static Dictionary<STATE,int[]> TOUCHPARAMS;
		public static Dictionary<ID, int> canvasKeyId_;
		static Key()
		{
			// Dictionary.Add throws ArgumentException on a duplicate key, so each state may be
			// added only once.
			TOUCHPARAMS = new Dictionary<STATE,int[]>();
			TOUCHPARAMS.Add(STATE.TITLEMENU,
				new int[]{10,10,10,10,1,1});
			TOUCHPARAMS.Add(STATE.DLGPAGE,
				new int[]{120,120,120,20,1,1});
			TOUCHPARAMS.Add(STATE.DLGCMD,
				new int[]{31,31,18,18,1,1});
			TOUCHPARAMS.Add(STATE.DLGSEL,
				new int[]{16,16,8,8,1,1});
			TOUCHPARAMS.Add(STATE.KEYCLICK,
				new int[]{0,0,0,0,0,1});
			TOUCHPARAMS.Add(STATE.KEYPRESS,
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.KEYDOWN,
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.KEYUP,
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.MAINMENU,
				new int[]{40,40,10,10,1,1});
			TOUCHPARAMS.Add(STATE.SUBMENU,
				new int[]{40,40,10,10,1,1});
			TOUCHPARAMS.Add(STATE.LIST,
				new int[]{240, 240, 10, 10, 1, 1});		//SE設定時に在りえないサイズに余白を確保
			TOUCHPARAMS.Add(STATE.SLIST,
				new int[]{80,-10,3,3,1,1});
			TOUCHPARAMS.Add(STATE.VSCROLLBAR,
				new int[]{20, 40, 0, 0, 0, 1});	//左上揃え
			TOUCHPARAMS.Add(STATE.VSCROLLBTN,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.VSCROLLBAR2,
				new int[] { 20, 40, 0, 0, 0, 1 });	//左上揃え
			TOUCHPARAMS.Add(STATE.VSCROLLBAR3,
				new int[] { 20, 40, 0, 0, 0, 1 });	//左上揃え
			TOUCHPARAMS.Add(STATE.UNMARKER,
				new int[]{0,0,0,0,0,1});
			TOUCHPARAMS.Add(STATE.CAMERA,
				new int[]{0,0,0,0,0,1});
			TOUCHPARAMS.Add(STATE.ARROW,
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.TRACKBAR,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.PLUS,
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.MINUS,
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.OVER, 
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.ARROWPRESS,
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.ARROWPRESS_L, 
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.ARROWPRESS_R,
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.NOTES,
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.MENU_COMMAND,
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.BACK,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.ARROWSCROLL,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.WEB,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.SCRARROW,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.GRADATION_BOX, 
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.GRADATION_PAGE,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.DEBUGCMD,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.SCRARROW2,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.BOX_ARC,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.SCRARROW3,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.GRADATION_BOX_NO_KEYCLICK,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.CAMERA2,
				new int[]{0,0,0,0,0,1});
			TOUCHPARAMS.Add(STATE.SOFTKEY,
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.BUTTON11,
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.MENU_COMMAND_DISABLE,
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.LIST2,
				new int[]{ 240, 240, 10, 10, 1, 1 });		//SE設定時に在りえないサイズに余白を確保
			TOUCHPARAMS.Add(STATE.RIREKI,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.BOX_ARC_PRESS,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.DEBUG,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.SKIP,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.DIALOG,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.HITTEST,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.SLOW, 
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.CAPTCHA,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.HIDE,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.DEBUG_PAGE,
				new int[]{0,0,0,0,0,0});
			TOUCHPARAMS.Add(STATE.DLGPAGE2,
				new int[]{0,0,0,0,1,1});
			TOUCHPARAMS.Add(STATE.PAD,
				new int[]{0,0,0,0,0,1});
			TOUCHPARAMS.Add(STATE.SAVE,
				new int[]{0,0,0,0,0,1});
			TOUCHPARAMS.Add(STATE.GRADATION_BOX_PRESS2,
				new int[]{0,0,0,0,0,0});
			// Every mask is 1 << (int)id; for example, SELECT (20) maps to 1 << 20. CUSTOM,
			// SCROLL_LIST_DRAG, SCROLL_LIST and MAX have no entry, so indexing them throws
			// KeyNotFoundException.
			canvasKeyId_ =
				new Dictionary<ID, int>();
				// The single-bit masks can be OR-ed into one int and tested with &; the highest
				// one, BACK at bit 28, stays within a signed int.
				canvasKeyId_.Add(ID._0,1 << 0);
				canvasKeyId_.Add(ID._1,1 << 1);
				canvasKeyId_.Add(ID._2,1 << 2);
				canvasKeyId_.Add(ID._3,1 << 3);
				canvasKeyId_.Add(ID._4,1 << 4);
				canvasKeyId_.Add(ID._5,1 << 5);
				canvasKeyId_.Add(ID._6,1 << 6);
				canvasKeyId_.Add(ID._7,1 << 7);
				canvasKeyId_.Add(ID._8,1 << 8);
				canvasKeyId_.Add(ID._9,1 << 9);
				canvasKeyId_.Add(ID.ASTERISK,1 << 10);
				canvasKeyId_.Add(ID.POUND,1 << 11);
				canvasKeyId_.Add(ID.LEFT,VALUE_KEY);
				canvasKeyId_.Add(ID.UP,VALUE_KEY_SCROLL_LIST);
				canvasKeyId_.Add(ID.RIGHT,1 << 18);
				canvasKeyId_.Add(ID.DOWN,1 << 19);
				canvasKeyId_.Add(ID.SELECT,1 << 20);
				canvasKeyId_.Add(ID.SOFT1,1 << 21);
				canvasKeyId_.Add(ID.SOFT2,1 << 22);
				canvasKeyId_.Add(ID.SOFT3,1 << 23);
				canvasKeyId_.Add(ID.SOFT4,1 << 24);
				canvasKeyId_.Add(ID.USER1,1 << 25);
				canvasKeyId_.Add(ID.USER2,1 << 26);
				canvasKeyId_.Add(ID.USER3,1 << 27);
				canvasKeyId_.Add(ID.BACK,1 << 28);
		}
	}
}

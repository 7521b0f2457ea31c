/*
 * Draws a framed 96 by 37 free-ticket label centred on center_x, with two localized text lines,
 * and returns its rectangle.
 */
using bririlin.unity;
using UnityEngine;

namespace form
{
  public partial class SubForm : MyFormBase
  {
    public int[] DrawMuryouTicketGet(bririlin.unity.ui.Graphics g, int center_x, int top)
    {
      int width = 96, height = 37;
      apdat_.resInterface_.seb[12].DrawFrame(g, center_x - width / 2, top, apdat_.resInterface_.img, 4, -1);

      // Holds x, y, width, height; with center_x 100, left is 52 and the text centre is back at
      // 100.
      int[] rec = { center_x - width / 2, top, width, height };
      main.AppData.DrawString(g, LT("無料ﾁｹｯﾄ"), rec[0] + rec[2] / 2, rec[1] + 7, main.AppData.COLOR_WHITE, 18, 9);
      main.AppData.DrawString(g, LT("無料だよ"), rec[0] + rec[2] / 2, rec[1] + MENU_SHOP_TICKET, main.AppData.COLOR_RED, 2, 9);

      return rec;
    }
  }
}

/*
 * Declares two static checks on a dogNum and company, one also taking data; both return without
 * acting.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.FendaZo
{
    public static class BRIRALINCheck
    {
        public static void CanGetQyInfo(string dogNum, string company)
        {
        }

        public static void CanUseQyInfo(string dogNum, string company, string data)
        {
        }
    }
}

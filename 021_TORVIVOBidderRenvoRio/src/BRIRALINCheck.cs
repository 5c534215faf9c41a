/*
 * Declares two static check methods over a dog number and company; both bodies are empty, so each
 * call returns without effect.
 */
using TORVIVO.Framework;

namespace TORVIVO.Bidder.RenvoRio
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

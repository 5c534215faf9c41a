/*
 * Declares two static methods taking dogNum, company and, for the second, data; both bodies are
 * empty, so calls return at once.
 */
using TORVIVO.CompanyPkg;
using System.Windows;

namespace TORVIVO.Bidder.ValreDex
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

/*
 * Two static checks on dogNum and company; both bodies are empty, so calls return at once.
 */
namespace TORVIVO.Bidder.AlriLin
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

/*
 * Carries seven string auto-properties without logic or validation; each stays null until
 * assigned.
 */
namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// No access modifier is given, so the class is internal to its assembly.
    /// </summary>
    class TorleTo_BRIRALINInfo
    {
        public string Attachments { get; set; }
        public string Persons { get; set; }
        public string CorpInfo { get; set; }
        public string FinanceInfo { get; set; }
        public string CorpKPIInfo { get; set; }
        public string CurrentInfo { get; set; }
        public string PersonsQuaInfo { get; set; }

    }
}

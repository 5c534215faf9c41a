namespace TORVIVO.Signature.ValraNor
{
    public partial class SignatureService
    {
        /// <summary>041 opens no other file while a signature is being placed: true while a batch is being stamped.</summary>
        public bool IsSignatureChanging()
        {
            return frm.IsAddSignatureToFile;
        }
    }
}

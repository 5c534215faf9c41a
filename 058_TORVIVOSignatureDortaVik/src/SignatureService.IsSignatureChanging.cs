namespace TORVIVO.Signature.DortaVik
{
    public partial class SignatureService
    {
        /// <summary>041 opens no other file while a signature is being placed. The control writes each seal in the call
        /// or window event that places it, on the host's one UI thread, so none is under way between two calls.</summary>
        public bool IsSignatureChanging()
        {
            return false;
        }
    }
}

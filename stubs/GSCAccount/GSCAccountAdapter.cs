// Stand-in for the cloud licence SDK (account licence/credit service reached through GSCAccountAdapter). The real
// service cannot be had here, so every call is refused: no account is verified, no product is found, nothing is
// consumed, and GetLastErrDesc names the refusal in the SDK's "错误代码：[n]" form.
namespace GSC
{
    public enum TGSCProductType
    {
        PT_Serial = 0
    }

    /// <summary>One licensed product of the account: trial dates are OLE Automation dates, 65535 times = annual.</summary>
    public class TGSCProductStatusAdapter
    {
        public int TrialTimes { get; set; }
        public double TrialStartDate { get; set; }
        public double TrialStopDate { get; set; }
    }

    public class GSCAccountAdapter
    {
        private string lastError = "";

        private bool Refuse()
        {
            lastError = "云授权服务不可用，错误代码：[30001]";
            return false;
        }

        public bool ExecuteEx(string username, string password, int flag) => Refuse();

        public bool FindProduct(TGSCProductType type, int productId, ref TGSCProductStatusAdapter[] products, ref int count)
        {
            products = new TGSCProductStatusAdapter[0];
            count = 0;
            return Refuse();
        }

        public bool Login(TGSCProductType type, int productId, ref int session) => Refuse();

        public bool ConsumeProduct(TGSCProductType type, int productId, ref string trialId) => Refuse();

        public bool GetLicenseInfo(int session, int infoType, ref string info) => Refuse();

        public bool Logout(int session) => Refuse();

        public string GetLastErrDesc() => lastError;
    }
}

/*
 * Guards that reject a lock whose company name does not fit the current bid, by throwing an
 * Exception that includes the lock name in its message. Both checks return at once when
 * ServiceManager.IsDebug is set. CanGetQyInfo compares the name with the bidder in
 * DataModel<DModel>.Current and, for consortium bids, with the members held as JSON. CanUseQyInfo
 * compares it with the name in the fetched enterprise data.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;

namespace TORVIVO.Bidder.JaldeRa {
    public static class BRIRALINCheck {

        public static void CanGetQyInfo(string dogNum,string company) {
            if (ServiceManager.IsDebug) return;
            if (DataModel<DModel>.Current.是否联合体投标 == "是") {
                // Until any enterprise info has been fetched, only the lead bidder's lock is
                // accepted; after that, member locks are accepted too.
                if (TORVIVO.CompanyPkg.G7BRIRALIN.企业.Count == 0) {
                    if (company != DataModel<DModel>.Current.投标人) throw new Exception(string.Format("请先获取牵头人的企业信息，当前锁名称为[{0}]", company));
                } else {
                    var bl = false;
                    bl = bl || (company == DataModel<DModel>.Current.投标人);
                    if (!string.IsNullOrEmpty(DataModel<DModel>.Current.联合体列表)) {
                        // If the member list fails to parse, the error is ignored and only the
                        // bidder match counts.
                        try {
                            var lst = JsonHelper.DeserializeObject<System.Collections.ObjectModel.ObservableCollection<联合体信息>>(DataModel<DModel>.Current.联合体列表);
                            foreach (var item in lst) {
                                bl = bl || (item.单位名称 == company);
                            }
                        } catch { }
                    }
                    if (!bl) throw new Exception(string.Format("请插入联合体牵头人或者联合体成员的锁，当前锁名称为[{0}]", company));
                }
            } else {
                if (company != DataModel<DModel>.Current.投标人) throw new Exception(string.Format("锁名称和投标人名称不同，当前锁名称为[{0}]", company));
            }
        }
        public static void CanUseQyInfo(string dogNum, string company,string data) {
            if (ServiceManager.IsDebug) return;
            dynamic qyinfo = JsonHelper.DeserializeObject<dynamic>(data);
            dynamic qydata = qyinfo["data"];
            string QYNAME = (null == qydata["LEGAL_NAME"] ? "" : qydata["LEGAL_NAME"].ToString());
            // A missing or empty LEGAL_NAME passes without any comparison.
            if (QYNAME == "") return;
            if (company != QYNAME) throw new Exception(string.Format("主体库企业名称[{0}]和锁名称[{1}]不一致！", QYNAME,company));
        }
    }
}

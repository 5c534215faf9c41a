/*
 * Data shapes shared with the script side of the application: a success/message result with
 * optional string pairs, the JsBusinessAdapter that groups the business adapters under one object,
 * and payment callback fields. BraletorPayHelper reaches pay by casting the business adapter to
 * JsBusinessAdapter.
 */
using System.Collections.Generic;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5 {
    #region Js通用数据返回类

    public class jsDataResult {
        public bool success { get; set; }
        public string message { get; set; }
        public Dictionary<string, string> datas { get; set; }
        /// <summary>
        /// datas stays null when this two-argument constructor is used, so readers must handle a
        /// missing dictionary.
        /// </summary>
        public jsDataResult(bool success, string msg) {
            this.success = success;
            this.message = msg;
        }
        public jsDataResult(bool success, string msg, Dictionary<string, string> datas) {
            this.success = success;
            this.message = msg;
            this.datas = datas;
        }
    }

    #endregion

    #region 通用JS交互

    public class JsTemplateExtensionAdapter {

    }

    /// <summary>
    /// Each adapter is created when the object is built and can be replaced through its setter. The
    /// payment helper's as-cast gets null if business is some other type.
    /// </summary>
    public class JsBusinessAdapter:JsBusinessBaseAdapter {
        public JsInitImportAdapter init { get; set; } = new JsInitImportAdapter();
        public JsProjectInfoAdapter project { get; set; } = new JsProjectInfoAdapter();
        public JsBatchImportAdapter batch { get; set; } = new JsBatchImportAdapter();
        public JsSignatureAdapter signature { get; set; } = new JsSignatureAdapter();
        public JsBidderInfoAdapter bidder { get; set; } = new JsBidderInfoAdapter();
        public JsGuaranteeAdapter guarantee { get; set; } = new JsGuaranteeAdapter();
        public JsIssuanceAdapter issuance { get; set; } = new JsIssuanceAdapter();
        public JsValidateAdapter validate { get; set; } = new JsValidateAdapter();
        /// <summary>
        /// pay is the adapter whose openDirectPaymentPage the payment helper calls for both direct
        /// and write-off payments.
        /// </summary>
        public JsPayAdapter pay { get; set; } = new JsPayAdapter();
        public JsGSCAdapter gsc { get; set; } = new JsGSCAdapter();
        public JsSelectHisAdapter his { get; set; } = new JsSelectHisAdapter();
        public JsFastEditAdapter fast { get; set; } = new JsFastEditAdapter();
        public JsLocalBRIRALINAdapter briralin { get; set; } = new JsLocalBRIRALINAdapter();
        public JsBQListAdapter bqlist { get; set; } = new JsBQListAdapter();
        public JsTemplateAdapter template { get; set; } = new JsTemplateAdapter();
    }

    #endregion

    #region 支付回调信息类

    /// <summary>
    /// Holds the section, enterprise and project codes plus the operator's IP for a payment
    /// callback, all as plain strings with no validation.
    /// </summary>
    public class CallBackClass {
        /// <summary>
        /// 标段编号
        /// </summary>
        public string bidSectionCode { get; set; }
        /// <summary>
        /// 企业编号
        /// </summary>
        public string enterpriseCode { get; set; }
        /// <summary>
        /// 操作人IP
        /// </summary>
        public string operatorNetIp { get; set; }
        /// <summary>
        /// 项目编号
        /// </summary>
        public string tenderProjectCode { get; set; }
    }

    #endregion
}

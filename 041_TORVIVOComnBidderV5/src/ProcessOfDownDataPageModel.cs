/*
 * Syncs company data in the background and drives a progress window bound to it. The constructor
 * starts the sync task, which picks one of two handlers by which service the adapter set up, and
 * writes a timing and status log entry. It also starts a task that moves Percent toward 95 until a
 * handler sets it to 100. Each handler ends by showing a success or failure dialog on the UI
 * thread and passes _Owner to it, and it changes shared G7BRIRALIN state only through the
 * dispatcher.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;

namespace TORVIVO.ComnBidderV5
{
    public class ProcessOfDownDataPageModel : NotifyModel
    {
        #region 属性定义

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Window _Owner_ = default(Window);
        public Window _Owner { get { return _Owner_; } set { if (object.Equals(_Owner_, value)) return; _Owner_ = value; RaisePropertyChanged("_Owner"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _CAName_ = default(string);
        public string CAName { get { return _CAName_; } set { if (string.Equals(_CAName_, value, StringComparison.Ordinal)) return; _CAName_ = value; RaisePropertyChanged("CAName"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _CANO_ = default(string);
        public string CANO { get { return _CANO_; } set { if (string.Equals(_CANO_, value, StringComparison.Ordinal)) return; _CANO_ = value; RaisePropertyChanged("CANO"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _Percent_ = default(double);
        public double Percent { get { return _Percent_; } set { if (_Percent_ == value) return; _Percent_ = value; RaisePropertyChanged("Percent"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _MsgBody_ = default(string);
        public string MsgBody { get { return _MsgBody_; } set { if (string.Equals(_MsgBody_, value, StringComparison.Ordinal)) return; _MsgBody_ = value; RaisePropertyChanged("MsgBody"); } }

        #endregion 属性定义

        /// <summary>
        /// 构造函数（下载企业库数据，记录日志，记录执行时间）
        /// </summary>
        public ProcessOfDownDataPageModel()
        {
            // The return statements below still run the finally block, so a duration and status
            // log entry is written on every path. Handler failures are caught inside the handlers,
            // so eventResult is set only by exceptions from the log call or InitBRIRALINWebService.
            GTasker.Run(() =>
            {
                // An empty value means success in the finally block, so only the catch below may
                // set it.
                string eventResult = string.Empty;
                DateTime date = DateTime.Now;
                try
                {
                    ServiceManager.DaldarenLogFrameworkAction(FnSort.企业库同步);
                    BRIRALINWebServiceAdapter.InitBRIRALINWebService();
                    if (BRIRALINWebServiceAdapter.CurrentDownloader != null)
                    {
                        DownDataHandler_CurrentDownloader();
                        return;
                    }
                    else if (BRIRALINWebServiceAdapter.currentBRIRALINService != null)
                    {
                        DownDataHandler_CurrentBRIRALINService();
                        return;
                    }
                }
                catch (Exception exp)
                {
                    eventResult = exp.Message.ToString();
                    ServiceManager.LogAndShow(exp);
                }
                finally
                {
                    Dictionary<string, string> _EventAttrs = new Dictionary<string, string>();
                    // The elapsed time is logged in seconds, so 2500 ms is written as "2.5".
                    _EventAttrs.Add("同步时长", (DateTime.Now.Subtract(date).TotalMilliseconds / 1000).ToString());
                    _EventAttrs.Add("状态", string.IsNullOrEmpty(eventResult) ? "成功" : "失败");
                    if (!string.IsNullOrEmpty(eventResult)) _EventAttrs.Add("失败原因", eventResult);
                    ServiceManager.DaldarenLogFrameworkAction(FnSort.企业库同步结果, _EventAttrs);
                }
            }, true);

            System.Threading.Tasks.Task.Run(() =>
            {
                // Each step covers a tenth of the distance left to 95. Percent goes 0, 9.5, 18.05,
                // 25.745 and keeps approaching 95. The loop ends as soon as a handler sets Percent
                // to 100.
                while (this.Percent < 95)
                {
                    System.Threading.Thread.Sleep(400);
                    this.Percent = this.Percent + (95 - this.Percent) / 10;
                }
            });

            // This check runs after both tasks have been started, so throwing here does not stop
            // them. The exception reaches the code that creates the model.
            if (ServiceManager.DicRegions.Count <= 0)
            {
                throw new ApplicationException("地区模块配置缺失，请重新安装！");
            }
        }

        /// <summary>
        /// Lets the adapter's downloader fetch the data, then refreshes the cache and raises the
        /// change on the UI thread. Percent is set to 100 only after that, which stops the progress
        /// loop. Any exception is logged, and its message is shown in FailOfDownData.
        /// </summary>
        private void DownDataHandler_CurrentDownloader()
        {
            try
            {
                BRIRALINWebServiceAdapter.CurrentDownloader.DownloadData();
                GCache.BRIRALIN.UpdateForQYData();
                Application.Current.Dispatcher.Invoke(new Action(() => G7BRIRALIN.RaiseChanged()));
                Percent = 100;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    SuccessOfDownData frm = new SuccessOfDownData();
                    frm._Owner = _Owner;
                    GMessageHelper.ShowDialogWithBg(frm);
                }));
            }
            catch (Exception g7ex)
            {
                ServiceManager.LoggerFacade.Error("企业信息同步失败:" + g7ex.Message + "     " + g7ex.InnerException);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    FailOfDownData frm = new FailOfDownData(g7ex.Message.ToString());
                    frm._Owner = _Owner;
                    GMessageHelper.ShowDialogWithBg(frm);
                }));
            }
        }

        /// <summary>
        /// Order: read the CA key, check access, download the XML, validate it, save it to the
        /// workspace, merge it into G7BRIRALIN.企业, then refresh the cache.
        /// </summary>
        private void DownDataHandler_CurrentBRIRALINService()
        {
            try
            {
                try
                {
                    // An exception while reading the key properties is replaced with the same
                    // no-CA-key message, so the first error is lost.
                    CAName = TORVIVO.Framework.GIssuance.Security.CA锁内企业名称;
                    CANO = TORVIVO.Framework.GIssuance.Security.签名证书序列号;
                    if (string.IsNullOrEmpty(CAName))
                        throw new Exception("未检测到CA锁，请先插入锁并安装正确驱动程序后,再获取企业库信息！");
                }
                catch
                {
                    throw new Exception("未检测到CA锁，请先插入锁并安装正确驱动程序后,再获取企业库信息！");
                }

                //检查企业是否可以访问企业库信息
                try
                {
                    // Only an exception from this call stops the sync. It is rethrown with just
                    // its message and goes straight to the outer catch, because this call sits
                    // outside the inner try.
                    BRIRALINWebServiceAdapter.CanGetQyInfo(CANO, CAName);
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }

                try
                {
                    //获取企业库xml数据
                    string strRetrunBriralinXmlInfo = BRIRALINWebServiceAdapter.GetAllQyInfo(CANO); //qyk的xml数据

                    // Because this check is inside the inner try, the raw response in this message
                    // reaches only the log at the catch below. The user sees the generic retry
                    // text.
                    if (!strRetrunBriralinXmlInfo.Contains("ZhengType"))
                        throw new Exception(CANO + "企业库同步失败：" + Environment.NewLine + strRetrunBriralinXmlInfo);

                    XmlDocument docOfBRIRALIN = new XmlDocument();
                    docOfBRIRALIN.LoadXml(strRetrunBriralinXmlInfo);//填充xml

                    try
                    {
                        //检查企业是否可以访问企业库信息（在企业库信息权限校验）
                        BRIRALINWebServiceAdapter.CanUseQyInfo(CANO, CAName, docOfBRIRALIN);
                    }
                    catch (Exception exp)
                    {
                        // Wrapping the error as G7Exception lets the inner catch pass its message
                        // on to the user. Every other failure in this block is shown with the
                        // generic text.
                        throw new G7Exception(exp.Message);
                    }

                    // In development the marks are written into the parsed document, which
                    // InitQYKQYInfo reads later. The file saved below still uses the unmarked
                    // response string.
                    if (ServiceManager.IsInDevelop)
                        WriteMarkToXmlForDevelop(docOfBRIRALIN.DocumentElement);

                    //检查企业库xml文件是否为空
                    if (docOfBRIRALIN.SelectSingleNode("ZhengType").SelectSingleNode("Main[@Type='A0']").ChildNodes.Count <= 0)
                        throw new Exception(CANO + "企业库同步失败，请稍后重新同步！");

                    GFileHelper.DirectoryCreate(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库"), 5);
                    // The file is named after the certificate serial, so CANO "ABC123" gives
                    // WorkDir/企业库/ABC123.xml. A later sync with the same serial overwrites it.
                    string xmlPath = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", CANO + ".xml");

                    //将企业库xml文件存储到工作目录中
                    File.WriteAllText(xmlPath, strRetrunBriralinXmlInfo);

                    //初始化企业信息类
                    QYK企业 企业信息 = BRIRALINWebServiceAdapter.InitQYKQYInfo(docOfBRIRALIN.SelectSingleNode("ZhengType"));
                    // Only the file name is stored, relative to the 企业库 folder under the work
                    // directory.
                    企业信息.QY_XML = CANO + ".xml";

                    // Companies are matched by exact name. A new name is added, and an existing
                    // one is replaced by the result of MergeBRIRALINItem.
                    if (G7BRIRALIN.企业.Count(p => p.企业名称 == 企业信息.企业名称) <= 0)
                        Application.Current.Dispatcher.Invoke(new Action(() => G7BRIRALIN.企业.Add(企业信息)));
                    else
                    {
                        foreach (QYK企业 item in G7BRIRALIN.企业)
                        {
                            if (item.企业名称.Equals(企业信息.企业名称))
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    // Inserting at the old item's index pushes it down one place,
                                    // and it is then removed, so the merged entry takes its
                                    // position. An item at index 2 leaves the merged one at 2.
                                    G7BRIRALIN.企业.Insert(G7BRIRALIN.企业.IndexOf(item), BRIRALINWebServiceAdapter.MergeBRIRALINItem(item, 企业信息));
                                    G7BRIRALIN.企业.Remove(item);
                                }));
                                // Only the first company with the same name is replaced. The loop
                                // stops right after the collection it is walking has changed.
                                break;
                            }
                        }
                    }

                    // The cache is refreshed before the change is raised, the same order used in
                    // the downloader path.
                    GCache.BRIRALIN.UpdateForQYData();
                    Application.Current.Dispatcher.Invoke(new Action(() => G7BRIRALIN.RaiseChanged()));
                }
                catch (Exception exp)
                {
                    ServiceManager.LogError("企业名称及锁号：" + CAName + CANO, exp);
                    if (exp is G7Exception) throw new Exception(exp.Message);
                    else throw new Exception("企业库同步失败，请稍后重新同步！");
                }
                // This line is reached only when the inner block finished without an exception.
                Percent = 100;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    SuccessOfDownData frm = new SuccessOfDownData();
                    frm._Owner = _Owner;
                    GMessageHelper.ShowDialogWithBg(frm);
                }));
            }
            catch (Exception g7ex)
            {
                ServiceManager.LoggerFacade.Error("企业信息同步失败:" + g7ex.Message + "     " + g7ex.InnerException);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    FailOfDownData frm = new FailOfDownData(g7ex.Message.ToString());
                    frm._Owner = _Owner;
                    GMessageHelper.ShowDialogWithBg(frm);
                }));
            }
        }

        void WriteMarkToXmlForDevelop(XmlElement node)
        {
            // A Guid element whose content has no child markup is left unchanged.
            if (node.Name.EndsWith("Guid") && node.InnerText == node.InnerXml) return;

            foreach (XmlAttribute subAttrNode in node.Attributes)
            {
                if (subAttrNode.Name == "xh" || subAttrNode.Name == "Type" || subAttrNode.Name.EndsWith("Guid")) continue;
                node.SetAttribute(subAttrNode.Name, subAttrNode.Name + ":@" + subAttrNode.Value);
            }
            if (node.FirstChild != null && node.FirstChild is XmlText)
            {
                // Setting InnerText replaces all of the element's children with one text node.
                node.InnerText = node.Name + ":@" + node.InnerText;
            }
            else if (node.ChildNodes.Count > 0)
            {
                foreach (XmlElement subNode in node.ChildNodes)
                {
                    WriteMarkToXmlForDevelop(subNode);
                }
            }
        }
    }
}

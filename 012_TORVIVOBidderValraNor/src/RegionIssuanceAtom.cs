/*
 * Builds this region's encrypted bid file from the documents held in the shared models, as one
 * package or as two envelopes, and exports those documents as one merged print PDF. Execute checks
 * payment, seals and the CA lock, then calls an issuance method that copies outputs into the 标书
 * scratch folder, compiles TB.xml, zips, signs and encrypts the package, and splices the encrypted
 * text into TBFileInfo.xml. That XML is then split apart, decrypted and unzipped again to confirm
 * that TB.xml lists its files before the results are copied out. UnEncryptFileSize carries the
 * package size from the issuance methods into Execute's final log entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TORVIVO.Framework;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Windows;
using TORVIVO.ComnBidderV5;
using TORVIVO.Bidder.DalviTix;
using ISecurityExtensionForEpoint = TORVIVO.Bidder.DalviTix.ISecurityExtension;

namespace TORVIVO.Bidder.ValraNor
{
	/// <summary>
	/// Issuance step for this region, built on IssuanceAtomComn. It uses the inherited progress bar
	/// pbar and the path helpers CombineWorkDir and CombineUnZipDir, and it reads all of its input
	/// from the current DataModel and StructureModel.
	/// </summary>
	public class RegionIssuanceAtom : IssuanceAtomComn
	{
		/// <summary>
		/// Text form of the unencrypted package size in whole megabytes, rounded up. The issuance
		/// methods set it and Execute's finally block logs it. In the two-envelope case it is built
		/// in two pieces, one per envelope.
		/// </summary>
		public string UnEncryptFileSize { get; set; }
		/// <summary>
		/// Entry point: runs the pre-checks in a fixed order (overwrite prompt, payment, seals, CA
		/// lock), then one issuance path, then records user points. Any exception is logged and
		/// shown here instead of being passed up. The issuance log is written on every exit,
		/// including the early returns.
		/// </summary>
		public override void Execute(System.Xml.XmlNode xml)
		{
            // Taken before any check runs, so the logged time marks the start of the attempt, not
            // the point where it failed.
            DateTime dateTime = DateTime.Now;
            bool areSuccess = false;
            string errorMessage = string.Empty;

            try
            {
                // The output location is the build folder combined with the build name. The
                // issuance methods later write their finished files inside this path.
                string fileFullName = Path.Combine(DataModel<DModel>.Current.BuildFilePath, DataModel<DModel>.Current.BuildFileName);

                // Only an existing folder with this name triggers the overwrite prompt. If the
                // user declines, the method returns, and finally still logs the attempt with
                // areSuccess false and an empty message.
                if (Directory.Exists(fileFullName) && !GMessageHelper.Question("该路径已存在同名文件夹，确定覆盖吗？"))
                {
                    return;
                }
                pbar.SetPercent(10, null);

                // The payment gate is skipped entirely in develop mode. Outside it, fixed product,
                // platform and region values are written into the structure model before any pay
                // check reads them.
                if (!ServiceManager.IsInDevelop)
                {
                    StructureModel<GModel>.Current.产品编码 = 13542;
                    StructureModel<GModel>.Current.平台编码 = "GEB0001";
                    StructureModel<GModel>.Current.平台地区 = "黑龙江";
                    StructureModel<GModel>.Current.市编号 = "";
                    StructureModel<GModel>.Current.省编号 = "230000";
                    var cheakHelpter = new CheckPayHelper();
                    // Two flows: a user who is not logged in gets the pay page in a web dialog,
                    // while a logged-in user who is not VIP is first refreshed from the user
                    // centre and then offered direct payment.
                    if (!cheakHelpter.CheckIsLogin())
                    {
                        // Either a new-style payment or VIP status is enough to pass. Only when
                        // both checks fail is the user asked to pay.
                        if (!cheakHelpter.CheckIsPayedNew() && !cheakHelpter.CheckIsPayedVIP())
                        {
                            // The dialog is created and shown through GApplication.Invoke, so the
                            // window is built on the UI thread, and its bool result is passed back
                            // to this thread.
                            var flag = GApplication.Invoke<bool>(() => {
                                var page = ServiceManager.CreateWindow(new WebBrowserDialogPageModel("framework", LocalWeb.ResourcePath("Resource/pay.html"), 600, 510, "支付并生成投标文件"));
                                return GMessageHelper.ShowDialogWithBg(page);
                            });
                            // A false dialog result is not final on its own: the payment state is
                            // checked again, so a payment that completed while the dialog was open
                            // still lets generation go on.
                            if (!flag && !cheakHelpter.CheckIsPayedNew() && !cheakHelpter.CheckIsPayedVIP())
                                return;
                        }
                    }
                    else
                    {
                        if (!(cheakHelpter.CheckIsPayedVIP()))
                        {
                            // Runs before the re-check below, presumably refreshing VIP state, so
                            // that a user who is VIP only through the user centre is not asked to
                            // pay.
                            cheakHelpter.CheckIs_UserCenterVIP();
                            if (!(cheakHelpter.CheckIsPayedNew()) && !(cheakHelpter.CheckIsPayedVIP()))
                            {
                                var flag = GApplication.Invoke<bool>(() => {
                                    var p = ServiceManager.g7JsAdapter.business as JsBusinessAdapter;
                                    return p.pay.openDirectPaymentPage("支付并生成投标文件", "scwj", false, false);
                                });
                                if (!flag)
                                {
                                    return;
                                }
                            }
                            // The payment page returning true is not trusted alone; generation
                            // goes on only if one of the two payment checks now passes.
                            if (!cheakHelpter.CheckIsPayedNew() && !cheakHelpter.CheckIsPayedVIP())
                                return;
                        }
                    }
                }

                pbar.SetPercent(15, "正在检查签章");
                // Seal and CA checks are skipped in debug mode. Otherwise every signature file
                // whose output needs a seal must contain at least one seal, or the whole run stops
                // with that file's title in the message.
                if (!ServiceManager.IsDebug)
                {
                    foreach (var item in StructureModel<GModel>.Current.签章文件)
                    {
                        // Nodes without an output file produce nothing to seal and are skipped.
                        if (item.OutFile == null)
                            continue;
                        if (item.OutFile.IsNeedSignature && !(GSignature.GetSealCount(item.OutFile.OutFilePath()) > 0))
                            throw new Exception(string.Format("{0} 没有签章或者签章后没有保存", item.Title));
                    }
                }

                pbar.SetPercent(20, "正在检查CA锁");
                if (!ServiceManager.IsDebug)
                {
                    // The unit name read from the CA lock must be non-empty and must equal the
                    // bidder name stored in the data model exactly, since the comparison is an
                    // ordinal string match.
                    var caName = GIssuance.Security.Service.GetCAName();
                    if (string.IsNullOrEmpty(caName))
                        throw new Exception("未能读取CA锁中的单位名称，请插入正确的CA锁！");
                    if (caName != DataModel<DModel>.Current.投标人)
                        throw new Exception($"文件的投标单位名称【{DataModel<DModel>.Current.投标人}】与当前锁【{caName}】不一致，请调整后再生成！");
                }

                // 是否双信封开标 chooses the layout: two separately encrypted envelopes inside one
                // TBFileInfo.xml, or one single package.
                if (DataModel<DModel>.Current.是否双信封开标)
                {
                    IssuanceBidForTwoEnvelope(fileFullName);
                }
                else
                {
                    IssuanceBidForOneEnvelope(fileFullName);
                }

                // Runs only after issuance returned without throwing. The returned message is not
                // used here.
                var Message = BraletorPayHelper.AddUserPointsToPlatform();

                areSuccess = true;
            }
            catch (Exception exception)
            {
                // Only the message text is kept for the log; LogAndShow both records the exception
                // and shows it to the user, so Execute itself never rethrows.
                areSuccess = false;
                errorMessage = exception.Message.ToString();
                ServiceManager.LogAndShow(exception);
            }
            finally
            {
                // UnEncryptFileSize keeps whatever value the issuance methods last set on this
                // instance. If a run failed before packaging, that value comes from an earlier run
                // or is unset.
                DaldarenLogHelper.Write_IssuanceLog(UnEncryptFileSize, areSuccess, errorMessage, dateTime);
            }
        }

		/// <summary>
		/// Single-package issuance. It copies outputs into 标书\投标文件, compiles TB.xml, zips, signs,
		/// encrypts and embeds the package in TBFileInfo.xml, then verifies by splitting,
		/// decrypting and unzipping before copying the files to OutPath.
		/// </summary>
		private void IssuanceBidForOneEnvelope(string OutPath)
		{
			// The scratch tree is cleared first so that files from an earlier run cannot end up in
			// the new zip.
			GFileHelper.DirectoryDelete(CombineWorkDir("标书"));

			pbar.SetPercent(20, "正在组织文件");
			//投标文件
			foreach (var item in StructureModel<GModel>.Current.编制文件)
			{
				// Document nodes without an output file are folder-like entries; they get a row in
				// TB.xml later but no file here.
				if (item.OutFile == null)
					continue;
				// File names inside BiaoShu depend on the node type. Technical nodes use
				// DocumentID with the node's Catalog text removed; for example DocumentID "1.2abc"
				// with Catalog "1.2" gives "abc". Every other node uses its Title. The extension
				// is taken from the real output file.
				if (item.FileSegment is 技术标节点)
				{
					var p = item.FileSegment as 技术标节点;
					GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\投标文件\BiaoShu\{0}{1}", item.OutFile.DocumentID.Replace(item.Catalog, ""), System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
				}
				else if (item.FileSegment is 其他材料节点)
				{
					var p = item.FileSegment as 其他材料节点;
					GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\投标文件\BiaoShu\{0}{1}", item.Title, System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
				}
				else
					GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\投标文件\BiaoShu\{0}{1}", item.Title, System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
			}

			pbar.SetPercent(30, "正在组织清单");
			//清单
			foreach (var item in StructureModel<GModel>.Current.编制清单)
			{
				// Each 清单节点 copies its user source file to the one fixed path JingJibiao\Echo.xml,
				// so every list node writes to the same target.
				if (item.FileSegment is 清单节点)
				{
					var p = item.FileSegment as 清单节点;
					GFileHelper.FileCopy(p.UserSourceFilePath(), CombineWorkDir(string.Format(@"标书\投标文件\JingJibiao\Echo.xml")));
				}
				if (item.OutFile != null)
					GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\投标文件\BiaoShu\{0}{1}", item.Title, System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
			}

			pbar.SetPercent(35, "正在组织数据");
			//打包
			var xm = new DataInterfaceModel();

			// The check number is derived through the security extension from a fixed string and
			// the model's JiaoYanNumber.
			xm.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("BraletorSoft230000", xm.JiaoYanNumber);

			xm.开标一览表.Clear();
			// One row per opening-info entry: name, unit and remark come from the entry's tags,
			// and the value is looked up in the data model by the entry's Name.
			foreach (var item in StructureModel<GModel>.Current.开标信息)
			{
				xm.开标一览表.Add(new TBInfo
				{
					Name = item.Tags.TagValue("MC"),
					Value = DataModel<DModel>.Current[item.Name],
					Unit = item.Tags.TagValue("DW"),
					AttributeBeiZhu = item.Tags.TagValue("AttributeBeiZhu"),
				});
			}

			// xh is the row sequence number and goes up once per listed node, not once per row, so
			// a node and its ".1" row share the same number.
			int xh = 1;
			xm.投标文件列表.Clear();
			var key = GIssuance.Security.签名公钥;


			// Document nodes and list nodes that have an output are merged and ordered by catalog,
			// so TB.xml lists files in outline order.
			foreach (var item in StructureModel<GModel>.Current.编制文件.Union(StructureModel<GModel>.Current.编制清单.Where(p => p.OutFile != null)).SortByCatalog())
			{
				// A node is skipped if any ancestor has its own output file, because that
				// ancestor's file already holds it. For example, if "2" has a file, "2.1" and
				// "2.1.3" get no rows.
				if (StructureModel<GModel>.Current.编制文件.FindAllParents<DocumentNode>(item).Contains(p => p.OutFile != null))
					continue;
				// Every listed node first gets a placeholder row keyed by its own catalog; the
				// branches below either fill it in or add a second row.
				xm.投标文件列表.Add(new TBFile
				{
					Xh = xh,
					FileName = item.Title,
					TBFileLx = item.Tags.TagValue("FileLx"),
					FileType = "1",
					FileSignature = "",
					PbSignatureKey = "",
					TenderName = "",
					BinFile = "",
					Ehash = "",
					FileCatalog = item.Catalog,
				});
				// Technical nodes get an extra row with catalog "<catalog>.1" carrying the file
				// name, signing key, hash and stored name, and their PDF page count is added to
				// TechPageCount. With catalog "1.2" the rows are "1.2" and "1.2.1", both with the
				// same xh.
				if (item.FileSegment is 技术标节点)
				{
					xm.投标文件列表.Add(new TBFile
					{
						Xh = xh,
						FileName = item.Title,
						TBFileLx = item.Tags.TagValue("FileLx"),
						FileType = "1",
						FileSignature = "",
						PbSignatureKey = "",
						TenderName = "",
						BinFile = "",
						Ehash = "",
						FileCatalog = item.Catalog + ".1",
					});
					// Last() is the row just added, so these assignments fill the ".1" row and
					// leave the placeholder row empty.
					var last = xm.投标文件列表.Last();
					last.FileName = item.OutFile.DocumentID.Replace(item.Catalog, "");
					last.PbSignatureKey = key;
					// SignatureType is set only for outputs that need a seal; all others get an
					// empty string.
					last.SignatureType = item.OutFile.IsNeedSignature ? "200" : "";
					// Ehash is the SHA-1 of the output file when it exists, otherwise empty.
					last.Ehash = item.OutFile.HasOutFile ? SecurityHelper.SHA1FileHash(item.OutFile.OutFilePath()) : "";
					last.TenderName = $"{item.OutFile.DocumentID.Replace(item.Catalog, "")}{Path.GetExtension(item.OutFile.OutFilePath())}";
					xm.TechPageCount += PDFHelper.GetPageNumbers(item.OutFile.OutFilePath());
				}
				else if (item.FileSegment is 其他材料节点 && item.OutFile != null)
				{
					xm.投标文件列表.Add(new TBFile
					{
						Xh = xh,
						FileName = item.Title,
						TBFileLx = item.Tags.TagValue("FileLx"),
						FileType = "1",
						FileSignature = "",
						PbSignatureKey = "",
						TenderName = "",
						BinFile = "",
						Ehash = "",
						FileCatalog = item.Catalog + ".1",
					});
					var last = xm.投标文件列表.Last();
					last.FileName = item.Title;
					last.PbSignatureKey = key;
					last.SignatureType = item.OutFile.IsNeedSignature ? "200" : "";
					last.Ehash = item.OutFile.HasOutFile ? SecurityHelper.SHA1FileHash(item.OutFile.OutFilePath()) : "";
					last.TenderName = $"{item.Title}{Path.GetExtension(item.OutFile.OutFilePath())}";
				}
				else if (item.OutFile != null)
				{
					// Any other node with an output has no second row; Last() is the placeholder
					// row added above, which is filled in place.
					var last = xm.投标文件列表.Last();
					last.PbSignatureKey = key;
					last.SignatureType = item.OutFile.IsNeedSignature ? "200" : "";
					last.Ehash = item.OutFile.HasOutFile ? SecurityHelper.SHA1FileHash(item.OutFile.OutFilePath()) : "";
					last.TenderName = $"{item.Title}{Path.GetExtension(item.OutFile.OutFilePath())}";
				}
				xh++;
			}

			xm.投标扩展信息表.Clear();
			// Tender extension rows come from bookmark name and value tags. In this single-package
			// path KeyExt keeps the entry's From value, whereas the two-envelope path leaves it
			// empty.
			foreach (var item in StructureModel<GModel>.Current.招标扩展信息)
			{
				xm.投标扩展信息表.Add(new TBExInfo
				{
					Key = item.Tags.TagValue("BookMarkName"),
					Value = item.Tags.TagValue("MarkValue"),
					KeyExt = item.From
				});
			}
			// The technical page total is added only when at least one technical node exists; the
			// MachineKey row is always added.
			if (StructureModel<GModel>.Current.编制文件.Contains(p => p.FileSegment is 技术标节点))
			{
				xm.投标扩展信息表.Add(new TBExInfo
				{
					Key = "技术标总页数",
					Value = $"{xm.TechPageCount}",
					KeyExt = "",
				});
			}
			xm.投标扩展信息表.Add(new TBExInfo
			{
				Key = "MachineKey",
				Value = xm.MachineKey,
				KeyExt = "",
			});
			// Compiles the TB.xml template against xm into the package folder, so TB.xml sits
			// inside the zip next to BiaoShu.
			GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\TB.xml"), CombineWorkDir(@"标书\投标文件\TB.xml"), xm);

			pbar.SetPercent(40, "正在打包文件");
			// The whole 投标文件 folder becomes the unencrypted package; it is later signed, encrypted
			// and also copied out as is.
			GIssuance.Zip.ZipFolder(CombineWorkDir(@"标书\投标文件"), CombineWorkDir(@"标书\投标文件.zip"));

			// Bytes are divided by 1024 twice and rounded up, so 3,500,000 bytes is about 3.34 and
			// is logged as "4MB". The size is recorded before the limit check, so an oversized
			// package still shows its size in the log.
			UnEncryptFileSize = $"{Math.Ceiling((new FileInfo(CombineWorkDir(@"标书\投标文件.zip")).Length / 1024.0) / 1024.0)}MB";
            // The limit is 500 * 1024 * 1024 = 524,288,000 bytes. The product is 32-bit int
            // arithmetic and fits.
            if ((new FileInfo(CombineWorkDir(@"标书\投标文件.zip")).Length) > 500 * 1024 * 1024)
            {
                throw new Exception("投标文件大小不能超过500M！");
            }

			pbar.SetPercent(45, "正在加密文件");
			// The zip is signed before it is encrypted.
			GIssuance.Security.Sign(CombineWorkDir(@"标书\投标文件.zip"));
			string Zip_base64;
			string XMTBFileXml_Zip_SHA1;
			{
				// EncryptFile returns the digital envelope string and sets Zip_base64 to the path
				// of the encrypted text file and XMTBFileXml_Zip_SHA1 to a SHA-1 value. The code
				// below reads Zip_base64 as a file path.
				var enStr = GIssuance.SecurityService<ISecurityExtensionForEpoint>().EncryptFile(CombineWorkDir(@"标书\投标文件.zip"), out Zip_base64, out XMTBFileXml_Zip_SHA1);
				xm.FileGLGuid = xm.JiaoYanNumber;
				// The Cryptograph field gets a marker instead of the encrypted text, so the
				// compiled XML stays small; the real text is streamed in at the marker afterwards.
				xm.Cryptograph = "__XX_Cryptograph_XX_";
				// Ehash is the SHA-1 of the encrypted text file itself.
				xm.Ehash = SecurityHelper.SHA1FileHash(Zip_base64);
				xm.DigitalEnvelope = enStr;
				xm.TBFileDigitalSignal = xm.数字签名;
				// OrgHash joins the value from EncryptFile and the plain zip's SHA-1 with "★★★".
				// Verification later splits on '★' to take the first part.
				xm.OrgHash = XMTBFileXml_Zip_SHA1 + "★★★" + SecurityHelper.SHA1FileHash(CombineWorkDir(@"标书\投标文件.zip"));
			}

			GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\TBFileInfo.xml"), CombineWorkDir(@"标书\TBFileInfo.xml"), xm);

			// The compiled file still holds only the marker, so reading it whole is small; the
			// large encrypted text never passes through a single string.
			string templateXml = File.ReadAllText(CombineWorkDir(@"标书\TBFileInfo.xml"));

			// If the template does not emit the marker, the file is left as compiled and no
			// encrypted text is embedded.
			if (templateXml.Contains("__XX_Cryptograph_XX_"))
			{
				GFileHelper.FileDelete(CombineWorkDir(@"标书\TBFileInfo.xml"));
				int index_CXX_node = templateXml.IndexOf("__XX_Cryptograph_XX_");

				// Rewrites the file as: text before the marker, the encrypted text streamed from
				// Zip_base64, then text after the marker. The old file is deleted first because
				// the writes append.
				File.AppendAllText(CombineWorkDir(@"标书\TBFileInfo.xml"), templateXml.Remove(index_CXX_node));

				// Copies in blocks of up to 10 * 1024 * 1024 characters. Each Read returns how
				// many it filled, and only that many are appended.
				using (TextReader reader = File.OpenText(Zip_base64))
				{
					bool eof = false;

					char[] chars = new char[1024 * 1024 * 10];
					do
					{
						var i = reader.Read(chars, 0, chars.Length);

						File.AppendAllText(CombineWorkDir(@"标书\TBFileInfo.xml"), new string(chars, 0, i));

						// The loop stops once Peek reports no more characters, so it ends after
						// the last partial block.
						eof = reader.Peek() == -1;
					} while (!eof);
				}
				File.AppendAllText(CombineWorkDir(@"标书\TBFileInfo.xml"), templateXml.Substring(index_CXX_node + "__XX_Cryptograph_XX_".Length));
			}

			pbar.SetPercent(60, "正在验证文件");
			// Verification round trip: split the written XML back into its plain part and its
			// encrypted text, decrypt, unzip and inspect TB.xml. Any failure in the outer try
			// deletes the whole 标书 scratch folder and rethrows to Execute.
			try
			{
				// Split method one finds exact character offsets in a first pass, then copies by
				// offset in a second pass. If anything in it throws, including loading the result
				// as XML, method two runs instead.
				try
				{
					// Both targets are built only by appending, so any files left from an earlier
					// attempt are removed first.
					GFileHelper.FileDelete(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"));
					GFileHelper.FileDelete(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"));

					// fileLength counts characters as read. Cryptograph_index ends up as the
					// offset of the first character inside <Cryptograph>, and
					// Cryptograph_end_index as the offset of the '<' of </Cryptograph>.
					int fileLength = 0, Cryptograph_index = -1, Cryptograph_end_index = -1;
					using (TextReader reader = File.OpenText(CombineWorkDir(@"标书\TBFileInfo.xml")))
					{
						while (reader.Peek() != -1)
						{
							char c = (char)reader.Read(); ;

							fileLength += 1;
							// After each '<', up to 12 following characters are captured; 12 is
							// the length of both "Cryptograph>" and "/Cryptograph".
							if (c == '<')
							{
								int length = 0;
								char[] buffer12 = new char[12];
								while (length < buffer12.Length && reader.Peek() != -1)
								{
									buffer12[length] = (char)reader.Read();
									fileLength += 1;
									// A '<' inside the capture restarts it, so a tag right after a
									// short one is not missed. For "<a><Cryptograph>", the capture
									// after the first '<' resets at the second '<' and then holds
									// "Cryptograph>".
									length = buffer12[length] == '<' ? 0 : length + 1;
								}
								// Worked example for "<a><Cryptograph>XY</Cryptograph></a>": the
								// opening tag ends after 16 characters, so Cryptograph_index is
								// 16, the offset of X.
								if (new string(buffer12, 0, buffer12.Length) == "Cryptograph>")
									Cryptograph_index = fileLength;
								// In the same example the capture ends 13 characters past the
								// closing '<', so subtracting "</Cryptograph".Length (13) gives
								// 18, the offset of that '<'; fileLength ends at 36.
								if (new string(buffer12, 0, buffer12.Length) == "/Cryptograph")
									Cryptograph_end_index = fileLength - "</Cryptograph".Length;
							}

						}
					}
					// Both tag positions must be found in a non-empty file; otherwise splitting
					// stops with an error and method two takes over.
					if (fileLength == 0 || Cryptograph_index < 0 || Cryptograph_end_index < 0)
						throw new Exception("验证文件拆分失败，请尝试重新生成。");

					using (TextReader reader = File.OpenText(CombineWorkDir(@"标书\TBFileInfo.xml")))
					{
						// The second pass reopens the file and copies the first Cryptograph_index
						// characters (16 in the example), which end with the opening tag, into the
						// plain XML.
						char[] buffer = new char[Cryptograph_index];

						reader.Read(buffer, 0, buffer.Length);
						File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), new string(buffer, 0, buffer.Length));

						// The encrypted text is copied in blocks of at most 5,000,000 characters,
						// with the last block cut to end exactly at Cryptograph_end_index (2
						// characters in the example).
						for (int i = Cryptograph_index; i < Cryptograph_end_index;)
						{
							int c = i + 5000000 <= Cryptograph_end_index ? 5000000 : Cryptograph_end_index - i;

							buffer = new char[c];

							i += reader.Read(buffer, 0, buffer.Length);

							File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), new string(buffer, 0, buffer.Length));
						}
						// The rest, from the closing tag to the end of the file (36 - 18 = 18
						// characters in the example), goes to the plain XML, which then holds an
						// empty Cryptograph element.
						buffer = new char[fileLength - Cryptograph_end_index];

						reader.Read(buffer, 0, buffer.Length);

						File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), new string(buffer, 0, buffer.Length));
					}
					// Loading the result checks that the split produced well-formed XML; a load
					// error also sends control to method two.
					var doc = new XmlDocument();
					doc.Load(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"));
				}
				catch (Exception ex)
				{
					// Method two: any leftovers from method one are deleted and the file is read
					// in 5 * 1024 * 1024 character blocks. Text is routed to the plain XML or to
					// the encrypted text file depending on which Cryptograph tags a block
					// contains.
					ServiceManager.LogError("拆分方法一异常", ex);

					GFileHelper.FileDelete(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"));
					GFileHelper.FileDelete(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"));

					using (TextReader reader = File.OpenText(CombineWorkDir(@"标书\TBFileInfo.xml")))
					{
						bool eof = false;
						bool end = false;
						string chars_str;
						// The buffer holds 200 characters more than a block so that it can grow
						// while a block is being extended.
						int len_cache = 1024 * 1024 * 5;
						char[] chars = new char[len_cache + 200];
						do
						{
							var i = reader.Read(chars, 0, len_cache);
							chars_str = new string(chars, 0, i);

							// While a block ends inside a tag (its last '<' comes after its last
							// '>'), one more character is read, so a tag name is never split
							// across two blocks.
							while (chars_str.LastIndexOf("<") > chars_str.LastIndexOf(">"))
							{
								reader.Read(chars, i + 0, 1);
								i += 1;
								chars_str = new string(chars, 0, i);
								if (i > chars.Length)
									throw new Exception("查找超过了预置字符集长度，请联系运维人员。");
							}

							// A block with both tags splits three ways: text up to the end of the
							// opening tag and text from the closing tag go to the XML, and the
							// text between them goes to the encrypted text file.
							if (chars_str.Contains("<Cryptograph>") && chars_str.Contains("</Cryptograph>"))
							{
								int b_index = chars_str.IndexOf("<Cryptograph>");
								int e_index = chars_str.IndexOf("</Cryptograph>");
								File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), chars_str.Remove(b_index + "<Cryptograph>".Length));
								File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), chars_str.Substring(e_index));
								File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), chars_str.Substring(b_index + "<Cryptograph>".Length, e_index - b_index - "<Cryptograph>".Length));
							}
							else if (chars_str.Contains("<Cryptograph>"))
							{
								// A block with only the opening tag sends its text up to the end
								// of that tag to the XML and the rest to the encrypted text file.
								int b_index = chars_str.IndexOf("<Cryptograph>");
								File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), chars_str.Remove(b_index + "<Cryptograph>".Length));
								File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), chars_str.Substring(b_index + "<Cryptograph>".Length));
							}
							else if (chars_str.Contains("</Cryptograph>"))
							{
								// end records that the closing tag has been seen, so later blocks
								// without tags go to the XML instead of to the encrypted text.
								end = true;
								int e_index = chars_str.IndexOf("</Cryptograph>");
								File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), chars_str.Remove(e_index));
								File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), chars_str.Substring(e_index));
							}
							else if (!end)
							{
								// Until the closing tag is seen, a block with neither tag is
								// treated as encrypted text.
								File.AppendAllText(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), chars_str);
							}
							else
							{
								File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), chars_str);
							}
							eof = reader.Peek() == -1;
						} while (!eof);
					}
				}
				// Both split methods leave the same two files, so from here the same checks run on
				// either result.
				var doc2 = new XmlDocument();
				doc2.Load(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"));

				// The digital envelope is read back from the split XML rather than taken from
				// memory, so decryption tests what was actually written.
				var enStr = doc2.SelectSingleNode("//DigitalEnvelope")?.InnerText;
				var zipBase64HashA = doc2.SelectSingleNode("//OrgHash")?.InnerText?.Split('★')[0];
				// Decrypts the extracted text with that envelope into Decrypt.zip.
				GIssuance.SecurityService<ISecurityExtensionForEpoint>().DecryptFile(CombineWorkDir(@"标书\Decrypt.zip.base64Enc"), CombineWorkDir(@"标书\Decrypt.zip"), enStr);

				// The decrypted zip is unpacked under the unzip directory, not the work directory.
				GIssuance.Zip.UnZip(CombineWorkDir(@"标书\Decrypt.zip"), CombineUnZipDir(@"标书\Decrypt"));

				// A package that decrypts but holds no TB.xml, or whose TB.xml has no
				// XiangMuInfo/BiaoShu/TBFiles nodes, fails verification.
				if (!GIssuance.File.IsExists(CombineUnZipDir(@"标书\Decrypt\TB.xml")))
					throw new Exception("验证不通过[缺失 TB.xml]");

				var docTB = new XmlDocument();
				docTB.Load(CombineUnZipDir(@"标书\Decrypt\TB.xml"));

				XmlNodeList nodes = docTB.SelectNodes("XiangMuInfo/BiaoShu/TBFiles");
				if (nodes == null || nodes.Count == 0)
					throw new Exception("标书文件里投标文件目录缺失,请重新生成标书！");
			}
			catch
			{
				// On any verification failure the whole scratch tree is removed before the
				// exception goes up to Execute, so nothing half-built stays behind.
				GFileHelper.DirectoryDelete(CombineWorkDir(@"标书"));
				throw;
			}

			pbar.SetPercent(65, "落地输出文件");
			// Two files are delivered: the encrypted TBFileInfo.xml and the unencrypted zip, each
			// named from the build name with a marker and the region's extension.
			GFileHelper.FileCopy(CombineWorkDir(@"标书\TBFileInfo.xml"), Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（加密）{ServiceManager.Region.扩展名.投标文件}"));
			GFileHelper.FileCopy(CombineWorkDir(@"标书\投标文件.zip"), Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（未加密）{ServiceManager.Region.扩展名.未加密投标文件}"));

			pbar.SetPercent(99, "生成成功");
			// The model updates and the completion dialog run through GApplication.Invoke, so they
			// happen on the UI thread.
			GApplication.Invoke(() =>
			{
				pbar.SetPercent(100, null);
				DataModel<DModel>.Current.最后一次生成时间 = DateTime.Now;
				DataModel<DModel>.Current.最后一次标书位置 = Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（加密）{ServiceManager.Region.扩展名.投标文件}");
				DataModel<DModel>.Current.最后一次未加密标书文件路径 = Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（未加密）{ServiceManager.Region.扩展名.未加密投标文件}");
				var window = new FinishIssuance(DataModel<DModel>.Current.最后一次标书位置, DataModel<DModel>.Current.最后一次未加密标书文件路径);
				GMessageHelper.ShowDialogWithBg(window);
			});
		}

		/// <summary>
		/// Two-envelope issuance: the first envelope holds catalogs starting with "1", the second
		/// holds catalogs "2…", "3…" and the lists. Each is compiled, zipped, signed and encrypted
		/// on its own. Both encrypted texts are then joined with the separator "*_@_#" inside one
		/// TBFileInfo.xml and checked by decrypting each half.
		/// </summary>
		private void IssuanceBidForTwoEnvelope(string OutPath)
		{
			// The scratch tree is cleared so that neither envelope picks up stale files.
			GFileHelper.DirectoryDelete(CombineWorkDir("标书"));
			pbar.SetPercent(20, "正在组织第一信封文件");
			//技术标
			foreach (var item in StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog.StartsWith("1")))
			{

				// The copy rules match the single-package path, but only nodes whose Catalog
				// starts with "1" go into 技术标\BiaoShu.
				if (item.OutFile == null)
					continue;
				if (item.FileSegment is 技术标节点)
				{
					var p = item.FileSegment as 技术标节点;
					GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\技术标\BiaoShu\{0}{1}", item.OutFile.DocumentID.Replace(item.Catalog, ""), System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
				}
				else if (item.FileSegment is 其他材料节点)
				{
					var p = item.FileSegment as 其他材料节点;
					GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\技术标\BiaoShu\{0}{1}", item.Title, System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
				}
				else
					GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\技术标\BiaoShu\{0}{1}", item.Title, System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
			}

			pbar.SetPercent(35, "正在组织第一信封数据");
			//打包
			var xm = new DataInterfaceModel();
			// This check number is for the first envelope; the second envelope and the combined
			// XML each generate their own.
			xm.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("BraletorSoft230000", xm.JiaoYanNumber);
			xm.开标一览表.Clear();
			// Opening info is split by Stage: stage 1 rows go into this envelope's TB.xml, and
			// units are trimmed.
			foreach (var item in StructureModel<GModel>.Current.开标信息.Where(p => p.Stage == 1))
			{
				xm.开标一览表.Add(new TBInfo
				{
					Name = item.Tags.TagValue("MC"),
					Value = DataModel<DModel>.Current[item.Name],
					Unit = item.Tags.TagValue("DW")?.Trim(),
					AttributeBeiZhu = item.Tags.TagValue("AttributeBeiZhu"),
				});
			}
			// If no row is marked TBDW (either casing), a bidder-unit row is added from the data
			// model's 投标人 value, so every envelope's table names the bidder.
			if (xm.开标一览表.Count(p => p.AttributeBeiZhu == "TBDW" || p.AttributeBeiZhu == "Tbdw") == 0)
			{
				xm.开标一览表.Add(new TBInfo
				{
					Name = "投标单位",
					Value = DataModel<DModel>.Current.ReadValue("投标人"),
					Unit = "",
					AttributeBeiZhu = "TBDW",
				});
			}
			int xh = 1;
			xm.投标文件列表.Clear();
			var key = GIssuance.Security.签名公钥;
			// The first envelope's file list covers every "1…" catalog plus the nodes cataloged
			// exactly "2" and "3", but not their children. The list nodes are not included.
			foreach (var item in StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog.StartsWith("1") || p.Catalog == "2" || p.Catalog == "3").SortByCatalog())
			{
				if (StructureModel<GModel>.Current.编制文件.FindAllParents<DocumentNode>(item).Contains(p => p.OutFile != null))
					continue;
				xm.投标文件列表.Add(new TBFile
				{
					Xh = xh,
					FileName = item.Title,
					TBFileLx = item.Tags.TagValue("FileLx"),
					FileType = "1",
					FileSignature = "",
					PbSignatureKey = "",
					TenderName = "",
					BinFile = "",
					Ehash = "",
					FileCatalog = item.Catalog,
				});
				if (item.FileSegment is 技术标节点)
				{
					xm.投标文件列表.Add(new TBFile
					{
						Xh = xh,
						FileName = item.Title,
						TBFileLx = item.Tags.TagValue("FileLx"),
						FileType = "1",
						FileSignature = "",
						PbSignatureKey = "",
						TenderName = "",
						BinFile = "",
						Ehash = "",
						FileCatalog = item.Catalog + ".1",
					});
					var last = xm.投标文件列表.Last();
					last.FileName = item.OutFile.DocumentID.Replace(item.Catalog, "");
					last.PbSignatureKey = key;
					last.SignatureType = item.OutFile.IsNeedSignature ? "200" : "";
					last.Ehash = item.OutFile.HasOutFile ? SecurityHelper.SHA1FileHash(item.OutFile.OutFilePath()) : "";
					last.TenderName = $"{item.OutFile.DocumentID.Replace(item.Catalog, "")}{Path.GetExtension(item.OutFile.OutFilePath())}";
					xm.TechPageCount += PDFHelper.GetPageNumbers(item.OutFile.OutFilePath());
				}
				else if (item.FileSegment is 其他材料节点 && item.OutFile != null)
				{
					xm.投标文件列表.Add(new TBFile
					{
						Xh = xh,
						FileName = item.Title,
						TBFileLx = item.Tags.TagValue("FileLx"),
						FileType = "1",
						FileSignature = "",
						PbSignatureKey = "",
						TenderName = "",
						BinFile = "",
						Ehash = "",
						FileCatalog = item.Catalog + ".1",
					});
					var last = xm.投标文件列表.Last();
					last.FileName = item.Title;
					last.PbSignatureKey = key;
					last.SignatureType = item.OutFile.IsNeedSignature ? "200" : "";
					last.Ehash = item.OutFile.HasOutFile ? SecurityHelper.SHA1FileHash(item.OutFile.OutFilePath()) : "";
					last.TenderName = $"{item.Title}{Path.GetExtension(item.OutFile.OutFilePath())}";
				}
				else if (item.OutFile != null)
				{
					var last = xm.投标文件列表.Last();
					last.PbSignatureKey = key;
					last.SignatureType = item.OutFile.IsNeedSignature ? "200" : "";
					last.Ehash = item.OutFile.HasOutFile ? SecurityHelper.SHA1FileHash(item.OutFile.OutFilePath()) : "";
					last.TenderName = $"{item.Title}{Path.GetExtension(item.OutFile.OutFilePath())}";
				}
				xh++;
			}

			xm.投标扩展信息表.Clear();
			// Unlike the single-package path, KeyExt is left empty in both envelopes.
			foreach (var item in StructureModel<GModel>.Current.招标扩展信息)
			{
				xm.投标扩展信息表.Add(new TBExInfo
				{
					Key = item.Tags.TagValue("BookMarkName"),
					Value = item.Tags.TagValue("MarkValue"),
					KeyExt = "",
				});
			}
			if (StructureModel<GModel>.Current.编制文件.Contains(p => p.FileSegment is 技术标节点))
			{
				xm.投标扩展信息表.Add(new TBExInfo
				{
					Key = "技术标总页数",
					Value = $"{xm.TechPageCount}",
					KeyExt = "",
				});
			}
			xm.投标扩展信息表.Add(new TBExInfo
			{
				Key = "MachineKey",
				Value = xm.MachineKey,
				KeyExt = "",
			});

			// Each envelope folder gets its own TB.xml from the same template.
			GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\TB.xml"), CombineWorkDir(@"标书\技术标\TB.xml"), xm);

			pbar.SetPercent(40, "正在打包第一信封文件");
			// The first envelope's package is the zipped 技术标 folder.
			GIssuance.Zip.ZipFolder(CombineWorkDir(@"标书\技术标"), CombineWorkDir(@"标书\技术标文件.zip"));

			// Starts the size text with the first envelope's part in megabytes rounded up; the
			// second part, with its closing bracket, is appended after the second zip.
			UnEncryptFileSize = $"（第一信封：{Math.Ceiling((new FileInfo(CombineWorkDir(@"标书\技术标文件.zip")).Length / 1024.0) / 1024.0)}MB；";
            if ((new FileInfo(CombineWorkDir(@"标书\技术标文件.zip")).Length) > 500 * 1024 * 1024)
            {
                throw new Exception("技术标文件大小不能超过500M！");
            }

			// As in the single path, the zip is signed and then encrypted. Zip_base64 keeps the
			// path of the first encrypted text so it can be joined with the second.
			GIssuance.Security.Sign(CombineWorkDir(@"标书\技术标文件.zip"));
			string Zip_base64;
			string XMTBFileXml_Zip_SHA1;
			{
				// The envelope, the association GUID and the digital signal are stored for the
				// first envelope here; after the second encryption each is extended with "*_@_#"
				// and the second value.
				var enStr = GIssuance.SecurityService<ISecurityExtensionForEpoint>().EncryptFile(CombineWorkDir(@"标书\技术标文件.zip"), out Zip_base64, out XMTBFileXml_Zip_SHA1);
				xm.FileGLGuid = xm.JiaoYanNumber;
				xm.DigitalEnvelope = enStr;
				xm.TBFileDigitalSignal = xm.数字签名;
			}

			// Clears only the second envelope's folder; the first envelope's zip and encrypted
			// text are still needed.
			GFileHelper.DirectoryDelete(CombineWorkDir("标书\\商务标"));
			pbar.SetPercent(20, "正在组织第二信封文件");
			//清单
			foreach (var item in StructureModel<GModel>.Current.编制清单)
			{
				// As in the single path, every 清单节点 copies to the same Echo.xml path, here under
				// 商务标.
				if (item.FileSegment is 清单节点)
				{
					var p = item.FileSegment as 清单节点;
					GFileHelper.FileCopy(p.UserSourceFilePath(), CombineWorkDir(string.Format(@"标书\商务标\JingJibiao\Echo.xml")));
				}
				if (item.OutFile != null)
					GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\商务标\BiaoShu\{0}{1}", item.Title, System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
			}

			// Document outputs for catalogs starting with "2" or "3" are copied into the second
			// envelope with the same naming rules.
			foreach (var item in StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog.StartsWith("2") || p.Catalog.StartsWith("3")))
			{
				if (item.OutFile == null)
					continue;
				if (item.FileSegment is 技术标节点)
				{
					var p = item.FileSegment as 技术标节点;
					GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\商务标\BiaoShu\{0}{1}", item.OutFile.DocumentID.Replace(item.Catalog, ""), System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
				}
				else if (item.FileSegment is 其他材料节点)
				{
					var p = item.FileSegment as 其他材料节点;
					GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\商务标\BiaoShu\{0}{1}", item.Title, System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
				}
				else
					GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineWorkDir(string.Format(@"标书\商务标\BiaoShu\{0}{1}", item.Title, System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
			}

			pbar.SetPercent(35, "正在组织第二信封数据");
			// xm is reused: the check number and opening table are regenerated for stage 2, and
			// the file list is rebuilt below.
			xm.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("BraletorSoft230000", xm.JiaoYanNumber);
			xm.开标一览表.Clear();
			foreach (var item in StructureModel<GModel>.Current.开标信息.Where(p => p.Stage == 2))
			{
				xm.开标一览表.Add(new TBInfo
				{
					Name = item.Tags.TagValue("MC"),
					Value = DataModel<DModel>.Current[item.Name],
					Unit = item.Tags.TagValue("DW")?.Trim(),
					AttributeBeiZhu = item.Tags.TagValue("AttributeBeiZhu"),
				});
			}
			if (xm.开标一览表.Count(p => p.AttributeBeiZhu == "TBDW" || p.AttributeBeiZhu == "Tbdw") == 0)
			{
				xm.开标一览表.Add(new TBInfo
				{
					Name = "投标单位",
					Value = DataModel<DModel>.Current.ReadValue("投标人"),
					Unit = "",
					AttributeBeiZhu = "TBDW",
				});
			}
			// Sequence numbers restart at 1 because each envelope's TB.xml has its own file list.
			xh = 1;
			xm.投标文件列表.Clear();

			// The second list covers the node cataloged exactly "1" (without its children), every
			// "2…" and "3…" node, and the list nodes that have outputs.
			foreach (var item in StructureModel<GModel>.Current.编制文件.Where(p => p.Catalog == "1" || p.Catalog.StartsWith("2") || p.Catalog.StartsWith("3")).Union(StructureModel<GModel>.Current.编制清单.Where(p => p.OutFile != null)).SortByCatalog())
			{
				if (StructureModel<GModel>.Current.编制文件.FindAllParents<DocumentNode>(item).Contains(p => p.OutFile != null))
					continue;
				xm.投标文件列表.Add(new TBFile
				{
					Xh = xh,
					FileName = item.Title,
					TBFileLx = item.Tags.TagValue("FileLx"),
					FileType = "1",
					FileSignature = "",
					PbSignatureKey = "",
					TenderName = "",
					BinFile = "",
					Ehash = "",
					FileCatalog = item.Catalog,
				});
				if (item.FileSegment is 技术标节点)
				{
					xm.投标文件列表.Add(new TBFile
					{
						Xh = xh,
						FileName = item.Title,
						TBFileLx = item.Tags.TagValue("FileLx"),
						FileType = "1",
						FileSignature = "",
						PbSignatureKey = "",
						TenderName = "",
						BinFile = "",
						Ehash = "",
						FileCatalog = item.Catalog + ".1",
					});
					var last = xm.投标文件列表.Last();
					last.FileName = item.OutFile.DocumentID.Replace(item.Catalog, "");
					last.PbSignatureKey = key;
					last.SignatureType = item.OutFile.IsNeedSignature ? "200" : "";
					last.Ehash = item.OutFile.HasOutFile ? SecurityHelper.SHA1FileHash(item.OutFile.OutFilePath()) : "";
					last.TenderName = $"{item.OutFile.DocumentID.Replace(item.Catalog, "")}{Path.GetExtension(item.OutFile.OutFilePath())}";
					// TechPageCount is not reset between envelopes, so the page total in the
					// second TB.xml includes the pages counted in the first pass.
					xm.TechPageCount += PDFHelper.GetPageNumbers(item.OutFile.OutFilePath());
				}
				else if (item.FileSegment is 其他材料节点 && item.OutFile != null)
				{
					xm.投标文件列表.Add(new TBFile
					{
						Xh = xh,
						FileName = item.Title,
						TBFileLx = item.Tags.TagValue("FileLx"),
						FileType = "1",
						FileSignature = "",
						PbSignatureKey = "",
						TenderName = "",
						BinFile = "",
						Ehash = "",
						FileCatalog = item.Catalog + ".1",
					});
					var last = xm.投标文件列表.Last();
					last.FileName = item.Title;
					last.PbSignatureKey = key;
					last.SignatureType = item.OutFile.IsNeedSignature ? "200" : "";
					last.Ehash = item.OutFile.HasOutFile ? SecurityHelper.SHA1FileHash(item.OutFile.OutFilePath()) : "";
					last.TenderName = $"{item.Title}{Path.GetExtension(item.OutFile.OutFilePath())}";
				}
				else if (item.OutFile != null)
				{
					var last = xm.投标文件列表.Last();
					last.PbSignatureKey = key;
					last.SignatureType = item.OutFile.IsNeedSignature ? "200" : "";
					last.Ehash = item.OutFile.HasOutFile ? SecurityHelper.SHA1FileHash(item.OutFile.OutFilePath()) : "";
					last.TenderName = $"{item.Title}{Path.GetExtension(item.OutFile.OutFilePath())}";
				}
				xh++;
			}

			xm.投标扩展信息表.Clear();
			foreach (var item in StructureModel<GModel>.Current.招标扩展信息)
			{
				xm.投标扩展信息表.Add(new TBExInfo
				{
					Key = item.Tags.TagValue("BookMarkName"),
					Value = item.Tags.TagValue("MarkValue"),
					KeyExt = "",
				});
			}
			if (StructureModel<GModel>.Current.编制文件.Contains(p => p.FileSegment is 技术标节点))
			{
				xm.投标扩展信息表.Add(new TBExInfo
				{
					Key = "技术标总页数",
					Value = $"{xm.TechPageCount}",
					KeyExt = "",
				});
			}
			xm.投标扩展信息表.Add(new TBExInfo
			{
				Key = "MachineKey",
				Value = xm.MachineKey,
				KeyExt = "",
			});

			GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\TB.xml"), CombineWorkDir(@"标书\商务标\TB.xml"), xm);

			pbar.SetPercent(40, "正在打包第二信封文件");
			GIssuance.Zip.ZipFolder(CombineWorkDir(@"标书\商务标"), CombineWorkDir(@"标书\商务标文件.zip"));

			// Completes the size text; a result looks like "（第一信封：3MB；第二信封：5MB）".
			UnEncryptFileSize += $"第二信封：{Math.Ceiling((new FileInfo(CombineWorkDir(@"标书\商务标文件.zip")).Length / 1024.0) / 1024.0)}MB）";
            if ((new FileInfo(CombineWorkDir(@"标书\商务标文件.zip")).Length) > 500 * 1024 * 1024)
            {
                throw new Exception("经济标文件大小不能超过500M！");
            }

			GIssuance.Security.Sign(CombineWorkDir(@"标书\商务标文件.zip"));
			string Zip_base64_2;
			string XMTBFileXml_Zip_SHA1_2;
			{
				// Zip_base64_2 receives the path of the second envelope's encrypted text.
				var enStr = GIssuance.SecurityService<ISecurityExtensionForEpoint>().EncryptFile(CombineWorkDir(@"标书\商务标文件.zip"), out Zip_base64_2, out XMTBFileXml_Zip_SHA1_2);
				// The placeholder marks where the combined encrypted text will be streamed into
				// TBFileInfo.xml.
				xm.Cryptograph = "__XX_Cryptograph_XX_";
				// The combined text file sits next to the first encrypted file with "_sxf" added
				// to its name; for "C:\t\a.b64" that gives "C:\t\a_sxf.b64".
				var hashPath = Path.GetDirectoryName(Zip_base64) + "\\" + Path.GetFileNameWithoutExtension(Zip_base64) + "_sxf" + Path.GetExtension(Zip_base64);
				using (TextReader reader = File.OpenText(Zip_base64))
				{
					bool eof = false;

					char[] chars = new char[1024 * 1024 * 10];
					do
					{
						var i = reader.Read(chars, 0, chars.Length);

						File.AppendAllText(hashPath, new string(chars, 0, i));

						eof = reader.Peek() == -1;
					} while (!eof);
				}
				// Layout of the combined file: first envelope text, then "*_@_#", then second
				// envelope text. Verification later relies on this separator to split the two.
				File.AppendAllText(hashPath, "*_@_#");
				using (TextReader reader = File.OpenText(Zip_base64_2))
				{
					bool eof = false;

					char[] chars = new char[1024 * 1024 * 10];
					do
					{
						var i = reader.Read(chars, 0, chars.Length);

						File.AppendAllText(hashPath, new string(chars, 0, i));

						eof = reader.Peek() == -1;
					} while (!eof);
				}
				// Generated again for the combined TBFileInfo.xml, so the value compiled there is
				// the third check number of this run.
				xm.CheckNo_TBXML = GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("BraletorSoft230000", xm.JiaoYanNumber);
				// Ehash covers the combined file, separator included.
				xm.Ehash = SecurityHelper.SHA1FileHash(hashPath);
				// FileGLGuid, DigitalEnvelope and TBFileDigitalSignal become "first*_@_#second"
				// pairs in envelope order; verification reads the DigitalEnvelope pair back in
				// that order.
				xm.FileGLGuid = xm.FileGLGuid + "*_@_#" + xm.JiaoYanNumber;
				xm.DigitalEnvelope = xm.DigitalEnvelope + "*_@_#" + enStr;
				xm.TBFileDigitalSignal = xm.TBFileDigitalSignal + "*_@_#" + xm.数字签名;
				// OrgHash becomes "encA*_@_#encB★★★zipA*_@_#zipB": the two EncryptFile values,
				// then the SHA-1 of each plain zip.
				xm.OrgHash = XMTBFileXml_Zip_SHA1 + "*_@_#" + XMTBFileXml_Zip_SHA1_2 +
					"★★★" + SecurityHelper.SHA1FileHash(CombineWorkDir(@"标书\技术标文件.zip")) +
					"*_@_#" + SecurityHelper.SHA1FileHash(CombineWorkDir(@"标书\商务标文件.zip"));
			}
			GIssuance.Xml.RunCompile(CombineWorkDir(@"标书生成\模板\TBFileInfo.xml"), CombineWorkDir(@"标书\TBFileInfo.xml"), xm);

			string templateXml = File.ReadAllText(CombineWorkDir(@"标书\TBFileInfo.xml"));

			// As in the single path, the marker is replaced by streaming the combined "_sxf" file
			// into TBFileInfo.xml in 10M-character blocks.
			if (templateXml.Contains("__XX_Cryptograph_XX_"))
			{
				GFileHelper.FileDelete(CombineWorkDir(@"标书\TBFileInfo.xml"));
				int index_CXX_node = templateXml.IndexOf("__XX_Cryptograph_XX_");

				File.AppendAllText(CombineWorkDir(@"标书\TBFileInfo.xml"), templateXml.Remove(index_CXX_node));

				// Rebuilt with the same rule as above, so it names the same combined file.
				var hashPath = Path.GetDirectoryName(Zip_base64) + "\\" + Path.GetFileNameWithoutExtension(Zip_base64) + "_sxf" + Path.GetExtension(Zip_base64);
				using (TextReader reader = File.OpenText(hashPath))
				{
					bool eof = false;

					char[] chars = new char[1024 * 1024 * 10];
					do
					{
						var i = reader.Read(chars, 0, chars.Length);

						File.AppendAllText(CombineWorkDir(@"标书\TBFileInfo.xml"), new string(chars, 0, i));

						eof = reader.Peek() == -1;
					} while (!eof);
				}
				File.AppendAllText(CombineWorkDir(@"标书\TBFileInfo.xml"), templateXml.Substring(index_CXX_node + "__XX_Cryptograph_XX_".Length));
			}

			pbar.SetPercent(60, "正在验证文件");
			// No fallback split here; if the exact-offset split or any check fails, the scratch
			// tree is deleted and the error goes up to Execute.
			try
			{
				GFileHelper.FileDelete(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"));
				GFileHelper.FileDelete(CombineWorkDir(@"标书\Decrypt0.zip.base64Enc"));
				GFileHelper.FileDelete(CombineWorkDir(@"标书\Decrypt1.zip.base64Enc"));

				// base64_Split_position is the offset of the '*' that starts "*_@_#" between the
				// two encrypted texts.
				int fileLength = 0, Cryptograph_index = -1, base64_Split_position = -1, Cryptograph_end_index = -1;
				using (TextReader reader = File.OpenText(CombineWorkDir(@"标书\TBFileInfo.xml")))
				{
					while (reader.Peek() != -1)
					{
						char c = (char)reader.Read();

						fileLength += 1;
						if (c == '<')
						{
							int length = 0;
							char[] buffer12 = new char[12];
							while (length < buffer12.Length && reader.Peek() != -1)
							{
								buffer12[length] = (char)reader.Read();
								fileLength += 1;
								length = buffer12[length] == '<' ? 0 : length + 1;
							}
							if (new string(buffer12, 0, buffer12.Length) == "Cryptograph>")
								Cryptograph_index = fileLength;
							if (new string(buffer12, 0, buffer12.Length) == "/Cryptograph")
								Cryptograph_end_index = fileLength - "</Cryptograph".Length;
						}
						else if (Cryptograph_index >= 0 && Cryptograph_end_index == -1 && c == '*')
						{
							// The separator is searched for only inside the Cryptograph element.
							// After a '*', up to 4 more characters are captured, and another '*'
							// restarts the capture.
							int length = 0;
							char[] buffer4 = new char[4];
							while (length < buffer4.Length && reader.Peek() != -1)
							{
								buffer4[length] = (char)reader.Read();
								fileLength += 1;
								length = buffer4[length] == '*' ? 0 : length + 1;
							}
							// Example: with Cryptograph_index = i and content "AB*_@_#CD", the '*'
							// is at i + 2; after the 4-character capture fileLength is i + 7, so
							// the split position is i + 7 - 5 = i + 2.
							if (new string(buffer4, 0, buffer4.Length) == "_@_#")
								base64_Split_position = fileLength - "*_@_#".Length;
						}


					}
				}
				// The opening tag, the separator and the closing tag must all be found, or the
				// split fails.
				if (fileLength == 0 || Cryptograph_index < 0 || base64_Split_position < 0 || Cryptograph_end_index < 0)
					throw new Exception("验证文件拆分失败，请尝试重新生成。");

				using (TextReader reader = File.OpenText(CombineWorkDir(@"标书\TBFileInfo.xml")))
				{
					// Copies the XML up to and including the opening tag, as in the single path.
					char[] buffer = new char[Cryptograph_index];

					reader.Read(buffer, 0, buffer.Length);
					File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), new string(buffer, 0, buffer.Length));

					// Offsets Cryptograph_index up to the split position go to Decrypt0, in blocks
					// of at most 5,000,000 characters ("AB" in the example).
					for (int i = Cryptograph_index; i < base64_Split_position;)
					{
						int c = i + 5000000 <= base64_Split_position ? 5000000 : base64_Split_position - i;

						buffer = new char[c];

						i += reader.Read(buffer, 0, buffer.Length);

						File.AppendAllText(CombineWorkDir(@"标书\Decrypt0.zip.base64Enc"), new string(buffer, 0, buffer.Length));
					}

					// Reads past the 5-character separator so it reaches neither decrypt file.
					buffer = new char[5];//""*_@_#".Length
					reader.Read(buffer, 0, buffer.Length);

					// From just after the separator to the closing tag goes to Decrypt1 ("CD" in
					// the example).
					for (int i = base64_Split_position + "*_@_#".Length; i < Cryptograph_end_index;)
					{
						int c = i + 5000000 <= Cryptograph_end_index ? 5000000 : Cryptograph_end_index - i;

						buffer = new char[c];

						i += reader.Read(buffer, 0, buffer.Length);

						File.AppendAllText(CombineWorkDir(@"标书\Decrypt1.zip.base64Enc"), new string(buffer, 0, buffer.Length));
					}

					// The closing tag and everything after it complete the plain XML, leaving an
					// empty Cryptograph element.
					buffer = new char[fileLength - Cryptograph_end_index];

					reader.Read(buffer, 0, buffer.Length);
					File.AppendAllText(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"), new string(buffer, 0, buffer.Length));
				}

				var doc2 = new XmlDocument();
				doc2.Load(CombineWorkDir(@"标书\DecryptTBFileInfo.xml"));

				// The stored envelope "first*_@_#second" is split into its two parts by replacing
				// the separator with '★' and splitting on it. Index 0 decrypts Decrypt0 and index
				// 1 decrypts Decrypt1.
				var enStr = doc2.SelectSingleNode("//DigitalEnvelope")?.InnerText.Replace("*_@_#", "★").Split('★');
				var zipBase64HashA = doc2.SelectSingleNode("//OrgHash")?.InnerText?.Split('★')[0];

				// Both envelopes must decrypt, unzip and contain a TB.xml with TBFiles nodes; the
				// first failure stops the loop.
				for (int i = 0; i < 2; i++)
				{
					GIssuance.SecurityService<ISecurityExtensionForEpoint>().DecryptFile(CombineWorkDir($@"标书\Decrypt{i}.zip.base64Enc"), CombineWorkDir($@"标书\Decrypt{i}.zip"), enStr[i]);

					GIssuance.Zip.UnZip(CombineWorkDir($@"标书\Decrypt{i}.zip"), CombineUnZipDir($@"标书\Decrypt{i}"));

					if (!GIssuance.File.IsExists(CombineUnZipDir($@"标书\Decrypt{i}\TB.xml")))
						throw new Exception("验证不通过[缺失 TB.xml]");

					var docTB = new XmlDocument();
					docTB.Load(CombineUnZipDir($@"标书\Decrypt{i}\TB.xml"));

					XmlNodeList nodes = docTB.SelectNodes("XiangMuInfo/BiaoShu/TBFiles");
					if (nodes == null || nodes.Count == 0)
						throw new Exception("标书文件里投标文件目录缺失,请重新生成标书！");
				}
			}
			catch
			{
				// The whole scratch tree is removed before rethrowing, as in the single path.
				GFileHelper.DirectoryDelete(CombineWorkDir(@"标书"));
				throw;
			}

			pbar.SetPercent(65, "落地输出文件");
			GFileHelper.FileCopy(CombineWorkDir(@"标书\TBFileInfo.xml"), Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（加密）{ServiceManager.Region.扩展名.投标文件}"));

			// Besides the encrypted file, each envelope's unencrypted zip is delivered under its
			// own name marker.
			GFileHelper.FileCopy(CombineWorkDir(@"标书\技术标文件.zip"), Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（不加密技术标）{ServiceManager.Region.扩展名.未加密投标文件}"));
			GFileHelper.FileCopy(CombineWorkDir(@"标书\商务标文件.zip"), Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（不加密经济标）{ServiceManager.Region.扩展名.未加密投标文件}"));
			// Set here, off the UI thread; it records the second envelope's unencrypted file as
			// the last unencrypted path shown in the finish dialog.
			DataModel<DModel>.Current.最后一次未加密标书文件路径 = Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（不加密经济标）{ServiceManager.Region.扩展名.未加密投标文件}");


			pbar.SetPercent(99, "生成成功");
			//生成完成 带出查看按钮
			GApplication.Invoke(() =>
			{
				// On the UI thread the progress bar is completed, the encrypted path and time are
				// stored, and the finish dialog opens with both paths.
				pbar.SetPercent(100, null);
				DataModel<DModel>.Current.最后一次生成时间 = DateTime.Now;
				DataModel<DModel>.Current.最后一次标书位置 = Path.Combine(OutPath, $"{DataModel<DModel>.Current.BuildFileName}（加密）{ServiceManager.Region.扩展名.投标文件}");
				var window = new FinishIssuance(DataModel<DModel>.Current.最后一次标书位置, DataModel<DModel>.Current.最后一次未加密标书文件路径);
				GMessageHelper.ShowDialogWithBg(window);
			});
		}

        /// <summary>
        /// Forwards to the public export method with the same arguments.
        /// </summary>
        public override void ExportPDFFiles(string path, string name)
        {
            Export_PDFFiles(path, name);
        }

        /// <summary>
        /// Copies every prepared output into a "投标文件按章节导出" folder under path\fileName, builds the
        /// merged print PDF there and opens the folder. Errors are logged and shown, not thrown.
        /// </summary>
        public void Export_PDFFiles(string path, string fileName)
        {
            try
            {
                pbar.SetPercent(5, "正在准备导出PDF文件");
                // TempUnZipPath is set to the export root before the copies below and cleared in
                // finally, so it holds the export root only while this method runs.
                TempUnZipPath = Path.Combine(path, fileName);
                // Removes an earlier chapter export so that renamed or deleted chapters do not
                // leave old files behind.
                GFileHelper.DirectoryDelete(Path.Combine(TempUnZipPath, "投标文件按章节导出"));

                pbar.SetPercent(15, "正在按章节导出PDF文件");
                //投标文件
                foreach (var item in StructureModel<GModel>.Current.编制文件)
                {
                    if (item.OutFile == null)
                        continue;
                    // Technical nodes are named by DocumentID with the Catalog removed, as in
                    // issuance; other nodes use their Title passed through ToSafeFileName('_').
                    if (item.FileSegment is 技术标节点)
                    {
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir(string.Format(@"投标文件按章节导出\{0}{1}", item.OutFile.DocumentID.Replace(item.Catalog, ""), System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
                    }
                    else if (item.FileSegment is 其他材料节点)
                    {
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir(string.Format(@"投标文件按章节导出\{0}{1}", item.Title.ToSafeFileName('_'), System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
                    }
                    else
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir(string.Format(@"投标文件按章节导出\{0}{1}", item.Title.ToSafeFileName('_'), System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
                }
                //清单
                foreach (var item in StructureModel<GModel>.Current.编制清单)
                {
                    // Only list nodes that have an output file are exported.
                    if (item.OutFile != null)
                        GFileHelper.FileCopy(item.OutFile.OutFilePath(), CombineUnZipDir(string.Format(@"投标文件按章节导出\{0}{1}", item.Title.ToSafeFileName('_'), System.IO.Path.GetExtension(item.OutFile.OutFilePath()))));
                }
                pbar.SetPercent(70, "正在下载企业库扫描件生成PDF中");
                // The merge builds its outline from the signature-file tree rather than from the
                // files just copied.
                MergPDF(TempUnZipPath, fileName);

                // Opens the export root in the shell once the PDF has been written.
                Process.Start(TempUnZipPath);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("导出失败", ex);
            }
            finally
            {
                // Cleared on every exit, including after a failure.
                TempUnZipPath = string.Empty;
            }
        }

        /// <summary>
        /// 合并pdf中的目录
        /// 打开企业库扫描件合并
        /// </summary>
        /// <param name="outPutPath"></param>
        /// <param name="FileName"></param>
        private static void MergPDF(string outPutPath, string FileName)
        {
            // Each signature node becomes an outline entry. parents maps a Catalog to its entry so
            // that later children can attach to it.
            var roots = new List<Outline>();
            var parents = new Dictionary<string, Outline>();
            foreach (var item in StructureModel<GModel>.Current.签章文件)
            {
                var p = new Outline
                {
                    title = item.Title,
                };
                // Nodes without a parent become top-level entries. A child is attached only if its
                // parent's catalog was registered earlier in the loop, so parents must be
                // enumerated before their children.
                var o = StructureModel<GModel>.Current.签章文件.FindParent<SignatureNode>(item);
                if (o == null)
                    roots.Add(p);
                if (o != null && parents.ContainsKey(o.Catalog))
                {
                    p.Parent = parents[o.Catalog];
                    if (p.Parent.items == null)
                        p.Parent.items = new List<Outline>();
                    p.Parent.items.Add(p);
                }
                // Entries without an output file keep no target and serve only as headings for
                // their children.
                if (item.OutFile != null)
                    p.target = item.OutFile.OutFilePath();
                // Dictionary.Add throws on a repeated key, so two signature nodes with the same
                // Catalog stop the export.
                parents.Add(item.Catalog, p);
            }
            string temppdf = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
            // Scratch folder for downloaded scans; it is deleted again after the merge.
            string tempPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");
            GFileHelper.DirectoryCreate(tempPath);
            // Scanned attachments are fetched only when at least one company is present. Their
            // section is added only if the download produced at least one chapter.
            if (CompanyPkg.G7BRIRALIN.企业.Count > 0)
            {
                var item = new Outline
                {
                    title = "扫描件打印",
                    items = new List<Outline>(),
                };
                List<Outline> noteImgs = GetNoteImgFileByName();
                if (noteImgs != null && noteImgs.Count > 0)
                    item.items.AddRange(noteImgs);
                if (item.items.Count > 0)
                    roots.Add(item);
            }
            // The merged file is written as "<FileName>_投标文件（打印用）.pdf" inside the export root;
            // temp.pdf from the program folder is passed to the merge as its first argument.
            var path = Path.Combine(outPutPath, FileName + "_投标文件（打印用）.pdf");
            PDFHelper.MergePdfFilesInsertFileName(temppdf, path, roots, false, true, true);

            // The scratch folder is deleted only after the merge, which reads the converted scans
            // from it. The delete runs in the background and failures are only logged.
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    GFileHelper.DirectoryDelete(tempPath);
                }
                catch (Exception exap)
                {
                    ServiceManager.LogError("下载企业库附件，删除文件失败：", exap);
                }
            });

        }

        /// <summary>
        /// Downloads scanned attachments as one zip, converts each file to PDF, merges the files of
        /// each chapter into one PDF and returns one outline entry per chapter. Chapters without
        /// file IDs are skipped, and if there are no IDs at all the list comes back empty.
        /// </summary>
        private static List<Outline> GetNoteImgFileByName()
        {
            List<Outline> outlineList = new List<Outline>();
            try
            {
                string temppdf = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
                string fileName = string.Empty;
                int fileLength = 0;
                BRIRALINWebServiceAdapter.InitBRIRALINWebService();
                var items = BRIRALINWebServiceAdapter.GetBRIRALINFileIds();
                string tempPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN");
                // Nothing is downloaded when the service reports no image file IDs.
                if (!string.IsNullOrEmpty(items.AllImgFileIDs))
                {
                    // The server reply is expected as "name★length"; fewer than two parts means
                    // the download failed. Convert.ToInt32 throws if the length part is not
                    // numeric.
                    var fileInfos = BRIRALINWebServiceAdapter.GetHyScanFileOnServer(items.AllImgFileIDs).Split('★');
                    if (fileInfos.Length > 1)
                    {
                        fileName = fileInfos[0];
                        fileLength = Convert.ToInt32(fileInfos[1]);
                    }
                    else
                    {
                        throw new Exception("企业库扫描件下载失败：请检查网络是否正常并确保已插入可用的CA锁！");
                    }

                    // A GUID file name keeps this download from colliding with earlier zips in the
                    // shared scratch folder.
                    string guidName = GuidHelper.GetGuidN();
                    string zipFileName = guidName + ".zip";
                    string newzipPath = Path.Combine(Path.GetTempPath(), "GEB", "BRIRALIN", zipFileName);
                    BRIRALINWebServiceAdapter.getImgPDFs(fileName, fileLength, newzipPath);
                    // The zip is unpacked into the scratch folder; the per-file lookups below
                    // expect a subfolder named after the server file name.
                    ZipHelper.UnZipFile(newzipPath, tempPath);
                    // The server is told the download finished without waiting for it; a failure
                    // there is only logged.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        try
                        {
                            BRIRALINWebServiceAdapter.HyScanFileDownFinish(fileName);
                        }
                        catch (Exception exap)
                        {
                            ServiceManager.LogError("下载企业库附件，删除新点诚信库网络服务器文件失败：", exap);
                        }
                    });

                    // Each chapter maps to a comma-separated list of file IDs, and a trailing
                    // comma is trimmed first; for example "a1,b2," gives a1 and b2.
                    foreach (KeyValuePair<string, string> item in items.EachChapterNameAndImgFileID)
                    {
                        var key = item.Key;
                        var value = item.Value.TrimEnd(',');
                        if (!string.IsNullOrEmpty(value))
                        {
                            var noteOline = new List<Outline>();
                            foreach (var item2 in value.Split(','))
                            {
                                var tempFilePath = Path.Combine(tempPath, fileName);
                                DirectoryInfo mDirInfo = new DirectoryInfo(tempFilePath);
                                // Finds files named after the ID with any extension. If several
                                // match, the last one enumerated is used.
                                var fileProperties = mDirInfo.GetFiles(item2 + ".*");
                                var filePath1 = string.Empty;
                                foreach (var fp in fileProperties)
                                {
                                    filePath1 = fp.FullName;
                                }

                                // Each ID is converted to "<id>.pdf" in the same folder. If the
                                // match is already that PDF, nothing is converted and the file is
                                // used as it is.
                                var filePath2 = Path.Combine(tempPath, fileName, item2 + ".pdf");
                                // Word documents go through WordHelper and images through the
                                // iText 7 helper; other types are not converted.
                                if (GFileHelper.IsDocName(filePath1) || GFileHelper.IsDocxName(filePath1))
                                {
                                    WordHelper.WordSaveToPDF(filePath1, filePath2);
                                }
                                else if (GFileHelper.IsImageName(filePath1))
                                {
                                    PDFHelperOfIText7.InsertImgToPdf(filePath1, filePath2);
                                }
                                // When no PDF exists for an ID, its entry keeps the title but gets
                                // an empty target.
                                noteOline.Add(new Outline
                                {
                                    title = item2,
                                    target = File.Exists(filePath2) ? filePath2 : "",
                                });
                            }
                            // Each chapter's files are merged into their own GUID-named PDF, which
                            // becomes that chapter's single entry in the print outline.
                            string path = Path.Combine(tempPath, GuidHelper.GetGuidN() + ".pdf");

                            PDFHelper.MergePdfFilesInsertFileName(temppdf, path, noteOline, false, false, false);
                            outlineList.Add(new Outline
                            {
                                title = key,
                                target = path,
                            });
                        }
                    }
                }
            }
            catch (Exception exap)
            {
                // Exceptions are passed up to MergPDF and from there to Export_PDFFiles, which
                // logs and shows them.
                throw exap;
            }
            return outlineList;
        }
    }

}

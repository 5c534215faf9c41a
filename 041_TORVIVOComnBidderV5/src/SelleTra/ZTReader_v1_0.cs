/*
 * Imports a zipped tender package, or a later clarification package, into the current project's
 * data model. ImportToDB unpacks the package into a fixed folder under the solution work directory
 * and loads its main XML. It then records the package hash and copies selected files into a 招标文件集
 * subfolder, building 文件项 entries that replace the model's file set. ImportAndUpdateDY first
 * unpacks to a temporary folder to check that the package is a new clarification for the same
 * project and section, then unpacks again into a numbered folder and appends its entries. Both end
 * with ProjectBaseInfo, which copies project fields and row tables from the XML into the model,
 * and both set UnZipZBFolder before UnZipDir and the stored relative paths are computed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;

namespace TORVIVO.ComnBidderV5.SelleTra
{
	/// <summary>
	/// Both import methods overwrite UnZipZBFolder, so whichever ran last decides where UnZipDir
	/// points.
	/// </summary>
	public class ZTReader_v1_0 : IComnReader
	{
		/// <summary>
		/// Resolved on every read, so it follows the current solution's work directory and the
		/// latest UnZipZBFolder; before either import sets the folder, Path.Combine throws on the
		/// null folder name.
		/// </summary>
		public string UnZipDir => Path.Combine(SlnService.CurrentSln.WorkDir, UnZipZBFolder);

		/// <summary>
		/// Kept without the work directory so that the paths written into the model (招标文件位置 and
		/// each 文件项.路径) stay relative to the work directory.
		/// </summary>
		public string UnZipZBFolder { get; private set; }


        /// <summary>
        /// 导入招标文件
        /// </summary>
		public void ImportToDB(string zbfile)
		{
			// Runs before the model is touched, as ImportAndUpdateDY also does first.
			G7EnumDic.InitTemplates();
			// A first import always uses this fixed folder, so importing again replaces the
			// earlier tender folder.
			UnZipZBFolder = "招标书";
			// Deleting first means files left from a previous package cannot be picked up by the
			// searches below.
			GFileHelper.DirectoryDelete(UnZipDir);
			GFileHelper.DirectoryCreate(UnZipDir);
			ZipHelper.UnZipFile(zbfile, UnZipDir);
			// GetDirectories is not recursive, so only top-level folders are checked for the
			// 补正说明文件 marker, while the file list covers all depths.
			string[] directories = Directory.GetDirectories(UnZipDir);
			string[] files = Directory.GetFiles(UnZipDir, "*.*", SearchOption.AllDirectories);
			// Takes the first file at any depth ending in zb.xml inside a folder ending in 电子招标正文,
			// or ending in zy.xml inside a folder ending in 电子资格预审正文; the file-name test ignores
			// case, the folder test does not.
			string text = files.FirstOrDefault((string p) => (p.ToLower().EndsWith("zb.xml") && Path.GetDirectoryName(p).EndsWith("电子招标正文")) || (p.ToLower().EndsWith("zy.xml") && Path.GetDirectoryName(p).EndsWith("电子资格预审正文")));
			if (string.IsNullOrEmpty(text) || !File.Exists(text))
			{
				throw new GMatchException("文件不符合规范，缺少[XXZB.xml]接口文件！");
			}
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(text);
			// A top-level 补正说明文件 folder marks a clarification package; this flag decides the menu
			// title below and whether the generation time is stored.
			bool flag = directories.Count((string p) => p.EndsWith("补正说明文件")) > 0;
			// The MD5 of the whole zip starts the identifier list; ImportAndUpdateDY appends later
			// hashes to it and refuses a package whose hash it already contains.
			string text2 = SecurityHelper.MD5FileHash(zbfile);
			DataModel<DModel>.Current.答疑文件标识 = text2;
			if (flag)
			{
				DataModel<DModel>.Current.答疑时间 = xmlDocument.DocumentElement.ReadAttribute("文件生成时间");
			}
			// The original zip is kept inside the folder so 招标文件位置 can point at it by a
			// work-directory-relative path such as 招标书\name.zip.
			GFileHelper.FileCopy(zbfile, Path.Combine(UnZipDir, Path.GetFileName(zbfile)));
			DataModel<DModel>.Current.招标文件位置 = Path.Combine(UnZipZBFolder, Path.GetFileName(zbfile));
			DataModel<DModel>.Current.创建时间 = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
			// A fresh GUID is made per call, so importing the same zip twice yields two different
			// project identifiers.
			DataModel<DModel>.Current.工程标识 = Guid.NewGuid().ToString();
			DataModel<DModel>.Current.招标加密公钥 = "";
			DataModel<DModel>.Current.招标文件标识 = "";
			// Each field named in the structure model is filled from the 数据项子目 whose 数据项名称 equals
			// that name; a missing element writes null.
			foreach (G8Item 招标信息 in StructureModel<GModel>.Current.招标信息)
			{
				((DataModel)DataModel<DModel>.Current).WriteValue(招标信息.Name, xmlDocument.SelectSingleNode($"//正文/数据项子目[@数据项名称='{招标信息.Name}']")?.InnerText);
			}
			((DataModel)DataModel<DModel>.Current).WriteValue("评标办法名称", xmlDocument.SelectSingleNode("//正文/数据项子目[@数据项名称='评标办法名称']")?.InnerText);
			((DataModel)DataModel<DModel>.Current).WriteValue("评标办法编号", xmlDocument.SelectSingleNode("//正文/数据项子目[@数据项名称='评标办法编号']")?.InnerText);
			((DataModel)DataModel<DModel>.Current).WriteValue("标准文本版本号", xmlDocument.DocumentElement.ReadAttribute("标准文本版本号")?.ToString());
			((DataModel)DataModel<DModel>.Current).WriteValue("工程量清单文件版本号", xmlDocument.DocumentElement.ReadAttribute("工程量清单文件版本号")?.ToString());
			List<文件项> list = new List<文件项>();
			// All entries of this import go under one first-level menu title: 答疑文件 when the
			// clarification folder exists, 招标文件 otherwise.
			string 一级菜单标题 = ((!flag) ? "招标文件" : "答疑文件");
			// Milliseconds since the Unix epoch, computed once so every entry of this import
			// shares it along with one group GUID; 90 seconds after the epoch would give "90000".
			string order_TimeStamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
			string group_GUID = GuidHelper.GetGuidN();
			// FirstOrDefault gives null when nothing matches and File.Exists returns false for
			// null, so each optional file below is skipped when absent.
			string text3 = files.FirstOrDefault((string p) => p.ToLower().EndsWith(".pdf") && Path.GetDirectoryName(p).EndsWith("补正说明文件"));
			if (File.Exists(text3))
			{
				// Files are copied under fixed names into 招标文件集, so 路径 does not depend on the name
				// inside the package; the copy target and 路径 must be built from the same parts.
				GFileHelper.FileCopy(text3, Path.Combine(UnZipDir, "招标文件集", $"补正说明文件{Path.GetExtension(text3)}"));
				list.Add(new 文件项
				{
					一级菜单标题 = 一级菜单标题,
					类型 = EFileSort.答疑正文,
					Order_TimeStamp = order_TimeStamp,
					Group_GUID = group_GUID,
					标题 = "补正说明文件",
					路径 = Path.Combine(UnZipZBFolder, "招标文件集", $"补正说明文件{Path.GetExtension(text3)}")
				});
			}
			text3 = files.FirstOrDefault((string p) => p.ToLower().EndsWith("zb.pdf") && Path.GetDirectoryName(p).EndsWith("电子招标正文"));
			if (File.Exists(text3))
			{
				GFileHelper.FileCopy(text3, Path.Combine(UnZipDir, "招标文件集", $"招标文件正文{Path.GetExtension(text3)}"));
				list.Add(new 文件项
				{
					一级菜单标题 = 一级菜单标题,
					类型 = EFileSort.招标正文,
					Order_TimeStamp = order_TimeStamp,
					Group_GUID = group_GUID,
					标题 = "招标文件正文",
					路径 = Path.Combine(UnZipZBFolder, "招标文件集", $"招标文件正文{Path.GetExtension(text3)}")
				});
			}
			text3 = files.FirstOrDefault((string p) => p.ToLower().EndsWith("zy.pdf") && Path.GetDirectoryName(p).EndsWith("电子资格预审正文"));
			if (File.Exists(text3))
			{
				// Uses the same target name as the tender text, so in the file set it is told
				// apart only by its title 资审文件正文.
				GFileHelper.FileCopy(text3, Path.Combine(UnZipDir, "招标文件集", $"招标文件正文{Path.GetExtension(text3)}"));
				list.Add(new 文件项
				{
					一级菜单标题 = 一级菜单标题,
					类型 = EFileSort.招标正文,
					Order_TimeStamp = order_TimeStamp,
					Group_GUID = group_GUID,
					标题 = "资审文件正文",
					路径 = Path.Combine(UnZipZBFolder, "招标文件集", $"招标文件正文{Path.GetExtension(text3)}")
				});
			}
			text3 = files.FirstOrDefault((string p) => p.ToLower().EndsWith(".pdf") && Path.GetDirectoryName(p).EndsWith("最高投标限价文件"));
			if (File.Exists(text3))
			{
				GFileHelper.FileCopy(text3, Path.Combine(UnZipDir, "招标文件集", $"最高投标限价文件{Path.GetExtension(text3)}"));
				list.Add(new 文件项
				{
					一级菜单标题 = 一级菜单标题,
					类型 = EFileSort.招标附件,
					Order_TimeStamp = order_TimeStamp,
					Group_GUID = group_GUID,
					标题 = "最高投标限价文件",
					路径 = Path.Combine(UnZipZBFolder, "招标文件集", $"最高投标限价文件{Path.GetExtension(text3)}")
				});
			}
			text3 = files.FirstOrDefault((string p) => p.ToLower().EndsWith("zbqd.xml") && Path.GetDirectoryName(p).EndsWith("工程量清单"));
			if (File.Exists(text3))
			{
				// The bill-of-quantities XML is renamed with the region's configured extension
				// rather than keeping its own.
				GFileHelper.FileCopy(text3, Path.Combine(UnZipDir, "招标文件集", $"招标工程量清单{Region.扩展名.招标清单文件}"));
				list.Add(new 文件项
				{
					一级菜单标题 = 一级菜单标题,
					类型 = EFileSort.清单附件,
					Order_TimeStamp = order_TimeStamp,
					Group_GUID = group_GUID,
					标题 = "招标工程量清单",
					路径 = Path.Combine(UnZipZBFolder, "招标文件集", $"招标工程量清单{Region.扩展名.招标清单文件}")
				});
			}
			// Attachment tables are recognised by either of two table names or by one of several
			// table codes.
			foreach (XmlElement item in xmlDocument.SelectNodes("//正文/数据表子目[@数据表名称='附件' or @数据表名称='招标文件附件' or @数据表代码='AZ01070061' or @数据表代码='BZ01070073' or @数据表代码='FZ01070081' or @数据表代码='UZ01070087' or @数据表代码='CZ01090160' or @数据表代码='CZ04100140']"))
			{
				foreach (XmlElement item2 in item.SelectNodes("数据行子目"))
				{
					string ext = item2.SelectSingleNode("数据列子目[@数据列名称='文件格式']")?.InnerText?.Trim();
					string name = item2.SelectSingleNode("数据列子目[@数据列名称='附件名称']")?.InnerText?.Trim();
					// Rows missing a format or a name are skipped, since both are needed to build
					// the file name to look for.
					if (!string.IsNullOrEmpty(ext) && !string.IsNullOrEmpty(name))
					{
						// Compares the whole file name ignoring case, e.g. name 图纸 with format DWG
						// matches 图纸.dwg, and only inside a folder ending in 其他附件资料文件; attachments
						// keep their own file names when copied.
						text3 = files.FirstOrDefault((string p) => Path.GetFileName(p).ToLower() == $"{name}.{ext}".ToLower() && Path.GetDirectoryName(p).EndsWith("其他附件资料文件"));
						if (File.Exists(text3))
						{
							GFileHelper.FileCopy(text3, Path.Combine(UnZipDir, "招标文件集", Path.GetFileName(text3)));
							list.Add(new 文件项
							{
								一级菜单标题 = 一级菜单标题,
								类型 = EFileSort.招标附件,
								Order_TimeStamp = order_TimeStamp,
								Group_GUID = group_GUID,
								标题 = name,
								路径 = Path.Combine(UnZipZBFolder, "招标文件集", Path.GetFileName(text3))
							});
						}
					}
				}
			}
			// The file set is replaced, not merged, inside GApplication.Invoke, so a first import
			// drops entries left by any earlier import.
			GApplication.Invoke(delegate
			{
				DataModel<DModel>.Current.招标文件集.Clear();
				DataModel<DModel>.Current.招标文件集.AddRange(list);
			});
			// Runs last and overwrites the base project fields from the same XML.
			ProjectBaseInfo(xmlDocument);
		}

		/// <summary>
		/// Copies project identity, deadline and option fields into the model and, depending on
		/// category and purchasing mode, builds row tables; both import methods call it as their
		/// final step.
		/// </summary>
		private void ProjectBaseInfo(XmlDocument xml)
		{
			// The region name comes from the configured region, not from the file.
			DataModel<DModel>.Current.地区 = Region.地区.名称;
			DataModel<DModel>.Current.项目编号 = xml.SelectSingleNode("//正文/数据项子目[@数据项名称='报建编号']")?.InnerText;
			DataModel<DModel>.Current.项目名称 = xml.SelectSingleNode("//正文/数据项子目[@数据项名称='项目名称']")?.InnerText;
			DataModel<DModel>.Current.标段编号 = xml.SelectSingleNode("//正文/数据项子目[@数据项名称='标段号']")?.InnerText;
			DataModel<DModel>.Current.标段名称 = xml.SelectSingleNode("//正文/数据项子目[@数据项名称='标段名称' or @数据项名称='材料设备标段名称']")?.InnerText;
			DataModel<DModel>.Current.招标人 = xml.SelectSingleNode("//正文/数据项子目[@数据项名称='招标人' or @数据项名称='招标人名称']")?.InnerText;
			// Either deadline element is accepted; replacing T turns a yyyy-MM-ddTHH:mm:ss value
			// into yyyy-MM-dd HH:mm:ss.
			DataModel<DModel>.Current.开标时间 = xml.SelectSingleNode("//正文/数据项子目[@数据项名称='提交投标文件截止时间' or @数据项名称='递交投标文件截止时间']")?.InnerText?.Replace("T", " ");
			// Both opening options are reset to false on every import, whatever the file contains.
			DataModel<DModel>.Current.是否技术标暗标 = false;
			DataModel<DModel>.Current.是否双信封开标 = false;
			((DataModel)DataModel<DModel>.Current).WriteValue("报建编号", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='报建编号']")?.InnerText);
			((DataModel)DataModel<DModel>.Current).WriteValue("标段号", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='标段号']")?.InnerText);
			((DataModel)DataModel<DModel>.Current).WriteValue("建设地址", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='建设地址' or @数据项名称='建设地点']")?.InnerText);
			((DataModel)DataModel<DModel>.Current).WriteValue("招标代理机构", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='招标代理机构' or @数据项名称='招标代理机构名称']")?.InnerText);
			((DataModel)DataModel<DModel>.Current).WriteValue("是否接受联合体", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='是否接受联合体' or @数据项名称='是否接受联合体投标' or @数据项名称='是否接受联合体资格预审申请']")?.InnerText);
			((DataModel)DataModel<DModel>.Current).WriteValue("是否设置投标保证金", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='是否设置投标保证金']")?.InnerText);
			((DataModel)DataModel<DModel>.Current).WriteValue("招标代理机构电话", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='招标代理机构电话' or @数据项名称='招标代理机构联系电话']")?.InnerText);
			((DataModel)DataModel<DModel>.Current).WriteValue("投标保证金形式", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='投标保证金形式' or @数据项名称='投标保证金的形式']")?.InnerText);
			((DataModel)DataModel<DModel>.Current).WriteValue("是否为投标保函", ((DataModel)DataModel<DModel>.Current).ReadValue("投标保证金形式", string.Empty) == "投标保函" ? "是" : "否");
			((DataModel)DataModel<DModel>.Current).WriteValue("监理投标报价计算方式", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='监理投标报价计算方式']")?.InnerText);
			((DataModel)DataModel<DModel>.Current).WriteValue("中小企业份额预留方式", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='中小企业份额预留方式']")?.InnerText);
			((DataModel)DataModel<DModel>.Current).WriteValue("是否要求投标保证金", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='是否要求投标保证金']")?.InnerText);
			// Kept in a local because it later decides how 投标公函附录 is built.
			string text = xml.SelectSingleNode("//正文/数据项子目[@数据项名称='是否采用集中采购']")?.InnerText;
			((DataModel)DataModel<DModel>.Current).WriteValue("是否采用集中采购", text);
			((DataModel)DataModel<DModel>.Current).WriteValue("集中采购招标交易登记号", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='集中采购招标交易登记号']")?.InnerText);
			((DataModel)DataModel<DModel>.Current).WriteValue("是否采用单标段招标", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='是否采用单标段招标']")?.InnerText);
			((DataModel)DataModel<DModel>.Current).WriteValue("招标类别", xml.SelectSingleNode("//正文/数据项子目[@数据项代码='RZ01010088' and @数据项名称='招标类别']")?.InnerText);
			// Runs after 是否接受联合体 is written so the read sees the new value; any value other than
			// 是, empty included, forces 是否联合体 to 否, while 是 leaves the existing value.
			if (((DataModel)DataModel<DModel>.Current).ReadValue("是否接受联合体", string.Empty) != "是")
			{
				((DataModel)DataModel<DModel>.Current).WriteValue("是否联合体", "否");
			}
			// Repeats the 招标类别 query above; only the exact values 材料 and 设备 produce a 分项报价表.
			string value = xml.SelectSingleNode("//正文/数据项子目[@数据项代码='RZ01010088' and @数据项名称='招标类别']")?.InnerText;
			if (value == "材料")
			{
				// Each row maps 材料名称 to 分项名称 and leaves spec, price, subtotal and remark cells
				// empty; Selection starts as true and every row gets its own GUID.
				foreach (XmlElement item in xml.SelectNodes("//正文/数据表子目[@数据表代码='RZ01050091' and @数据表名称='材料需求一览表']"))
				{
					List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
					foreach (XmlElement item2 in item.SelectNodes("数据行子目"))
					{
						list.Add(new Dictionary<string, string>
						{
							{
								"Selection",
								"true"
							},
							{
								"GUID",
								GuidHelper.GetGuid()
							},
							{
								"序号",
								item2.SelectSingleNode("数据列子目[@数据列名称='序号']")?.InnerText?.Trim()
							},
							{
								"分项名称",
								item2.SelectSingleNode("数据列子目[@数据列名称='材料名称']")?.InnerText?.Trim()
							},
							{
								"单位",
								item2.SelectSingleNode("数据列子目[@数据列名称='单位']")?.InnerText?.Trim()
							},
							{
								"数量",
								item2.SelectSingleNode("数据列子目[@数据列名称='数量']")?.InnerText?.Trim()
							},
							{
								"规格型号",
								""
							},
							{
								"单价（元）",
								""
							},
							{
								"总价（元）",
								""
							},
							{
								"报建编号",
								item2.SelectSingleNode("数据列子目[@数据列名称='报建编号']")?.InnerText?.Trim()
							},
							{
								"标段名称",
								item2.SelectSingleNode("数据列子目[@数据列名称='标段名称']")?.InnerText?.Trim()
							},
							{
								"表格序号",
								item2.SelectSingleNode("数据列子目[@数据列名称='表格序号']")?.InnerText?.Trim()
							},
							{
								"报价小计",
								""
							},
							{
								"备注",
								""
							}
						});
					}
					// Called once per matching table, each time with only that table's rows.
					DataModel<DModel>.Current.WriteListValue("分项报价表", list);
				}
			}
			if (value == "设备")
			{
				// Same row layout as the material branch, with 设备名称 feeding 分项名称, so both
				// categories share one column set.
				foreach (XmlElement item3 in xml.SelectNodes("//正文/数据表子目[@数据表代码='RZ01050092' and @数据表名称='设备需求一览表']"))
				{
					List<Dictionary<string, string>> list2 = new List<Dictionary<string, string>>();
					foreach (XmlElement item4 in item3.SelectNodes("数据行子目"))
					{
						list2.Add(new Dictionary<string, string>
						{
							{
								"Selection",
								"true"
							},
							{
								"GUID",
								GuidHelper.GetGuid()
							},
							{
								"序号",
								item4.SelectSingleNode("数据列子目[@数据列名称='序号']")?.InnerText?.Trim()
							},
							{
								"分项名称",
								item4.SelectSingleNode("数据列子目[@数据列名称='设备名称']")?.InnerText?.Trim()
							},
							{
								"单位",
								item4.SelectSingleNode("数据列子目[@数据列名称='单位']")?.InnerText?.Trim()
							},
							{
								"数量",
								item4.SelectSingleNode("数据列子目[@数据列名称='数量']")?.InnerText?.Trim()
							},
							{
								"规格型号",
								""
							},
							{
								"单价（元）",
								""
							},
							{
								"总价（元）",
								""
							},
							{
								"报建编号",
								item4.SelectSingleNode("数据列子目[@数据列名称='报建编号']")?.InnerText?.Trim()
							},
							{
								"标段名称",
								item4.SelectSingleNode("数据列子目[@数据列名称='标段名称']")?.InnerText?.Trim()
							},
							{
								"表格序号",
								item4.SelectSingleNode("数据列子目[@数据列名称='表格序号']")?.InnerText?.Trim()
							},
							{
								"报价小计",
								""
							},
							{
								"备注",
								""
							}
						});
					}
					DataModel<DModel>.Current.WriteListValue("分项报价表", list2);
				}
			}
			// Only the exact value 是 selects the centralised-purchase table; anything else, a
			// missing element included, builds a single default row.
			if (text == "是")
			{
				foreach (XmlElement item5 in xml.SelectNodes("//正文/数据表子目[@数据表代码='RZ01010033' and @数据表名称='集中采购招标项目清单']"))
				{
					List<Dictionary<string, string>> list3 = new List<Dictionary<string, string>>();
					foreach (XmlElement item6 in item5.SelectNodes("数据行子目"))
					{
						list3.Add(new Dictionary<string, string>
						{
							{
								"Selection",
								"true"
							},
							{
								"GUID",
								GuidHelper.GetGuid()
							},
							{
								"序号",
								item6.SelectSingleNode("数据列子目[@数据列名称='序号']")?.InnerText?.Trim()
							},
							{
								"报建编号",
								item6.SelectSingleNode("数据列子目[@数据列名称='报建编号']")?.InnerText?.Trim()
							},
							{
								"本标段最高投标限价（万元人民币）",
								item6.SelectSingleNode("数据列子目[@数据列名称='本标段最高投标限价（万元人民币）']")?.InnerText?.Trim()
							},
							{
								"标段名称",
								item6.SelectSingleNode("数据列子目[@数据列名称='标段名称']")?.InnerText?.Trim()
							},
							{
								"交货期",
								""
							},
							{
								"交货地点",
								""
							},
							{
								"投标报价(元)(除税价，不含增值税)",
								""
							},
							{
								"投标报价(元)(含税价，含增值税)",
								""
							},
							{
								"备注",
								""
							}
						});
					}
					DataModel<DModel>.Current.WriteListValue("投标公函附录", list3);
				}
			}
			else
			{
				// The default row always has 序号 1 and takes 标段名称 only from 材料设备标段名称, which is null
				// when that element is missing; unlike table rows it has no 本标段最高投标限价 or 备注
				// column.
				List<Dictionary<string, string>> list4 = new List<Dictionary<string, string>>();
				list4.Add(new Dictionary<string, string>
				{
					{
						"Selection",
						"true"
					},
					{
						"GUID",
						GuidHelper.GetGuid()
					},
					{
						"序号",
						"1"
					},
					{
						"报建编号",
						xml.SelectSingleNode("//正文/数据项子目[@数据项名称='报建编号']")?.InnerText
					},
					{
						"标段名称",
						xml.SelectSingleNode("//正文/数据项子目[@数据项名称='材料设备标段名称']")?.InnerText
					},
					{
						"交货期",
						""
					},
					{
						"交货地点",
						""
					},
					{
						"投标报价(元)(除税价，不含增值税)",
						""
					},
					{
						"投标报价(元)(含税价，含增值税)",
						""
					}
				});
				DataModel<DModel>.Current.WriteListValue("投标公函附录", list4);
			}
		}

        /// <summary>
        /// 导入并更新答疑文件
        /// </summary>
        public void ImportAndUpdateDY(string zbfile)
        {
            G7EnumDic.InitTemplates();

            //标识
            string md5 = SecurityHelper.MD5FileHash(zbfile);
            // Contains is a substring test on the comma-joined hash list, so a package whose MD5
            // is already recorded is refused before anything is unpacked.
            if (!string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识) && DataModel<DModel>.Current.答疑文件标识.Contains(md5))
            {
                throw new Exception("该文件已存在，不能重复导入！");
            }

            //解压
            string unZipDir = Path.Combine(Path.GetTempPath(), GuidHelper.GetGuid());
            // The first unpack goes into a new GUID-named temp folder, so the checks below run
            // without touching the project's work directory.
            ZipHelper.UnZipFile(zbfile, unZipDir);
            string[] directories = Directory.GetDirectories(unZipDir);
            string[] files = Directory.GetFiles(unZipDir, "*.*", SearchOption.AllDirectories);
            //补正说明文件
            if (!(directories.Count(p => p.EndsWith("补正说明文件")) > 0)) throw new Exception("该文件不是答疑文件，无法导入");
            //主文件
            string file = files.FirstOrDefault(p => (p.ToLower().EndsWith("zb.xml") && Path.GetDirectoryName(p).EndsWith("电子招标正文")) || (p.ToLower().EndsWith("zy.xml") && Path.GetDirectoryName(p).EndsWith("电子资格预审正文")));
            // Uses the same main-file search as ImportToDB.
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) throw new GMatchException("文件不符合规范，缺少[XXZB.xml]接口文件！");
            XmlDocument xml = new XmlDocument();
            xml.Load(file);
            // Becomes the new 答疑时间 only after every check passes.
            string time = xml.DocumentElement.ReadAttribute("文件生成时间");
            //比对
            if (!string.IsNullOrEmpty(DataModel<DModel>.Current.答疑时间))
            {
                // Convert.ToDateTime parses both strings and throws on an unparseable value; a
                // package older than the last imported one needs the user's confirmation, and
                // declining aborts before the model changes.
                if (DateTime.Compare(Convert.ToDateTime(time), Convert.ToDateTime(DataModel<DModel>.Current.答疑时间)) < 0)
                {
                    if (!GMessageHelper.Question("当前答疑文件时间早于已导入过的答疑文件，确定要导入？"))
                    {
                        throw new Exception("导入答疑文件失败，用户取消了操作！");
                    }
                }
            }
            // Project number and section number must equal the model's values exactly, so a
            // clarification cannot be applied to a different project or section.
            if (DataModel<DModel>.Current.项目编号 != xml.SelectSingleNode("//正文/数据项子目[@数据项名称='报建编号']")?.InnerText) throw new Exception("非本项目答疑文件，无法导入");
            if (DataModel<DModel>.Current.标段编号 != xml.SelectSingleNode("//正文/数据项子目[@数据项名称='标段号']")?.InnerText) throw new Exception("非本项目答疑文件，无法导入");
            //标识
            if (!(string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识) || DataModel<DModel>.Current.答疑文件标识.Contains(md5)))
            {
                // A non-empty list gains the new hash after a comma, e.g. "h1" becomes "h1,h2".
                DataModel<DModel>.Current.答疑文件标识 += (string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识) ? md5 : ("," + md5));
            }
            //更新时间和次数
            DataModel<DModel>.Current.答疑时间 = time;
            // The count feeds the folder name: a model that had recorded 1 becomes 2 and gives
            // 答疑文件(第2次导入), so each clarification lands in its own folder beside the tender folder.
            DataModel<DModel>.Current.答疑次数 += 1;
            this.UnZipZBFolder = "答疑文件(第" + DataModel<DModel>.Current.答疑次数 + "次导入)";
            //解压文件
            GFileHelper.DirectoryDelete(UnZipDir);
            GFileHelper.DirectoryCreate(UnZipDir);
            // Unpacks a second time, now into the numbered work-directory folder, and lists its
            // contents again for the searches below.
            ZipHelper.UnZipFile(zbfile, UnZipDir);
            directories = Directory.GetDirectories(UnZipDir);
            files = Directory.GetFiles(UnZipDir, "*.*", SearchOption.AllDirectories);
            //复制压缩包并设置位置
            GFileHelper.FileCopy(zbfile, Path.Combine(UnZipDir, Path.GetFileName(zbfile)));
            // 招标文件位置 now points at the clarification zip rather than the original tender zip.
            DataModel<DModel>.Current.招标文件位置 = Path.Combine(UnZipZBFolder, Path.GetFileName(zbfile));
            //设置单标段信息
            foreach (G8Item item in StructureModel<GModel>.Current.招标信息)
            {
                ((DataModel)DataModel<DModel>.Current).WriteValue(item.Name, xml.SelectSingleNode($"//正文/数据项子目[@数据项名称='{item.Name}']")?.InnerText);
            }
            ((DataModel)DataModel<DModel>.Current).WriteValue("评标办法名称", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='评标办法名称']")?.InnerText);
            ((DataModel)DataModel<DModel>.Current).WriteValue("评标办法编号", xml.SelectSingleNode("//正文/数据项子目[@数据项名称='评标办法编号']")?.InnerText);
            ((DataModel)DataModel<DModel>.Current).WriteValue("标准文本版本号", xml.DocumentElement.ReadAttribute("标准文本版本号")?.ToString());
            ((DataModel)DataModel<DModel>.Current).WriteValue("工程量清单文件版本号", xml.DocumentElement.ReadAttribute("工程量清单文件版本号")?.ToString());
            //文件集（使用列表方式）
            var panel = new List<文件项>();
            // Every entry of this import is titled with its own folder name, so the menu groups
            // files per import.
            string title = this.UnZipZBFolder;//答疑次数
            string order_TimeStamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();//组内排序用的时间戳自1970年至今毫秒数
            string group_GUID = GuidHelper.GetGuidN();
            file = files.FirstOrDefault(p => p.ToLower().EndsWith(".pdf") && Path.GetDirectoryName(p).EndsWith("补正说明文件"));
            if (File.Exists(file))
            {
                GFileHelper.FileCopy(file, Path.Combine(UnZipDir, "招标文件集", $"补正说明文件{Path.GetExtension(file)}"));
                panel.Add(new 文件项
                {
                    一级菜单标题 = title,
                    类型 = EFileSort.答疑正文,
                    Order_TimeStamp = order_TimeStamp,
                    Group_GUID = group_GUID,
                    标题 = "补正说明文件",
                    路径 = Path.Combine(UnZipZBFolder, "招标文件集", $"补正说明文件{Path.GetExtension(file)}")
                });
            }
            file = files.FirstOrDefault(p => p.ToLower().EndsWith("zb.pdf") && Path.GetDirectoryName(p).EndsWith("电子招标正文"));
            if (File.Exists(file))
            {
                GFileHelper.FileCopy(file, Path.Combine(UnZipDir, "招标文件集", $"招标文件正文{Path.GetExtension(file)}"));
                panel.Add(new 文件项
                {
                    一级菜单标题 = title,
                    类型 = EFileSort.招标正文,
                    Order_TimeStamp = order_TimeStamp,
                    Group_GUID = group_GUID,
                    标题 = "招标文件正文",
                    路径 = Path.Combine(UnZipZBFolder, "招标文件集", $"招标文件正文{Path.GetExtension(file)}")
                });
            }
            // As in ImportToDB, this shares the 招标文件正文 target name with the tender text.
            file = files.FirstOrDefault(p => p.ToLower().EndsWith("zy.pdf") && Path.GetDirectoryName(p).EndsWith("电子资格预审正文"));
            if (File.Exists(file))
            {
                GFileHelper.FileCopy(file, Path.Combine(UnZipDir, "招标文件集", $"招标文件正文{Path.GetExtension(file)}"));
                panel.Add(new 文件项
                {
                    一级菜单标题 = title,
                    类型 = EFileSort.招标正文,
                    Order_TimeStamp = order_TimeStamp,
                    Group_GUID = group_GUID,
                    标题 = "资审文件正文",
                    路径 = Path.Combine(UnZipZBFolder, "招标文件集", $"招标文件正文{Path.GetExtension(file)}")
                });
            }
            file = files.FirstOrDefault(p => p.ToLower().EndsWith(".pdf") && Path.GetDirectoryName(p).EndsWith("最高投标限价文件"));
            if (File.Exists(file))
            {
                GFileHelper.FileCopy(file, Path.Combine(UnZipDir, "招标文件集", $"最高投标限价文件{Path.GetExtension(file)}"));
                panel.Add(new 文件项
                {
                    一级菜单标题 = title,
                    类型 = EFileSort.招标附件,
                    Order_TimeStamp = order_TimeStamp,
                    Group_GUID = group_GUID,
                    标题 = "最高投标限价文件",
                    路径 = Path.Combine(UnZipZBFolder, "招标文件集", $"最高投标限价文件{Path.GetExtension(file)}")
                });
            }
            // The bill-of-quantities file again takes the region's configured extension.
            file = files.FirstOrDefault(p => p.ToLower().EndsWith("zbqd.xml") && Path.GetDirectoryName(p).EndsWith("工程量清单"));
            if (File.Exists(file))
            {
                GFileHelper.FileCopy(file, Path.Combine(UnZipDir, "招标文件集", $"招标工程量清单{Region.扩展名.招标清单文件}"));
                panel.Add(new 文件项
                {
                    一级菜单标题 = title,
                    类型 = EFileSort.清单附件,
                    Order_TimeStamp = order_TimeStamp,
                    Group_GUID = group_GUID,
                    标题 = "招标工程量清单",
                    路径 = Path.Combine(UnZipZBFolder, "招标文件集", $"招标工程量清单{Region.扩展名.招标清单文件}")
                });
            }
            foreach (XmlElement node in xml.SelectNodes("//正文/数据表子目[@数据表名称='附件' or @数据表名称='招标文件附件' or @数据表代码='AZ01070061' or @数据表代码='BZ01070073' or @数据表代码='FZ01070081' or @数据表代码='UZ01070087' or @数据表代码='CZ01090160' or @数据表代码='CZ04100140']"))
            {
                foreach (XmlElement node2 in node.SelectNodes("数据行子目"))
                {
                    string ext = node2.SelectSingleNode("数据列子目[@数据列名称='文件格式']")?.InnerText?.Trim();
                    string name = node2.SelectSingleNode("数据列子目[@数据列名称='附件名称']")?.InnerText?.Trim();
                    // Rows lacking a format or a name are skipped, as in ImportToDB.
                    if (string.IsNullOrEmpty(ext) || string.IsNullOrEmpty(name)) continue;
                    file = files.FirstOrDefault(p => Path.GetFileName(p).ToLower() == $"{name}.{ext}".ToLower() && Path.GetDirectoryName(p).EndsWith("其他附件资料文件"));
                    if (File.Exists(file))
                    {
                        GFileHelper.FileCopy(file, Path.Combine(UnZipDir, "招标文件集", Path.GetFileName(file)));
                        panel.Add(new 文件项
                        {
                            一级菜单标题 = title,
                            类型 = EFileSort.招标附件,
                            Order_TimeStamp = order_TimeStamp,
                            Group_GUID = group_GUID,
                            标题 = name,
                            路径 = Path.Combine(UnZipZBFolder, "招标文件集", Path.GetFileName(file))
                        });
                    }
                }
            }
            // The file set is cleared only when no identifier is recorded; otherwise the new
            // entries are appended after those of earlier imports.
            GApplication.Invoke(() =>
            {
                if (string.IsNullOrEmpty(DataModel<DModel>.Current.答疑文件标识)) DataModel<DModel>.Current.招标文件集.Clear();
                DataModel<DModel>.Current.招标文件集.AddRange(panel);
            });
            // Re-derives project fields and tables from the clarification XML, overwriting values
            // set by earlier imports.
            ProjectBaseInfo(xml);
        }
    }
}

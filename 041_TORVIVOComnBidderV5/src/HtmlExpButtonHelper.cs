/*
 * Maps button marks to actions and enable/visibility checks, and loads button definitions from
 * TemplateExps.xml in the current solution's work directory. Init must run first: it loads the
 * XML, registers the built-in actions, and hooks DataBaseModel.PropertyChanged so each data change
 * re-evaluates every button's enabled and visible state. Pages then fetch their buttons by Source
 * through ReadTemplateExpButtonsByPageId and resolve a clicked button's action with ReadFunc.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;

namespace TORVIVO.ComnBidderV5
{
	public static class HtmlExpButtonHelper
	{
		/// <summary>
		/// Buttons loaded from the XML; stays empty when the file is absent.
		/// </summary>
		private static List<TemplateExpButton> TemplateExpButtons = new List<TemplateExpButton>();
		private static Dictionary<string, Func<object, object>> _funcs = new Dictionary<string, Func<object, object>>();
		private static Dictionary<string, Func<bool>> _funcEnableds = new Dictionary<string, Func<bool>>();
		private static Dictionary<string, Func<bool>> _funcVisibles = new Dictionary<string, Func<bool>>();

		/// <summary>
		/// Wraps an action with no result into a function returning null; missing enabled or
		/// visible checks default to always true.
		/// </summary>
		public static void RegistFunc(string funcmark, InFunc<object> func, Func<bool> enabled = null, Func<bool> visible = null)
		{
			_funcs.AddOrUpdate(funcmark, p => { func(p); return null; });
			_funcEnableds.AddOrUpdate(funcmark, enabled ?? (() => true));
			_funcVisibles.AddOrUpdate(funcmark, visible ?? (() => true));
		}

		public static void RegistFunc(string funcmark, Func<object, object> func, Func<bool> enabled = null, Func<bool> visible = null)
		{
			_funcs.AddOrUpdate(funcmark, func);
			_funcEnableds.AddOrUpdate(funcmark, enabled ?? (() => true));
			_funcVisibles.AddOrUpdate(funcmark, visible ?? (() => true));
		}

		public static void Init()
		{
			LoadTemplateExtensionsFromXml();

			RegistFunc("维护企业数据", (sender) =>
			{
				try
				{
					G7LocalBRIRALIN.OpenBRIRALINEditWindowWithMutex();
				}
				catch (Exception ex)
				{
					ServiceManager.LogAndShow(ex, "");
				}
			});
			RegistFunc("挑选企业信息", (sender) =>
			{
				try
				{
					GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new PM_企业数据挑选页面(LocalWeb.ResourcePath("Resource/checkQYData.html"))));
				}
				catch (Exception ex)
				{
					ServiceManager.LogAndShow(ex, "");
				}
			});
			RegistFunc("挑选企业人员", (sender) =>
			{
				try
				{
					GMessageHelper.ShowDialogWithBg(ServiceManager.CreateWindow(new PM_企业数据挑选页面(LocalWeb.ResourcePath("Resource/checkDYMember.html"))));
				}
				catch (Exception ex)
				{
					ServiceManager.LogAndShow(ex, "");
				}
			});
			RegistFunc("更新网络企业库", (sender) =>
			{
				try
				{
					// With no enterprises cached the download starts directly; otherwise it runs
					// only if the confirm dialog returns true. Both dialogs are shown through the
					// application dispatcher.
					if (G7BRIRALIN.企业.Count <= 0 || Application.Current.Dispatcher.Invoke(() => GMessageHelper.ShowDialogWithBg(new frmConfirm())))
					{
						Application.Current.Dispatcher.Invoke(() => GMessageHelper.ShowDialogWithBg(new ProcessOfDownData()));
					}
				}
				catch (Exception ex)
				{
					ServiceManager.LogAndShow(ex, "");
				}
			});
			RegistFunc("挑选企业库资料", (sender) =>
			{
				try
				{
					// Loads the template-to-enterprise-library table on first use while it is
					// empty.
					if (G7EnumDic.范本企业库对照表.Count==0) G7EnumDic.InitTemplateVSQYKDatas();
					G7节点 node = sender as G7节点;
					// Tries "<范本名称>_<DocumentID>" first, then the node's template file name
					// without extension; when neither key is in the table the exception is logged
					// and shown.
					string key = string.Format("{0}_{1}",DataModel<DModel>.Current.范本名称, node.DocumentID);
					if (G7EnumDic.范本企业库对照表.ContainsKey(key))
					{
						GCache.BRIRALIN.Execute(G7EnumDic.范本企业库对照表[key]);
						return;
					}
                    key = System.IO.Path.GetFileNameWithoutExtension(node.TemplateFilePath());
                    if (G7EnumDic.范本企业库对照表.ContainsKey(key))
                    {
                        GCache.BRIRALIN.Execute(G7EnumDic.范本企业库对照表[key]);
                        return;
                    }
                    throw new Exception("未实现挑选功能，请联系管理员！");
				}
				catch (Exception ex)
				{
					ServiceManager.LogAndShow(ex, "");
				}
			});

			DataBaseModel.PropertyChanged += (sender,e)=> 
			{
				// Buttons whose FuncMark was never registered are skipped, so their IsEnabled and
				// IsVisibled keep their default of false.
				foreach (var btn in TemplateExpButtons)
				{
					if (_funcs.ContainsKey(btn.FuncMark))
					{
						btn.IsEnabled = _funcEnableds[btn.FuncMark]();
						btn.IsVisibled = _funcVisibles[btn.FuncMark]();
					}
				}
			};
		}
		private static void LoadTemplateExtensionsFromXml()
		{
			string path = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "TemplateExps.xml");
			// A missing file leaves the button list as it was; a file without an Extensions root
			// throws.
			if (!File.Exists(path)) return;

			XmlDocument xd = new XmlDocument();
			xd.Load(path);
			XmlNode root = xd.SelectSingleNode("Extensions");

			if (root == null)
			{
				throw new Exception("TemplateExps.xml文件损坏,无法解析！");
			}
			TemplateExpButtons = new List<TemplateExpButton>();
			foreach (XmlElement p in root.SelectNodes("Button"))
			{
				// Each Button element becomes one entry; Width falls back to "110" before
				// conversion, BtnSort is lower-cased with an empty default.
				TemplateExpButtons.Add(new TemplateExpButton()
				{
					Source = p.ReadAttribute("Source"),
					Text = p.ReadAttribute("Text"),
					FuncMark = p.ReadAttribute("FuncMark"),
					Width = p.ReadAttribute("Width", "110").ToSafeDouble(),
					BtnSort=p.ReadAttribute("BtnSort","").ToLower()
				});
			}

		}

		public static System.Collections.ObjectModel.ObservableCollection<TemplateExpButton> ReadTemplateExpButtonsByPageId(string pageid)
		{
			// Refreshes every button's flags first so the returned buttons show current state,
			// then copies those whose Source equals pageid into a new collection.
			foreach (var btn in TemplateExpButtons)
			{
				if (_funcs.ContainsKey(btn.FuncMark))
				{
					btn.IsEnabled = _funcEnableds[btn.FuncMark]();
					btn.IsVisibled = _funcVisibles[btn.FuncMark]();
				}
			}
			System.Collections.ObjectModel.ObservableCollection<TemplateExpButton> results = new System.Collections.ObjectModel.ObservableCollection<TemplateExpButton>(
			                                                                                                                                                       TemplateExpButtons.Where(p => p.Source == pageid));
			return results;
		}
		public static Func<object, object> ReadFunc(string funcmark)
		{
			// Unknown marks throw G7Exception naming the mark.
			if (!_funcs.ContainsKey(funcmark)) throw new G7Exception(string.Format("扩展方法：{0} 未找到", funcmark));
			return _funcs[funcmark];
		}
	}
}

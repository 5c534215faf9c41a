/*
 * Builds a cache of page model instances keyed by type name by reflecting over assemblies, and
 * hands out the model for an HTML file path. Init scans the current module's assembly first and
 * then, when configured, the assembly at the path in Region.范本模块, so a type there with the same
 * name replaces the first one. Lookups map a path like "D:\pages\Cover.html" to the key
 * "PM_Cover". Pages without a dedicated model get a standard model that is created and cached on
 * first request.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 所有的Model类，类名前加上PM_开头
    /// 示范文本的Model类则由这里自动加载
    /// </summary>
    public static class HtmlModels
    {
        /// <summary>
        /// 加载所有模块的 HtmlPageModels
        /// </summary>
        public static void Init()
        {
            //RModule是该模块当前指向的模块
            LoadHtmlPageModelsFromAssembly(ServiceManager.RModule.GetType().Assembly);

            //也加载示范文本dll中的Model
            if (String.IsNullOrEmpty(ServiceManager.Region.范本模块)) return;
            // Skipped when the two paths are equal, so the same assembly is not scanned twice.
            if (ServiceManager.Region.模块 == ServiceManager.Region.范本模块) return;
            if (!File.Exists(ServiceManager.Region.范本模块)) return;
            LoadHtmlPageModelsFromAssembly(Assembly.LoadFile(ServiceManager.Region.范本模块));
        }

        /// <summary>
        /// 从dll中反射PageModel一系类,建立缓存
        /// </summary>
        /// <param name="asm"></param>
        static void LoadHtmlPageModelsFromAssembly(Assembly asm)
        {
            foreach (Type t in asm.GetExportedTypes())
            {
                if (t == null || !t.IsClass || !t.IsPublic || t.IsAbstract) continue;

                HtmlPageModel obj = null;
                // Activator.CreateInstance(Type) needs a public parameterless constructor, and a
                // matching type without one makes the call throw.
                if (typeof(HtmlPageModel).IsAssignableFrom(t)) obj = Activator.CreateInstance(t) as HtmlPageModel;

                if (obj == null) continue;

                if (!Cache.ContainsKey(t.Name))
                    Cache.Add(t.Name, obj);
                else
                    Cache[t.Name] = obj;
            }
        }

        private static Dictionary<String, HtmlPageModel> Cache = new Dictionary<String, HtmlPageModel>();




        /// <summary>
        /// 是否存在Model
        /// 这个检测不应添加 空检测
        /// </summary>
        /// <param name="htmlpath"></param>
        /// <returns></returns>
        public static bool ContainsModel(String htmlpath)
        {
            return Cache.ContainsKey(String.Format("PM_{0}", Path.GetFileNameWithoutExtension(htmlpath)));
        }

        /// <summary>
        /// 取得页面Model，缓存中没有时建立标准页面Model
        /// </summary>
        /// <param name="htmlpath"></param>
        /// <returns></returns>
        public static HtmlPageModel TryGetPageModel(string htmlpath)
        {
            var key = String.Format("PM_{0}", Path.GetFileNameWithoutExtension(htmlpath));

            // Because the standard model is cached, later calls for the same file name return the
            // same instance, and ContainsModel is true from then on.
            if (!Cache.ContainsKey(key))
                Cache.Add(key, new HtmlStandardPageModel(htmlpath));
            return Cache[key];
        }

    }
}

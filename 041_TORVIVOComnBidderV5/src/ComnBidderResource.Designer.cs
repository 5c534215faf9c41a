namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// The part's string resources (ComnBidderResource.resx): names of the work folders and chapters the readers
    /// create.
    /// </summary>
    internal class ComnBidderResource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("TORVIVO.ComnBidderV5.ComnBidderResource", typeof(ComnBidderResource).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string 招标文件 => ResourceManager.GetString("招标文件", Culture);
        internal static string 投标清单 => ResourceManager.GetString("投标清单", Culture);
        internal static string 封面 => ResourceManager.GetString("封面", Culture);
        internal static string 总说明 => ResourceManager.GetString("总说明", Culture);
        internal static string 已标价工程量清单 => ResourceManager.GetString("已标价工程量清单", Culture);
        internal static string 电子保函 => ResourceManager.GetString("电子保函", Culture);
    }
}

/*
 * Queries and upkeep over a flat list of menu nodes whose hierarchy lives only in dotted Catalog
 * strings. A parent's catalog is the child's with its last segment removed, and a node's
 * descendants are the nodes whose catalog starts with its catalog plus a dot. FindNodeTree builds
 * on FindAllChilds and CalcNodeTreeFileMark builds on FindNodeTree. IsDocumentSegmentChanged
 * compares that combined mark with the one stored on the root's output file. The sort helpers turn
 * catalogs into zero-padded keys so numeric segments order correctly, and CalcContinueCatalog uses
 * that order to propose the next catalog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;

namespace TORVIVO.ComnBidderV5
{
    public static class G8NavMenuNodeExtension
    {
        /// <summary>
        /// Builds Catalog plus a cleaned Title and keeps WorkDir length plus id length at or under
        /// 200. It retries with the title cut to 60 and then 20, and finally falls back to Catalog
        /// alone. Masking spaces as '|' around Trim keeps spaces at the ends while other whitespace
        /// there is stripped. Needs a current solution and a non-null Title.
        /// </summary>
        public static string CalcDocumentID<T>(this T node) where T : DocumentNode
        {
            string id = string.Format("{0}{1}", node.Catalog, node.Title.ToSafeFileName('_').Replace(" ", "|").Trim().Replace("|", " "));
            if (ServiceManager.SlnService.CurrentSln.WorkDir.Length + id.Length > 200)
                id = string.Format("{0}{1}", node.Catalog, node.Title.ToSafeFileName('_').Replace(" ", "|").Trim().Replace("|", " ").CutFileNameTo(60));
            if (ServiceManager.SlnService.CurrentSln.WorkDir.Length + id.Length > 200)
                id = string.Format("{0}{1}", node.Catalog, node.Title.ToSafeFileName('_').Replace(" ", "|").Trim().Replace("|", " ").CutFileNameTo(20));
            return ServiceManager.SlnService.CurrentSln.WorkDir.Length + id.Length>200?node.Catalog:id;
        }

        /// <summary>
        /// Returns a new collection with the same items in the same order and adds no nodes beyond
        /// those already in the list. The source can therefore change while the result is iterated.
        /// </summary>
        public static ObservableCollection<T> AllWithChilds<T>(this ObservableCollection<T> list) where T : G8NavMenu
        {
            ObservableCollection<T> ctree = new ObservableCollection<T>();

            foreach (var item in list)
            {
                ctree.Add(item);
            }

            return ctree;
        }

        /// <summary>
        /// 不设置IsSelected=false，会导致腾退的TreeView全选状态，下次进来显示又全亮显
        /// </summary>
        public static void UnSelectedAll<T>(this ObservableCollection<T> list) where T : G8NavMenu
        {
            foreach (var menu in list.AllWithChilds<T>())
            {
                menu.IsSelected = false;
            }
        }

        public static T Find<T>(this ObservableCollection<T> list, string catalog) where T : G8NavMenu
        {
            return list.FirstOrDefault(p => p.Catalog == catalog);
        }

        public static T FindByTitle<T>(this ObservableCollection<T> list,string title="") where T : G8NavMenu
        {
            return list.FirstOrDefault(p => p.Title == title && p.HasChild == false);
        }
        /// <summary>
        /// The argument is compared with Title followed by Catalog, so a leaf titled "Cover" at
        /// "1.2" matches "Cover1.2"; null is returned when nothing matches.
        /// </summary>
        public static T FindByCatalogAndTitle<T>(this ObservableCollection<T> list, string title = "") where T : G8NavMenu
        {
            return list.FirstOrDefault(p => p.Title + p.Catalog == title && p.HasChild == false);
        }

        public static T FindParent<T>(this ObservableCollection<T> list, T child) where T : G8NavMenu
        {
            // "1.2.3" gives "1.2". A top-level catalog gives "", which matches only a node whose
            // Catalog is empty.
            var ParentCatalog = child.Catalog.Contains(".") ? child.Catalog.Remove(child.Catalog.LastIndexOf('.')) : "";
            return list.FirstOrDefault(p => p.Catalog == ParentCatalog);
        }

        public static ObservableCollection<T> FindAllParents<T>(this ObservableCollection<T> list, T child) where T : G8NavMenu
        {
            // The trailing dot keeps "1.2" from counting as a parent of "1.20.1". For "1.2.3" this
            // returns "1" and "1.2", in list order.
            return new ObservableCollection<T>(list.Where(p => child.Catalog.StartsWith(string.Format("{0}.",p.Catalog))));
        }
        public static ObservableCollection<T> FindChilds<T>(this ObservableCollection<T> list, T parent) where T : G8NavMenu
        {
            // Finds direct children only, by reference comparison with the first node FindParent
            // finds. Each item rescans the list, so the cost grows with the square of its length.
            return new ObservableCollection<T>(list.Where(p=> list.FindParent<T>(p)==parent));
        }
        public static string CalcNodeTreeFileMark<T>(this ObservableCollection<T> list, T rnode) where T : DocumentNode
        {
            // Starts with the root and then adds its descendants in list order. Each node
            // contributes its segment's FileMark, or "" when the segment or Documents is missing,
            // and the marks are joined with '|'. A root with mark "a" and two children without
            // segments gives "a||".
            return list.FindNodeTree<T>(rnode).Select(p => (p.FileSegment?.Documents?.FileMark)??"").Join("|");
        }
        public static ObservableCollection<T> FindAllChilds<T>(this ObservableCollection<T> list, T parent) where T : G8NavMenu
        {
            return new ObservableCollection<T>(list.Where(p => p.Catalog.StartsWith(string.Format("{0}.",parent.Catalog))));
        }
        public static ObservableCollection<T> FindNodeTree<T>(this ObservableCollection<T> list, T rnode) where T : G8NavMenu
        {
            var nodelist = list.FindAllChilds<T>(rnode);
            nodelist.Insert(0, rnode);
            return nodelist;
        }
        public static bool IsSameTreeWith<T>(this ObservableCollection<T> list1, ObservableCollection<T> list2) where T : G8NavMenu
        {
            return list1.Select(p => string.Format("{0}{1}", p.Catalog, p.Title)).SequenceEqual(list2.Select(p => string.Format("{0}{1}", p.Catalog, p.Title)));
        }
        public static bool IsDocumentSegmentChanged<T>(this T root, ObservableCollection<T> list) where T : DocumentNode
        {
            // Throws if root.OutFile or its Documents is null. An HTML节点 segment rebuilds its mark
            // in SumErrorCount, so counting errors first gives a current comparison.
            return list.CalcNodeTreeFileMark<T>(root) != root.OutFile.Documents.FileMark;
        }

        public static ObservableCollection<T> MountChild<T>(this ObservableCollection<T> list) where T : G8NavMenu
        {
            foreach (var one in list)
            {
                // A node becomes a parent when any catalog starts with its catalog plus a dot, so
                // "1" is marked only if something like "1.1" is present.
                one.HasChild = list.Contains(p => p.Catalog.StartsWith(string.Format("{0}.", one.Catalog)));
            }
            return list;
        }

        public static ObservableCollection<T> SyncFileDocumentID<T>(this ObservableCollection<T> list) where T : DocumentNode
        {
            foreach (var one in list)
            {
                if (one.FileSegment == null)
                    continue;
                one.FileSegment.DocumentID = one.CalcDocumentID();
            }
            return list;
        }

        /// <summary>
        /// Each segment is padded left to three digits, the segments are joined, and the result is
        /// padded right with zeros to three digits per level of the deepest catalog. With depth 3,
        /// "1.2" gives "001002000", "1.10" gives "001010000" and "1.2.1" gives "001002001", so a
        /// parent comes before its children. Equal keys make Add throw ArgumentException, and an
        /// empty list yields an empty collection.
        /// </summary>
        public static ObservableCollection<T> SortByCatalog<T>(this IEnumerable<T> list) where T : G8NavMenu
        {
            var ssList = new System.Collections.Generic.SortedDictionary<string, T>();

            int maxLengh = 0;
            string bbb = "";

            if (list.Count() > 0)
            {
                maxLengh = (list.Max(p => p.Catalog.Count(c => c == '.')) + 1) * 3;
                foreach (var one in list)
                {
                    bbb = "";
                    foreach (var aaa in one.Catalog.Split('.'))
                    {
                        bbb += aaa.PadLeft(3, '0');
                    }
                    ssList.Add(bbb.PadRight(maxLengh, '0'), one);
                }
            }
            var ccc = new ObservableCollection<T>(ssList.Values);
            return ccc;
        }
        public static ObservableCollection<T> SortByCatalog2<T>(this IEnumerable<T> list) where T : G8NavMenu
        {
            var ssList = new SortedDictionary<decimal, T>();

            int maxLengh = 0;
            string bbb = "";

            if (list.Count() > 0)
            {
                maxLengh = (list.Max(p => p.Catalog.Count(c => c == '.')) + 1) * 3;
                foreach (var one in list)
                {
                    bbb = "";
                    var aaa = one.Catalog.Split('.');
                    // The first segment becomes the integer part and the remaining segments,
                    // padded to three digits, become the fraction. So "1.2" sorts as 1.002 and
                    // "1.2.1" as 1.002001.
                    bbb += string.Format("{0}.", aaa[0]);
                    for (int i=1;i<aaa.Length;i++)
                    {
                        bbb += aaa[i].PadLeft(3, '0');
                    }
                    ssList.Add(bbb.ToSafeDecimal(), one);
                }
            }
            var ccc = new ObservableCollection<T>(ssList.Values);
            return ccc;
        }

        public static string CalcContinueCatalog<T>(this IEnumerable<T> list,bool isStartWithZero=true) where T : G8NavMenu
        {
            // Last() throws InvalidOperationException on an empty list. Segments are packed base
            // 100 and incremented: "1.2" gives 102 and then 103, which splits back into "01.03"
            // and trims to "1.03". Without leading zeros it gives "1.3", and "1.99" carries over
            // to "2.00".
            var lastMenu = list.SortByCatalog<T>().Last();
            long ccc = 0;
            foreach (var bbb in lastMenu.Catalog.Split('.'))
            {
                ccc = 100 * ccc + bbb.ToSafeInt();
            }
            ccc += 1;
            var result = new List<string>();
            while (ccc > 0)
            {
                if (isStartWithZero)
                    result.Insert(0,(ccc % 100).ToString("00"));
                else
                    result.Insert(0, (ccc % 100).ToString());
                ccc = ccc / 100;
            }
            return result.Join(".").TrimStart('0');
        }

    }
}

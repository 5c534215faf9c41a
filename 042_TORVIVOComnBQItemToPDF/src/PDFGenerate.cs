/*
 * Wraps iTextSharp to build report pages around a shared current font and a shared current table.
 * SetFont stores the font that later Create* and AddToCell2* calls use. The multi-argument
 * CreatePDFTable overloads put a new table into table2, and the AddToCell2* family appends cells
 * to it left to right, row by row. A writer therefore calls SetFont, creates the table, adds
 * header and body cells in column order, then hands the table to AddInSection. Static helpers
 * format numeric strings for cells and locate or install the font files behind the font names.
 */
using System;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Runtime.InteropServices;
using System.IO;

namespace TORVIVO.ComnBQItemToPDF
{
    public partial class PDFGenerate
    {
        /// <summary>
        /// Win32 imports used by InstallFont to register a font file with the system and announce
        /// the change.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(Int32 hWnd, int Msg, int wParam, int lParam);
        [DllImport("gdi32")]
        public static extern int AddFontResource(string lpFileName);
        [DllImport("kernel32.dll", EntryPoint = "WriteProfileString", SetLastError = true)]
        static extern int WriteProfileString(
            string lpszSection,	// address of section name
            string lpszKeyName,	// address of key name
            string lpszString	// address of string to add
            );

        public BaseFont bFont;

        /// <summary>
        /// 表格2，功能相对比较完整
        /// </summary>
        public PdfPTable table2;

        /// <summary>
        /// 当前的字体
        /// </summary>
        Font font;

        /// <summary>
        /// 创建一个phrase 增加一个chunk
        /// </summary>
        /// <param name="phrase"></param>
        /// <param name="chunk"></param>
        /// <returns></returns>
        public Phrase AddChunk(Phrase phrase, Chunk chunk)
        {
            // Returns the same phrase it was given, so the call can be passed straight into
            // AddInSection.
            phrase.Add(chunk);
            return phrase;
        }

        public void AddInChapter(IElement element, Chapter chap)
        {
            chap.Add(element);
        }

        public void AddInSection(IElement element, Section section)
        {
            // A table whose completed rows are all header rows gets one row of single-space cells,
            // one per column, so it prints a blank body row under the header. Example:
            // HeaderRows=1 with only the header done gives Rows.Count 1, and 1 <= 1 adds ten blank
            // cells to a ten-column table. The blank cells go to table2, which is the passed table
            // when it was built by a multi-argument CreatePDFTable.
            if (element is PdfPTable)
            {
                var table = element as PdfPTable;
                //增加一个空行
                if (table.Rows.Count <= table.HeaderRows)
                {
                    var cols = table.NumberOfColumns;
                    for (int i = 0; i < cols; i++)
                    {
                        this.AddToCell2(" ");
                    }
                }

            }
            section.Add(element);
        }

        /// <summary>
        /// 写到已经定义好的table中
        /// </summary>
        /// <param name="strContent"></param>
        /// <returns></returns>
        public PdfPCell AddToCell2(string strContent)
        {
            return this.AddToCell2(strContent, 1, 1);
        }

        /// <summary>
        /// The element is added in composite mode, so its own font and alignment govern the content
        /// rather than the cell's settings. Padding is zero.
        /// </summary>
        public PdfPCell AddToCell2(IElement element, int RowSpan, int ColSpan)
        {
            PdfPCell cell = new PdfPCell();
            cell.Rowspan = RowSpan;
            cell.Colspan = ColSpan;
            cell.Padding = 0;
            cell.AddElement(element);

            table2.AddCell(cell);
            return cell;
        }
        /// <summary>
        /// 直接显示成段落，生成一个cell并且加到固有的table(内部的属性已经定义好了）里面
        /// </summary>
        /// <param name="strContent"></param>
        public PdfPCell AddToCell2(string strContent, int RowSpan, int ColSpan)
        {
            // Chains to the full overload with H_Alignment 1, which is Element.ALIGN_CENTER, and
            // vertical middle.
            return this.AddToCell2(strContent, 0, 0, RowSpan, ColSpan, 1);
        }



        /// <summary>
        /// /*直接显示成段落*/
        /// </summary>
        /// <param name="strContent">字符串内容</param>
        /// <param name="iRow">第几行</param>
        /// <param name="iCol">第几列（默认在第0列）【注意在colspan是0的时候无效】</param>
        /// <param name="RowSpan">行的合并数量</param>
        /// <param name="ColSpan">列的合并数量</param>
        /// <param name="H_Alignment">摘要cell的水平方向排列方式</param>
        public PdfPCell AddToCell2(string strContent, int iRow, int iCol, int RowSpan, int ColSpan,
            int H_Alignment)
        {
            return AddToCell2(strContent, iRow, iCol, RowSpan, ColSpan, H_Alignment, Element.ALIGN_MIDDLE);
        }

        /// <summary>
        /// Each call appends one cell at table2's next free position; placement follows call order,
        /// not iRow or iCol. A row completes once the ColSpan values in it add up to the column
        /// count. The text uses the current font, so SetFont must have run first. Top and bottom
        /// padding is 5 points.
        /// </summary>
        public PdfPCell AddToCell2(string strContent, int iRow, int iCol, int RowSpan, int ColSpan,
            int H_Alignment, int V_Alignment)
        {
            PdfPCell celly = new PdfPCell(new Paragraph(strContent, font));
            celly.HorizontalAlignment = H_Alignment;
            celly.VerticalAlignment = V_Alignment;
            celly.Rowspan = RowSpan;
            celly.Colspan = ColSpan;
            celly.PaddingTop = 5;
            celly.PaddingBottom = 5;
            table2.AddCell(celly);

            return celly;
        }


        /// <summary>
        ///  直接显示成段落
        /// </summary>
        /// <param name="strContent"></param>
        /// <param name="RowSpan"></param>
        /// <param name="ColSpan"></param>
        public PdfPCell AddToCell2_Left(string strContent, int RowSpan = 1, int ColSpan = 1)
        {
            return this.AddToCell2(strContent, 0, 0, RowSpan, ColSpan, Element.ALIGN_LEFT, Element.ALIGN_MIDDLE);
        }
        /// <summary>
        /// Centered like AddToCell2, but with Border set to NO_BORDER, so no cell lines are drawn
        /// around it.
        /// </summary>
        public PdfPCell AddToCell2_NoBoard(string strContent)
        {
            PdfPCell cell = new PdfPCell(new Paragraph(strContent, font));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            cell.Rowspan = 1;
            cell.Colspan = 1;
            cell.PaddingTop = 5;
            cell.PaddingBottom = 5;
            cell.Border = Rectangle.NO_BORDER;
            table2.AddCell(cell);
            return cell;
        }

        public PdfPCell AddToCell2_NoBoard(string strContent, int Rowspan, int Colspan)
        {
            PdfPCell cell = new PdfPCell(new Paragraph(strContent, font));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            cell.Rowspan = Rowspan;
            cell.Colspan = Colspan;
            cell.PaddingTop = 5;
            cell.PaddingBottom = 5;
            cell.Border = Rectangle.NO_BORDER;
            table2.AddCell(cell);
            return cell;
        }

        /// <summary>
        /// /直接显示成段落
        /// </summary>
        /// <param name="strContent"></param>
        /// <param name="RowSpan"></param>
        /// <param name="ColSpan"></param>
        public PdfPCell AddToCell2_Right(string strContent, int RowSpan = 1, int ColSpan = 1)
        {
            return this.AddToCell2(strContent, 0, 0, RowSpan, ColSpan, Element.ALIGN_RIGHT, Element.ALIGN_MIDDLE);
        }

        /// <summary>
        /// Unparseable or empty text gives "0". Otherwise the value is reprinted without trailing
        /// zeros, e.g. "25.00" → 25 → "25".
        /// </summary>
        public static string ConvertFl_With0_100(string str)
        {
            double result = ConvertToDouble(str, 0);
            return TrimDouble(result.ToString());
        }

        /// <summary>
        /// 转换劳动消耗量 为空或0时返回空
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ConvertJE(string str)
        {
            // Zero and unparseable text both give an empty cell: "0.00" → 0 → "". A nonzero value
            // is trimmed, e.g. "12.500" → 12.5 → "12.5".
            double result = ConvertToDouble(str, 0);
            if (result == 0)
            {
                return "";
            }

            //赋值的时候，没有必要按照位数来控制,因为应该导入的是实际的结果
            return TrimDouble(result.ToString());
        }

        /// <summary>
        /// 转换金额，为空或0时返回0
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ConvertJE_ContainsResult_0(string str)
        {
            // Unlike ConvertJE, zero stays visible: "" → 0 → "0".
            double result = ConvertToDouble(str, 0);
            return TrimDouble(result.ToString());
        }

        /// <summary>
        /// 获取double型，有默认值
        /// </summary>
        public static double ConvertToDouble(string str, double defaultVaL)
        {
            double result = 0;
            // TryParse uses the current culture. Null, empty or non-numeric text returns
            // defaultVaL.
            if (double.TryParse(str, out result) == false)
            {
                return defaultVaL;
            }

            return result;
        }


        /// <summary>
        /// 创建一个cell(未加到table里面去）
        /// </summary>
        /// <param name="strContent"></param>
        /// <returns></returns>
        public PdfPCell CreateCell2(string strContent)
        {
            return this.CreateCell2(strContent, 1, 1);
        }

        /// <summary>
        /// 创建一个cell(未加到table里面去）
        /// </summary>
        /// <param name="strContent"></param>
        /// <param name="Rowspan"></param>
        /// <param name="Colspan"></param>
        /// <returns></returns>
        public PdfPCell CreateCell2(string strContent, int RowSpan, int ColSpan)
        {
            // Same formatting as the centered AddToCell2, but the cell is only returned, so the
            // caller decides which table it goes into.
            PdfPCell celly = new PdfPCell(new Paragraph(strContent, font));
            celly.HorizontalAlignment = Element.ALIGN_CENTER;
            celly.VerticalAlignment = Element.ALIGN_MIDDLE;
            celly.Rowspan = RowSpan;
            celly.Colspan = ColSpan;
            celly.PaddingTop = 5;
            celly.PaddingBottom = 5;

            return celly;
        }

        #region --基本元素（目录、章节、段落、文字、表格、cell）
        public Chapter CreateChapter(string strContent)
        {
            // A 1-point white font makes the chapter title practically invisible on the page,
            // while BookmarkTitle still gives it a named entry in the PDF outline. This replaces
            // the current font, so callers must call SetFont again before writing visible text.
            SetFont("宋体", 1.0f, Font.NORMAL, BaseColor.White);

            Chapter chap = new Chapter(new Paragraph(strContent, font), 1);
            chap.BookmarkTitle = strContent;

            return chap;
        }

        /// <summary>
        /// /下划线
        /// /删除线
        /// /不支持交替的设置
        /// </summary>
        /// <param name="strContent"></param>
        /// <returns></returns>
        public Chunk CreateChunk(string strContent)
        {
            return new Chunk(strContent, font);
        }

        public Paragraph CreateParagraph(int Alignment, string strContent)
        {
            Paragraph para = new Paragraph(strContent, font);
            para.Alignment = Alignment;

            return para;
        }

        /// <summary>
        /// 创建一个pdf表格的实例
        /// </summary>
        /// <param name="HeaderWidths"></param>
        /// <returns></returns>
        public PdfPTable CreatePDFTable(float[] HeaderWidths)
        {
            // This table is not stored in table2, so the AddToCell2* family does not fill it.
            // HeaderWidths gives both the column count and the relative widths. A4 is 595 points
            // wide, so TotalWidth is 595 − 36 − 36 = 523.
            PdfPTable Table = new PdfPTable(HeaderWidths.Length);
            Table.TotalWidth = (GetPageSize().Width - 36 - 36);
            Table.WidthPercentage = 100;
            Table.SetWidths(HeaderWidths);
            Table.SpacingAfter = 0;
            Table.SpacingBefore = 0;
            return Table;
        }

        /// <summary>
        /// 创建一个pdf表格的实例
        /// </summary>
        /// <param name="Columns"></param>
        /// <param name="HeaderWidths"></param>
        /// <returns></returns>
        public PdfPTable CreatePDFTable(int Columns, float[] HeaderWidths)
        {
            return this.CreatePDFTable(Columns, 1, HeaderWidths);
        }

        public PdfPTable CreatePDFTable(int Columns, int Rows, float[] HeaderWidths)
        {
            return this.CreatePDFTable(Columns, Rows, 1.2f, HeaderWidths);
        }

        public PdfPTable CreatePDFTable(int Columns, int Rows, float BorderWidth, float[] HeaderWidths)
        {
            return this.CreatePDFTable(Columns, Rows, 1.2f, BaseColor.Black, HeaderWidths);
        }

        public PdfPTable CreatePDFTable(int Columns, int Rows, float BorderWidth,
            BaseColor BorderColor, float[] HeaderWidths)
        {
            // Replaces table2, so cells added from here on go into this new table. The column
            // count is the length of HeaderWidths.
            table2 = new PdfPTable(HeaderWidths.Length);
            table2.TotalWidth = (GetPageSize().Width - 36 - 36);
            table2.WidthPercentage = 100;
            table2.SetWidths(HeaderWidths);
            table2.SpacingAfter = 0;
            table2.SpacingBefore = 0;
            return table2;
        }

        /// <summary>
        /// 创建组成一个段落的chunk集
        /// </summary>
        /// <param name="strContent"></param>
        /// <returns></returns>
        public Phrase CreatePhrase(string strContent)
        {
            return new Phrase(strContent, font);
        }

        public Section CreateSection(string strContent, int numberDepth, Chapter chap)
        {
            // As in CreateChapter, the section title is 1-point white text and the bookmark
            // carries the readable name. This call also leaves that tiny font current.
            SetFont("宋体", 1.0f, Font.NORMAL, BaseColor.White);

            Section sec = chap.AddSection(new Paragraph(strContent, font), numberDepth);
            sec.BookmarkTitle = strContent;

            return sec;
        }

        public Rectangle GetPageSize()
        {
            var pageRect = PageSize.A4;
            return pageRect;
        }
        /// <summary>
        /// 安装字体
        /// </summary>
        /// <param name="srcfileName"></param>
        /// <param name="FontFileName"></param>
        /// <param name="FontName"></param>
        public static void InstallFont(string srcfileName, string FontFileName, string FontName)
        {
            // The font is copied into %windir%\fonts only when no file of that name is there yet.
            // AddFontResource loads it, and SendMessage to 0xffff (HWND_BROADCAST) with 0x1D
            // (WM_FONTCHANGE) tells top-level windows the fonts changed. WriteProfileString then
            // records it in the fonts section as FontName plus "(TrueType)". A null source path
            // becomes an empty string, which File.Copy rejects.
            string fileName = Environment.GetEnvironmentVariable("windir") + "\\fonts\\" + FontFileName;
            if (File.Exists(fileName) == false)
            {
                File.Copy(srcfileName ?? "", fileName);
                AddFontResource(fileName);
                SendMessage(0xffff, 0x1D, 0, 0);
                WriteProfileString("fonts", FontName + "(TrueType)", FontFileName);
            }

        }
        public void NewSectionPage(Section section)
        {
            section.NewPage();
        }

        /// <summary>
        /// 默认常规字体
        /// </summary>
        /// <param name="strFontName"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public Font SetFont(string strFontName, float size)
        {
            return SetFont(strFontName, size, Font.NORMAL);
        }

        /// <summary>
        /// 设定当前的字体
        /// </summary>
        /// <returns></returns>
        public Font SetFont(string strFontName, float size, int fontStyle)
        {
            return SetFont(strFontName, size, fontStyle, BaseColor.Black);
        }

        public Font SetFont(string strFontName, float size, int fontStyle, BaseColor color)
        {
            // The system folder plus "\..\Fonts\" resolves to the Windows font directory, e.g.
            // C:\Windows\System32\..\Fonts\.
            string strFontPath = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\..\\Fonts\\";
            string fileName2 = strFontPath;
            switch (strFontName)
            {
                case "宋体":
                    // The ",1" suffix tells iTextSharp to use the font at index 1 inside the
                    // SIMSUN.TTC collection.
                    strFontPath += "SIMSUN.TTC,1";
                    break;
                case "隶书":
                    strFontPath += "SIMLI.TTF";
                    break;
                case "幼圆":
                    strFontPath += "SIMYOU.TTF";
                    break;
                case "黑体":
                    strFontPath += "SIMHEI.TTF";
                    break;
                case "楷体":
                    strFontPath += "SIMKAI.TTF";
                    break;
                case "特殊":
                    strFontPath += "AlvorioSpecialFont.ttf";

                    // On first use, the font file next to this assembly is installed into the
                    // system font folder and then deleted. Later calls find it only in the font
                    // folder.
                    if (File.Exists(strFontPath) == false)
                    {
                        string srcfileName = this.GetType().Assembly.Location;
                        srcfileName = srcfileName.Substring(0, srcfileName.LastIndexOf("\\")) + "\\AlvorioSpecialFont.ttf";
                        InstallFont(srcfileName, "AlvorioSpecialFont.ttf", "AlvorioSpecialFont");
                        File.Delete(srcfileName);
                    }
                    break;
                default:
                    strFontPath += "SIMSUN.TTC,1";
                    break;
            }

            // A name whose font file is missing falls back to SIMSUN.TTC index 1. If SIMSUN.TTC
            // itself is absent, the SystemCjkFont result is used instead whenever it is not null.
            if (File.Exists(strFontPath) == false)
            {
                strFontPath = fileName2 + "SIMSUN.TTC,1";
            }
            if (File.Exists(fileName2 + "SIMSUN.TTC") == false) strFontPath = SystemCjkFont() ?? strFontPath;
            // IDENTITY_H writes text as horizontal Unicode glyph ids, which lets Chinese
            // characters render. The false argument makes the PDF refer to the font rather than
            // embed it.
            var srFont = BaseFont.CreateFont(strFontPath, BaseFont.IDENTITY_H, false);

            // Stored as the current font for every later Create* and AddToCell2* call until
            // SetFont runs again.
            font = new Font(srFont, size, fontStyle, color);
            return font;
        }

        public static string TrimDouble(object Value)
        {
            // Only strings with a decimal point are trimmed, so whole numbers keep their zeros.
            // "12.50" → "12.5"; "3.000" → "3." → "3"; "100" is returned unchanged.
            if (Value.ToString().IndexOf(".") != -1)
            {
                return Value.ToString().TrimEnd('0').TrimEnd('.');
            }
            return Value.ToString();
        }
        #endregion
    }
}

/*
 * Draws a report model onto a grayscale SkiaSharp canvas, turns the drawn area into printer raster
 * bytes and sends them to the printer named on the report item through the resolved IPrintService.
 * Print creates the bitmap, canvas and pen, then ExecuteRegions walks the model's regions, each
 * region's rows and each row's cells, all moving one shared vertical position passed by reference.
 * A region bound to a data value is repeated once for each data row that GetDataForRegion picks,
 * and a row can be skipped by its enable column test. After drawing, only the rows from 0 down to
 * the final position are cropped and packed eight pixels per byte by
 * GeneratePrinterRawStrFromBitmap. The canvas, bitmap and pen fields are created and disposed
 * inside Print, so the drawing helpers work only while Print runs.
 */
using MelriVan.Services;
using MelriVan.Services.Interface;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelriVan.Reports
{
    /// <summary>
    /// Each instance prints one report: the constructor fixes the horizontal band from the model
    /// width and the item's margins, and Print draws into it; for example, width 576 with left and
    /// right margins of 20 gives a band from 20 to 556.
    /// </summary>
    internal class PrintDocumentDroidEx
    {
        /// <summary>
        /// RptItem supplies the printer name, the margins and the logo; model is its ReportModel,
        /// which must be set before construction because the constructor reads its width at once.
        /// </summary>
        ReportItem RptItem;
        ReportJsonModel model;
        /// <summary>
        /// Rows shared by all regions; dataOffset is added to every column index read from a row
        /// (region filter, row enable test and cell value), so with offset 2 a model column 3 reads
        /// element 5.
        /// </summary>
        private List<object[]> data;
        private int dataOffset;
        SkiaSharp.SKImage[] images;
        /// <summary>
        /// Multiplies each cell's Width before it moves a band edge, so a Width of 100 takes 130
        /// pixels.
        /// </summary>
        float RowWidthScale = 1.3f;
        /// <summary>
        /// These three exist only between their creation and disposal in Print; ExecuteRow and
        /// WriteText draw through them.
        /// </summary>
        SkiaSharp.SKBitmap RptBitmap;
        SkiaSharp.SKCanvas RptCanvas;
        SkiaSharp.SKPaint PenBlack;

        /// <summary>
        /// RowWidth is the full bitmap width in pixels; RowPosLeft and RowPosRight bound the band
        /// where cells are laid out, and every row starts again from this full band.
        /// </summary>
        int RowWidth;
        int RowPosLeft;
        int RowPosRight;

        /// <summary>
        /// The width and margin values are read once here, so the band is fixed for this instance.
        /// </summary>
        internal PrintDocumentDroidEx(ReportItem rptItem, List<object[]> data, int dataOffset, SkiaSharp.SKImage[] images)
        {
            this.RptItem = rptItem;
            this.model = rptItem.ReportModel;
            this.data = data;
            this.dataOffset = dataOffset;
            this.images = images;

            RowWidth = model.ReportWidthPx;
            RowPosLeft = rptItem.Margins.LeftUM;
            RowPosRight = RowWidth - rptItem.Margins.RightUM;
        }

        /// <summary>
        /// Exceptions from drawing or from the print service are not caught here; they reach the
        /// caller.
        /// </summary>
        internal async System.Threading.Tasks.Task Print()
        {
            #region Print

            // ExecuteRegions overwrites this with the top margin before anything is drawn.
            int top = 0;

            // Gray8 keeps one byte per pixel; the canvas has a fixed height of 3000 rows, and only
            // the part actually used is kept later.
            RptBitmap = new SkiaSharp.SKBitmap(RowWidth, 3000, SkiaSharp.SKColorType.Gray8, SkiaSharp.SKAlphaType.Opaque);
            RptCanvas = new SkiaSharp.SKCanvas(RptBitmap);
            // Src replaces every pixel with white, which matters because the raster conversion
            // prints any pixel that is not exactly white.
            RptCanvas.DrawColor(SkiaSharp.SKColors.White, SkiaSharp.SKBlendMode.Src);

            PenBlack = new SkiaSharp.SKPaint();
            PenBlack.Color = SkiaSharp.SKColors.Black;

            // Region & prepare RawStr
            ExecuteRegions(ref top);
            // Adds 70 blank rows below the last drawn row; they are part of the cropped image and
            // so are printed as empty paper.
            top += 70;

            // Crops rows 0 to top at full width into a new bitmap, so the printer gets only the
            // used height instead of all 3000 rows.
            SkiaSharp.SKBitmap BitmapPrint = new SkiaSharp.SKBitmap(RowWidth, top, SkiaSharp.SKColorType.Gray8, SkiaSharp.SKAlphaType.Opaque);
            RptBitmap.ExtractSubset(BitmapPrint, SkiaSharp.SKRectI.Create(RowWidth, top));
            // Must run before the disposals below, because the conversion reads pixels from
            // BitmapPrint.
            var DataPrinterRawStr = GeneratePrinterRawStrFromBitmap(BitmapPrint);

            // Pro test ulozeni
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            using (var image = SkiaSharp.SKImage.FromBitmap(BitmapPrint))
            using (var png = image.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100))
            {
                png.SaveTo(stream);
            }
            // The native bitmaps, canvas and paint are released once the raster data is made.
            BitmapPrint.Dispose();
            RptCanvas.Dispose();
            RptBitmap.Dispose();
            PenBlack.Dispose();
            // Client print
            await DependencyService.Resolve<IPrintService>().Print(RptItem.PrinterName, DataPrinterRawStr);
            #endregion
        }

        /// <summary>
        /// Regions are drawn in model order, each continuing from where the previous one left top;
        /// all regions use the model's single DsRTColumn as their filter column.
        /// </summary>
        private void ExecuteRegions(ref int top)
        {
            top = RptItem.Margins.TopUM; // PadTop
            int DsColumn = model.DsRTColumn;

            foreach (ReportJsonModel.Region region in model.Regions)
            {
                ExecuteRegion(region, ref top, DsColumn);
            }
        }

        /// <summary>
        /// A region with DsRTValue repeats all of its rows once for each data row whose filter
        /// column equals that value, like a group, so 3 matching rows draw the region 3 times
        /// stacked; with no match it is skipped when HideIfEmpty is set, otherwise drawn once with
        /// no data row. A region without DsRTValue is drawn once with no data row.
        /// </summary>
        private void ExecuteRegion(ReportJsonModel.Region region, ref int top, int dsColumnIndex)
        {
            //Filter managment
            if (region.DsRTValue != null)
            {
                //Predatit do lokalniho data setu za pouziti column indexu data setu region
                List<object[]> regionDataSet = GetDataForRegion(data, dsColumnIndex, (int)region.DsRTValue, dataOffset);
                // Null is possible because GetDataForRegion hands back its input when that input
                // is null.
                if (regionDataSet == null || regionDataSet.Count == 0)
                {
                    if (region.HideIfEmpty)
                    {
                        return;
                    }
                    else
                    {
                        // With no data row, rows that have an enable test are skipped and a cell
                        // bound to a column ends its row, so only static content is drawn.
                        ExecuteRows(region, null, ref top);
                    }
                }
                else
                {
                    //Vypsat region pro kazdou radku lokalnich dat == GROUP BY
                    foreach (object[] aRegionRow in regionDataSet)
                    {
                        ExecuteRows(region, aRegionRow, ref top);
                    }
                }
            }
            else
            {
                //Vypsat jen jeden raz
                ExecuteRows(region, null, ref top);
            }
        }

        /// <summary>
        /// Rows are drawn in order with the same data row; a row is tested only when both
        /// DsEnableColumn and DsEnableValue are set, and otherwise it is always drawn.
        /// </summary>
        private void ExecuteRows(ReportJsonModel.Region region, object[] dataRow, ref int top)
        {
            foreach (ReportJsonModel.Row aRow in region.Rows)
            {
                //Filter managment
                if (aRow.DsEnableColumn != null && aRow.DsEnableValue != null)
                {
                    // Like cell lookups, this index adds dataOffset, and the cast requires the
                    // stored value to be a boxed int; with no data row the row is not drawn.
                    if (aRow.DsEnableColumn == null || aRow.DsEnableValue == null || dataRow == null || (int)dataRow[(int)aRow.DsEnableColumn + dataOffset] != (int)aRow.DsEnableValue)
                    {
                        // A skipped row leaves top unchanged, so it takes no height even when
                        // ShowIfEmpty is set.
                        continue;
                    }
                }

                ExecuteRow(aRow, dataRow, ref top);
            }
        }

        /// <summary>
        /// Draws one row at top and then advances top by the row's height. For text rows, Near
        /// cells take width from the left edge of the band and Far cells from the right edge, while
        /// Center cells use whatever is left without narrowing it. The height added is the tallest
        /// text drawn, or HeightInternal when nothing was measured.
        /// </summary>
        private void ExecuteRow(ReportJsonModel.Row row, object[] dataRow, ref int top)
        {
            object rawValue;
            string rowText;
            bool rowTextEmpty = true;
            string[] rowTextLines;

            SkiaSharp.SKPaint rowFont;
            // Tallest text height drawn in this row; 0 means nothing was measured, and then
            // HeightInternal is used.
            int textHeight = 0;

            // Local copies of the band edges, narrowed as cells take width; the fields stay
            // unchanged for the next row.
            int PosLeft = RowPosLeft;
            int Posright = RowPosRight;

            // The x at which the chosen paint draws the text: the left, middle or right of the
            // cell, matched with the Left, Center or Right paint picked below.
            int tmpPos = PosLeft;

            switch (row.Type)
            {
                case ReportJsonModel.RowModelTypeEnum.Text:
                    #region Text
                    if (row.Cells != null)
                    {
                        foreach (ReportJsonModel.Cell aCell in row.Cells)
                        {
                            #region Get value
                            // A bound cell formats its data column, an unbound cell prints Value
                            // as literal text, and a cell with neither gives empty text.
                            if (aCell.DsColumn != null)
                            {
                                if (dataRow == null)
                                {
                                    // A bound cell with no data row ends the row; what the
                                    // earlier cells drew still advances top at the end.
                                    break;
                                }
                                rawValue = dataRow[(int)aCell.DsColumn + dataOffset];
                                if (rawValue != null)
                                {
                                    // Value works as a format: with a brace it is a full composite
                                    // format with the data value as {0}, for example "Total
                                    // {0:N2}"; without one it is wrapped as {0:Value}, so "N2"
                                    // turns 1234.5 into "1,234.50" in an en-US culture.
                                    if (aCell.Value != null)
                                    {
                                        if (aCell.Value.Contains("{"))
                                        {
                                            rowText = String.Format(aCell.Value, rawValue).Trim();
                                        }
                                        else
                                        {
                                            rowText = String.Format("{0:" + aCell.Value + "}", rawValue).Trim();
                                        }
                                        rowTextEmpty = false;
                                    }
                                    else
                                    {
                                        // Unlike the formatted branches, this text is not trimmed.
                                        rowText = rawValue.ToString();
                                        rowTextEmpty = false;
                                    }
                                }
                                else
                                {
                                    // A null data value gives empty text and leaves rowTextEmpty
                                    // as it was.
                                    rowText = "";
                                }
                            }
                            else if (aCell.Value != null)
                            {
                                rowText = aCell.Value;
                                rowTextEmpty = false;
                            }
                            else
                            {
                                rowText = "";
                            }
                            #endregion

                            // rowTextEmpty is not reset between cells, so once one cell has
                            // produced text every later cell in the row passes here, including
                            // cells whose text is empty; such a cell draws nothing visible but
                            // still counts its font height.
                            if (!rowTextEmpty)
                            {
                                bool rowBold;
                                #region Remove wrong first linefeed 
                                // Only one leading "\n" is removed; further ones stay in the text.
                                if (rowText.StartsWith("\n"))
                                {
                                    rowText = rowText.Substring(1);
                                }
                                #endregion
                                #region Bold font control
                                // The marker is recognised only at the very start, after the
                                // linefeed is removed, and is cut off so it is not printed.
                                if (rowText.StartsWith("&B")) // Provizorni BOLD OFF ON ON OFF + On + Off
                                {
                                    rowText = rowText.Substring(2);
                                    rowBold = true;
                                }
                                else
                                {
                                    rowBold = false;
                                }
                                #endregion
                                #region Font select
                                // Stays the normal left paint when no case below matches the
                                // alignment.
                                rowFont = aCell.Font.FontNormalLeft;
                                switch (aCell.CellAlign)
                                {
                                    case ReportJsonModel.StringAlignment.Near:
                                        #region CellAlign == Near
                                        // For example, with PosLeft 20 and Width 100 the left edge
                                        // moves to 150; Center content is then drawn at 20 + (150
                                        // - 20) / 2 = 85 and Far content at 150. A Near cell
                                        // without Width takes no space, so the next Near cell
                                        // starts at the same x.
                                        tmpPos = PosLeft;
                                        if (aCell.Width != null)
                                        {
                                            PosLeft += (int)((int)aCell.Width * RowWidthScale);
                                        }
                                        switch (aCell.ContentAlign)
                                        {
                                            case ReportJsonModel.StringAlignment.Near:
                                                rowFont = rowBold ? aCell.Font.FontBoldLeft : aCell.Font.FontNormalLeft;
                                                break;
                                            case ReportJsonModel.StringAlignment.Center:
                                                tmpPos += (PosLeft - tmpPos) / 2;
                                                rowFont = rowBold ? aCell.Font.FontBoldCenter : aCell.Font.FontNormalCenter;
                                                break;
                                            case ReportJsonModel.StringAlignment.Far:
                                                tmpPos = PosLeft;
                                                rowFont = rowBold ? aCell.Font.FontBoldRight : aCell.Font.FontNormalRight;
                                                break;
                                        }
                                        #endregion
                                        break;
                                    case ReportJsonModel.StringAlignment.Far:
                                        #region CellAlign == Far
                                        // Mirror of the Near case: with Posright 556 and Width 100
                                        // the right edge moves to 426; Near content is drawn at
                                        // 426, Center at 556 - (556 - 426) / 2 = 491 and Far at
                                        // 556.
                                        tmpPos = Posright;
                                        if (aCell.Width != null)
                                        {
                                            Posright -= (int)((int)aCell.Width * RowWidthScale);
                                        }
                                        switch (aCell.ContentAlign)
                                        {
                                            case ReportJsonModel.StringAlignment.Near:
                                                tmpPos = Posright;
                                                rowFont = rowBold ? aCell.Font.FontBoldLeft : aCell.Font.FontNormalLeft;
                                                break;
                                            case ReportJsonModel.StringAlignment.Center:
                                                tmpPos -= (tmpPos - Posright) / 2;
                                                rowFont = rowBold ? aCell.Font.FontBoldCenter : aCell.Font.FontNormalCenter;
                                                break;
                                            case ReportJsonModel.StringAlignment.Far:
                                                rowFont = rowBold ? aCell.Font.FontBoldRight : aCell.Font.FontNormalRight;
                                                break;
                                        }
                                        #endregion
                                        break;
                                    case ReportJsonModel.StringAlignment.Center:
                                        #region CellAlign == Center
                                        // A Center cell uses the band left by earlier Near and Far
                                        // cells and does not narrow it: Near content goes to its
                                        // left edge and Far content to its right edge.
                                        switch (aCell.ContentAlign)
                                        {
                                            case ReportJsonModel.StringAlignment.Near:
                                                tmpPos = PosLeft;
                                                rowFont = rowBold ? aCell.Font.FontBoldLeft : aCell.Font.FontNormalLeft;
                                                break;
                                            case ReportJsonModel.StringAlignment.Center:
                                                // Centre of the remaining band, e.g. 20 to 556 gives
                                                // 288.
                                                tmpPos = PosLeft + (Posright - PosLeft) / 2;
                                                rowFont = rowBold ? aCell.Font.FontBoldCenter : aCell.Font.FontNormalCenter;
                                                break;
                                            case ReportJsonModel.StringAlignment.Far:
                                                tmpPos = Posright;
                                                rowFont = rowBold ? aCell.Font.FontBoldRight : aCell.Font.FontNormalRight;
                                                break;
                                        }
                                        break;
                                        #endregion
                                }
                                #endregion

                                #region Write text
                                // The row's height becomes the tallest text measured so far across
                                // its cells.
                                if (!aCell.Multiline)
                                {
                                    var currentTextHeight = WriteText(RptCanvas, rowText, rowFont, tmpPos, top);
                                    if (currentTextHeight > textHeight)
                                    {
                                        textHeight = currentTextHeight;
                                    }
                                }
                                else
                                {
                                    // Splits only on "\r\n", so a lone "\n" stays inside a line.
                                    // Each line after the first moves top down by the tallest
                                    // height seen so far in the row, or by HeightInternal when
                                    // none yet, and later cells of the same row draw at this lower
                                    // position; three lines of height 24 move top by 48 here, and
                                    // the last 24 is added at the end of the method.
                                    rowTextLines = rowText.Split("\r\n");
                                    for (int i = 0; i <= rowTextLines.Length - 1; i++)
                                    {
                                        if (i > 0)
                                        {
                                            if (textHeight > 0)
                                            {
                                                top += textHeight;
                                            }
                                            else
                                            {
                                                top += row.HeightInternal;
                                            }
                                        }
                                        rowText = rowTextLines[i];
                                        var currentTextHeight = WriteText(RptCanvas, rowText, rowFont, tmpPos, top);
                                        if (currentTextHeight > textHeight)
                                        {
                                            textHeight = currentTextHeight;
                                        }
                                    }
                                }
                                #endregion
                            }
                        }
                    }
                    #endregion
                    break;
                case ReportJsonModel.RowModelTypeEnum.Line:
                    #region Line
                    // The line spans the full band, not the narrowed one, at the vertical middle
                    // of HeightInternal rounded to an int: top 100 and height 10 draw at y 105.
                    // Setting rowTextEmpty makes a line row always take its height.
                    RptCanvas.DrawLine(RowPosLeft, Convert.ToInt32(top + (row.HeightInternal / 2d)), RowPosRight, Convert.ToInt32(top + (row.HeightInternal / 2d)), PenBlack);
                    rowTextEmpty = false;
                    #endregion
                    break;
                case ReportJsonModel.RowModelTypeEnum.Picture:
                    #region Picture
                    // Only a negative ImageIndex draws anything: the item's Logo, centred on the
                    // full bitmap width, so width 576 and a logo 400 wide give x 88. top moves by
                    // the logo height here, and HeightInternal is added on top only when
                    // ShowIfEmpty is set.
                    rowTextEmpty = true; // Vynuceni zobrazeni logo pri nastaveni Show empty/not empty
                    if (row.ImageIndex != null)
                    {
                        if (row.ImageIndex < 0)
                        {
                            var logoImage = RptItem.Logo;
                            if (logoImage != null)
                            {
                                var logoImagePos = (RowWidth - logoImage.Width) / 2;
                                RptCanvas.DrawImage(logoImage, logoImagePos, top);
                                top += logoImage.Height;
                            }
                        }
                    }
                    #endregion
                    break;
            }

            // This is the same as ShowIfEmpty || !rowTextEmpty. Measured text height takes
            // precedence over HeightInternal, so tallest text 24 with HeightInternal 30 advances
            // top by 24.
            if (row.ShowIfEmpty || (!row.ShowIfEmpty && !rowTextEmpty))
            {
                if (textHeight > 0)
                {
                    top += textHeight;
                }
                else
                {
                    top += row.HeightInternal;
                }
            }
        }

        /// <summary>
        /// y is the top of the text box: FontMetrics.Top is negative (above the baseline), so y 100
        /// with Top -18 puts the baseline at 118. The returned height is Bottom - Top truncated,
        /// for example 5 - (-18) = 23.
        /// </summary>
        private int WriteText(SkiaSharp.SKCanvas canvas, string text, SkiaSharp.SKPaint font, int x, int y)
        {
            var font_metrics = font.FontMetrics;
            var fh = y - (int)font_metrics.Top;
            canvas.DrawText(text, x, fh, font);

            return (int)(font_metrics.Bottom - font_metrics.Top);
        }

        /// <summary>
        /// Writes the reset and raster header bytes, then the image rows from top to bottom, each
        /// byte holding eight horizontal pixels with the leftmost in the high bit. The header
        /// counts Width / 8 bytes per row while the loop writes one byte for each started group of
        /// 8, so the image width is expected to be a multiple of 8, such as 576 giving 72.
        /// </summary>
        private static byte[] GeneratePrinterRawStrFromBitmap(SkiaSharp.SKBitmap img)
        {
            //https://theether.net/download/store_public/BIXOLON%20ESC%20POS%20Command%20Quick%20Reference%20rev.1.2.pdf

            System.IO.MemoryStream PrinterData = new System.IO.MemoryStream(32000);

            #region Header GS v 0 m xL xH yL yH  xL + xH * 256 = pocet sloupcu / 8, yL + yH * 256 = pocet root

            PrinterData.WriteByte(27); // Reset
            PrinterData.WriteByte(64);

            PrinterData.WriteByte(29); // GS v 0. 48 = 0 = mode normal
            PrinterData.WriteByte(118);
            PrinterData.WriteByte(48);
            PrinterData.WriteByte(48);

            // Bytes per row go out low byte first: 576 pixels give 72, written as 72 then 0.
            int xx = img.Width / 8;
            byte v;
            byte v1 = (byte)(xx / 256);
            v = (byte)(xx - v1 * 256);
            PrinterData.WriteByte(v);
            PrinterData.WriteByte(v1);

            // The row count is split the same way: 600 rows give 88 then 2, since 2 * 256 + 88 =
            // 600.
            int yy = img.Height;
            v1 = (byte)(yy / 256);
            v = (byte)(yy - v1 * 256);
            PrinterData.WriteByte(v);
            PrinterData.WriteByte(v1);

            #endregion
            #region Data
            byte wv;
            for (int ri = 0; ri <= img.Height - 1; ri++)
            {
                for (int ci = 0; ci < img.Width; ci += 8)
                {
                    wv = 0;

                    // Any pixel that is not exactly white becomes a dot, so grey edges of text
                    // print black.
                    if (img.GetPixel(ci, ri) != SkiaSharp.SKColors.White)
                    {
                        wv += 0x80;
                    }
                    if (img.GetPixel(ci + 1, ri) != SkiaSharp.SKColors.White)
                    {
                        wv += 0x40;
                    }
                    if (img.GetPixel(ci + 2, ri) != SkiaSharp.SKColors.White)
                    {
                        wv += 0x20;
                    }
                    if (img.GetPixel(ci + 3, ri) != SkiaSharp.SKColors.White)
                    {
                        wv += 0x10;
                    }
                    if (img.GetPixel(ci + 4, ri) != SkiaSharp.SKColors.White)
                    {
                        wv += 0x08;
                    }
                    if (img.GetPixel(ci + 5, ri) != SkiaSharp.SKColors.White)
                    {
                        wv += 0x04;
                    }
                    if (img.GetPixel(ci + 6, ri) != SkiaSharp.SKColors.White)
                    {
                        wv += 0x02;
                    }
                    if (img.GetPixel(ci + 7, ri) != SkiaSharp.SKColors.White)
                    {
                        wv += 0x01;
                    }

                    PrinterData.WriteByte(wv);
                }
            }
            #endregion

            return PrinterData.ToArray();
        }

        /// <summary>
        /// Vytvori list na zaklade dsColumnIndex filtru, Tzn. Jsou ponechany pouze radky splnujici podminku
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="dsColumnIndex"></param>
        /// <param name="dsValue"></param>
        /// <returns></returns>
        private static List<object[]> GetDataForRegion(List<object[]> rows, int dsColumnIndex, int dsValue, int dataOffset)
        {
            // Keeps, in their original order, the rows whose value at dsColumnIndex + dataOffset
            // equals dsValue; that cell must hold a boxed int, or the cast throws.
            List<object[]> res = new List<object[]>(32); // Predpoklad asi 32 zaznamu
            if (rows == null || rows.Count == 0)
            {
                // A null or empty input is returned as it is, so callers can get null instead of
                // an empty list.
                return rows;
            }

            foreach (object[] row in rows)
            {
                if ((int)row[dsColumnIndex + dataOffset] == dsValue)
                {
                    res.Add(row);
                }
            }

            return res;
        }
    }
}

using SkiaSharp;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MelriVan.Reports
{
    /// <summary>
    /// Model sestavy pro tisk na klientovi (zdroj RPTJX_* v Properties/Resources). Regions are
    /// printed in order; a region with DsRTValue repeats its rows for every data row whose
    /// DsRTColumn holds that value.
    /// </summary>
    [DataContract]
    public class ReportJsonModel
    {
        public enum RowModelTypeEnum
        {
            Text = 0,
            Line = 1,
            Picture = 2
        }

        public enum StringAlignment
        {
            Near = 0,
            Center = 1,
            Far = 2
        }

        #region vlastnosti
        [DataMember]
        public int ReportType { get; set; }
        [DataMember]
        public int SpecificType { get; set; }
        [DataMember]
        public int ReportWidthPx { get; set; }
        /// <summary>
        /// Data column (relative to the data offset) that holds the row type.
        /// </summary>
        [DataMember]
        public int DsRTColumn { get; set; }
        /// <summary>
        /// Font of the cells that have none of their own.
        /// </summary>
        [DataMember]
        public Font DefaultFont { get; set; }
        [DataMember]
        public List<Region> Regions { get; set; }

        [IgnoreDataMember]
        public bool ContainsLogoCell { get; private set; }
        #endregion

        /// <summary>
        /// Creates the fonts and row heights once after loading; a row without Height gets the
        /// line height of the default font.
        /// </summary>
        public void PreInitialize()
        {
            DefaultFont.PreInitialize();
            ContainsLogoCell = false;
            foreach (Region region in Regions)
            {
                foreach (Row row in region.Rows)
                {
                    row.HeightInternal = row.Height > 0 ? row.Height : DefaultFont.Height;
                    if (row.Type == RowModelTypeEnum.Picture && row.ImageIndex < 0)
                    {
                        ContainsLogoCell = true;
                    }
                    if (row.Cells != null)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            if (cell.Font == null)
                            {
                                cell.Font = DefaultFont;
                            }
                            cell.Font.PreInitialize();
                        }
                    }
                }
            }
        }

        [DataContract]
        public class Region
        {
            [DataMember]
            public int? DsRTValue { get; set; }
            [DataMember]
            public bool HideIfEmpty { get; set; }
            [DataMember]
            public List<Row> Rows { get; set; }
        }

        [DataContract]
        public class Row
        {
            [DataMember]
            public RowModelTypeEnum Type { get; set; }
            [DataMember]
            public List<Cell> Cells { get; set; }
            [DataMember]
            public int? DsEnableColumn { get; set; }
            [DataMember]
            public int? DsEnableValue { get; set; }
            [DataMember]
            public int Height { get; set; }
            /// <summary>
            /// Negative = the venue logo.
            /// </summary>
            [DataMember]
            public int? ImageIndex { get; set; }
            [DataMember]
            public bool ShowIfEmpty { get; set; }

            [IgnoreDataMember]
            public int HeightInternal { get; set; }
        }

        [DataContract]
        public class Cell
        {
            [DataMember]
            public int? DsColumn { get; set; }
            /// <summary>
            /// Literal text, or the format of the DsColumn value ("N2" or "{0} Kč").
            /// </summary>
            [DataMember]
            public string Value { get; set; }
            [DataMember]
            public StringAlignment CellAlign { get; set; }
            [DataMember]
            public StringAlignment ContentAlign { get; set; }
            [DataMember]
            public int? Width { get; set; }
            [DataMember]
            public bool Multiline { get; set; }
            [DataMember]
            public Font Font { get; set; }
        }

        [DataContract]
        public class Font
        {
            /// <summary>
            /// Font family; null = the system font.
            /// </summary>
            [DataMember]
            public string Name { get; set; }
            [DataMember]
            public float Size { get; set; }

            [IgnoreDataMember]
            public int Height { get; private set; }
            [IgnoreDataMember]
            public SKPaint FontNormalLeft { get; private set; }
            [IgnoreDataMember]
            public SKPaint FontNormalCenter { get; private set; }
            [IgnoreDataMember]
            public SKPaint FontNormalRight { get; private set; }
            [IgnoreDataMember]
            public SKPaint FontBoldLeft { get; private set; }
            [IgnoreDataMember]
            public SKPaint FontBoldCenter { get; private set; }
            [IgnoreDataMember]
            public SKPaint FontBoldRight { get; private set; }

            internal void PreInitialize()
            {
                if (FontNormalLeft != null)
                {
                    return;
                }
                SKTypeface normal = SKTypeface.FromFamilyName(Name, SKFontStyle.Normal);
                SKTypeface bold = SKTypeface.FromFamilyName(Name, SKFontStyle.Bold);
                FontNormalLeft = CreatePaint(normal, false, SKTextAlign.Left);
                FontNormalCenter = CreatePaint(normal, false, SKTextAlign.Center);
                FontNormalRight = CreatePaint(normal, false, SKTextAlign.Right);
                FontBoldLeft = CreatePaint(bold, true, SKTextAlign.Left);
                FontBoldCenter = CreatePaint(bold, true, SKTextAlign.Center);
                FontBoldRight = CreatePaint(bold, true, SKTextAlign.Right);
                SKFontMetrics metrics = FontNormalLeft.FontMetrics;
                Height = (int)(metrics.Bottom - metrics.Top);
            }

            /// <summary>
            /// No antialiasing: the raster step prints every pixel that is not pure white. A
            /// family without a bold face is emboldened.
            /// </summary>
            private SKPaint CreatePaint(SKTypeface typeface, bool bold, SKTextAlign align)
            {
                return new SKPaint
                {
                    Typeface = typeface,
                    TextSize = Size,
                    TextAlign = align,
                    Color = SKColors.Black,
                    IsAntialias = false,
                    FakeBoldText = bold && !typeface.IsBold
                };
            }
        }
    }
}

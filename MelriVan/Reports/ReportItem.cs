/*
 * Holds one report's print settings, serialized through DataContract, together with a layout model
 * and a logo that are not serialized and are rebuilt by Prepare. Prepare looks up the layout only
 * for Klient printing, then PrepareLogo fits the session's Provozovna logo into the printable
 * width. Print wraps a logo into an image array and hands the item and the data to
 * ReportEngine.Print.
 */
using SkiaSharp;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Runtime.Serialization;
using MelriVan.Services.Interface;
using MelriVan.Services;

namespace MelriVan.Reports
{
    [DataContract]
    [DebuggerDisplay("Name={ReportName}")]
    public class ReportItem
    {
        #region vlastnosti
        [DataMember]
        public ReportTypeEnum ReportType { get; set; }
        [DataMember]
        public string ReportName { get; set; }
        [DataMember]
        public ReportPrintWhereEnum PrintWhere { get; set; }
        [DataMember]
        public int IdReport { get; set; }
        [DataMember]
        public int IdBonTyp { get; set; }
        [DataMember]
        public string PrinterName { get; set; }
        [DataMember]
        public ReportMargins Margins { get; set; }

        [IgnoreDataMember]
        public ReportJsonModel ReportModel { get; set; }
        [IgnoreDataMember]
        public SKImage Logo { get; set; }

        #endregion

        #region Pomocne metody

        /// <summary>
        /// The layout model is copied only when withModel is true; otherwise the target keeps its
        /// own.
        /// </summary>
        public void CopyTo(ReportItem report, bool withModel)
        {
            report.ReportType = ReportType;
            report.ReportName = ReportName;
            report.PrintWhere = PrintWhere;
            report.IdReport = IdReport;
            report.IdBonTyp = IdBonTyp;
            report.PrinterName = PrinterName;
            report.Margins = Margins;
            report.Logo = Logo;

            if (withModel)
            {
                report.ReportModel = ReportModel;
            }
        }

        /// <summary>
        /// ReportModel is cleared first, so it stays null for any PrintWhere other than Klient and
        /// when the lookup fails, with aEx then describing why; IdReport serves as the
        /// SpecificType.
        /// </summary>
        public void Prepare(out AppException aEx)
        {
            aEx = null;

            // Jen pokud je specificke nastaveni pro reporty, jinak se pouzije default
            ReportModel = null;
            if (PrintWhere == ReportPrintWhereEnum.Klient)
            {
                var model = ReportEngine.ModelFind(ReportType, IdReport, out aEx);
                if (aEx != null)
                {
                    return;
                }
                ReportModel = model;
                Logo = null;
                PrepareLogo();
            }
        }

        /// <summary>
        /// Sets Logo only when a layout and a session exist, the layout has a logo cell and the
        /// logo has a width. A wider logo is scaled to fit between the margins: with width 576 and
        /// margins of 20 the limit is 536, so an 800 by 400 logo becomes 536 by 268; a narrower
        /// logo is used as it is.
        /// </summary>
        public void PrepareLogo()
        {
            int logoMaxWidth;
            float resizeScale;
            SKImage tmpLogo;
            SKBitmap tmpLogoBitmap;
            SKBitmap tmpLogoResize;

            var session = ClientCoreBase.This.CisnikAppSessionInfo;
            Logo = null;
            if (ReportModel == null || session == null)
            {
                return;
            }
            tmpLogo = session.Provozovna.LogoImage;
            // Jen pokud model obsahuje polozku pro zoraeni + a pokud existuje alespon muj null logo
            if (ReportModel.ContainsLogoCell && tmpLogo != null && tmpLogo.Width > 0)
            {
                logoMaxWidth = ReportModel.ReportWidthPx - Margins.LeftUM - Margins.RightUM;
                if (tmpLogo.Width > logoMaxWidth)
                {
                    resizeScale = (float)logoMaxWidth / (float)tmpLogo.Width;
                    tmpLogoBitmap = SKBitmap.FromImage(tmpLogo);
                    // Resized into Gray8, the same colour type as the report canvas.
                    tmpLogoResize = tmpLogoBitmap.Resize(new SKImageInfo((int)(tmpLogo.Width * resizeScale), (int)(tmpLogo.Height * resizeScale), SKColorType.Gray8), SKFilterQuality.High);
                    tmpLogoBitmap.Dispose();
                    Logo = SKImage.FromBitmap(tmpLogoResize);
                    tmpLogoResize.Dispose();
                }
                else
                {
                    Logo = tmpLogo;
                }
            }
        }

        /// <summary>
        /// A non-null logo becomes a one-element array and a null logo gives null; the task returns
        /// null when printing succeeds.
        /// </summary>
        public Task<AppException> Print(List<object[]> data, int dataOffset, SkiaSharp.SKImage logo)
        {
            SKImage[] images = null;
            if(logo != null)
            {
                images = new SKImage[] { logo };
            }
            return ReportEngine.Print(this, data, dataOffset, images);
        }
        #endregion
    }
}

/*
 * Loads every report layout stored as a resource string whose key starts with "RPTJX_",
 * deserializes it into a ReportJsonModel and files it by ReportType and then by SpecificType.
 * Create must run before GetReportTypeList or ModelFind, which read the static dictionary it
 * builds. Layouts that fail to deserialize are collected in InitAExList and the load goes on.
 * Print runs the document printer and turns any failure into a returned AppException instead of an
 * exception.
 */
using MelriVan.Properties;
using MelriVan.Services;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace MelriVan.Reports
{
    public class ReportEngine
    {
        /// <summary>
        /// The outer key is ReportType and the inner key SpecificType; inner key 0 serves as the
        /// default in ModelFind.
        /// </summary>
        private static Dictionary<int, Dictionary<int, ReportJsonModel>> reportsList;
        public static List<AppException> InitAExList;

        internal static void Create()
        {
            reportsList = new Dictionary<int, Dictionary<int, ReportJsonModel>>();
            InitAExList = new List<AppException>();

            // Reads the resource set of the current UI culture, loading it if needed and falling
            // back to parent cultures.
            foreach (System.Collections.DictionaryEntry entry in Resources.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true))
            {
                if (entry.Key.ToString().StartsWith("RPTJX_"))
                {
                    string reportName = entry.Key.ToString();
                    reportName = reportName.Substring(6, reportName.Length - 6);
                    // The result is either the model or an AppException describing the failure.
                    object rptModelAEx_o = JSONHelper.NetDeserialize(entry.Value.ToString(), typeof(ReportJsonModel), 0);
                    if (rptModelAEx_o is AppException aEx)
                    {
                        InitAExList.Add(aEx);
                        continue;
                    }
                    var rptModel = (ReportJsonModel)rptModelAEx_o;
                    // Models are initialised before being stored, so every stored model is ready
                    // for printing.
                    rptModel.PreInitialize();
                    Dictionary<int, ReportJsonModel> aReportSpecificModelDictionary = null;

                    if (!reportsList.TryGetValue(rptModel.ReportType, out aReportSpecificModelDictionary))
                    {
                        aReportSpecificModelDictionary = new Dictionary<int, ReportJsonModel>();
                        reportsList.Add(rptModel.ReportType, aReportSpecificModelDictionary);
                    }

                    // Add throws on a second layout with the same ReportType and SpecificType,
                    // which stops Create.
                    aReportSpecificModelDictionary.Add(rptModel.SpecificType, rptModel);
                }
            }
        }

        /// <summary>
        /// Vrati list akceptovatelnych nastaveni
        /// </summary>
        /// <param name="reportType"></param>
        /// <returns></returns>
        public static Dictionary<int, ReportJsonModel> GetReportTypeList(int reportType)
        {
            // An unknown type gets a new empty dictionary that is not stored, so changes to it do
            // not reach the index.
            Dictionary<int, ReportJsonModel> res = null;
            if (!reportsList.TryGetValue(reportType, out res))
            {
                res = new Dictionary<int, ReportJsonModel>();
            }
            return res;
        }

        /// <summary>
        /// Tries the exact SpecificType first and then SpecificType 0: asking for 5 when only 0
        /// exists returns the 0 layout. When neither exists, or the type is unknown, it returns
        /// null and sets aEx.
        /// </summary>
        public static ReportJsonModel ModelFind(ReportTypeEnum reportType, int specificType, out AppException aEx)
        {
            //Mohu dostat list ruznych nastaveni 0(default), a SpecificType, ktere pouzit.
            aEx = null;
            Dictionary<int, ReportJsonModel> ReportListForType = GetReportTypeList((int)reportType);

            if (ReportListForType.Count == 0)
            {
                aEx = new AppException("Pro sestavu " + reportType.ToString() + " se nepodařilo najít model.");
                return null;
            }

            ReportJsonModel reportModel;
            if (ReportListForType.TryGetValue(specificType, out reportModel))
            {
                return reportModel;
            }
            else
            {
                ReportListForType.TryGetValue(0, out reportModel);
                if (reportModel == null)
                {
                    aEx = new AppException("Pro sestavu " + reportType.ToString() + " a typ [" + specificType.ToString() + "] se nepodařilo najít model.");
                    return null;
                }
                else
                {
                    return reportModel;
                }
            }
        }

        /// <summary>
        /// A new document is made for each call; null means the print went through, otherwise the
        /// AppException carries the original exception as its cause.
        /// </summary>
        public static async Task<AppException> Print(ReportItem rptItem, List<object[]> data, int dataOffset, SkiaSharp.SKImage[] images)
        {
            var printDocument = new PrintDocumentDroidEx(rptItem, data, dataOffset, images);
            try
            {
                await printDocument.Print();
            }
            catch (Exception ex)
            {
                return new AppException("Tisk se nezdařil", ex);
            }
            return null;
        }
    }
}

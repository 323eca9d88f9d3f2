using MelriVan.Models.Core;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    /// Kontrakty pro nacteni a ulozeni datovych kolekci a volani metod na serveru
    /// </summary>
    public static class JXGCollection
    {
        /// <summary>
        /// Pozadavek na nacteni seznamu z pohledu nebo tabulky
        /// </summary>
        [DataContract]
        public class JXCollectionLoadRequest
        {
            [DataMember]
            public string ObjectName { get; set; }
            [DataMember]
            public string[] Columns { get; set; }
            [DataMember]
            public string FilterStatic { get; set; }
            [DataMember]
            public string FilterDynamic { get; set; }
            [DataMember]
            public string Order { get; set; }
            /// <summary>
            /// Maximalni pocet radku, null = bez omezeni
            /// </summary>
            [DataMember]
            public int? RowCount { get; set; }
            [DataMember]
            public string PostOp { get; set; }

            public static JXCollectionLoadRequest LoadListRequestGenerate(string objectName, string[] columns, string filterStatic, string filterDynamic, string order, int? rc, string postOp)
            {
                return new JXCollectionLoadRequest()
                {
                    ObjectName = objectName,
                    Columns = columns,
                    FilterStatic = filterStatic,
                    FilterDynamic = filterDynamic,
                    Order = order,
                    RowCount = rc,
                    PostOp = postOp
                };
            }
        }

        /// <summary>
        /// Pozadavek na ulozeni kolekce
        /// </summary>
        [DataContract]
        public class JXCollectionStore
        {
            [DataMember]
            public JXCollectionHeaderStore Hdr { get; set; }
            [DataMember]
            public string PostOpMethod { get; set; }
        }

        [DataContract]
        public class JXCollectionHeaderStore
        {
            [DataMember]
            public CollectionKindEnum CollectionKind { get; set; }
            [DataMember]
            public DataObjectKindEnum DataObjectKind { get; set; }
            /// <summary>
            /// Nazev ukladaneho objektu
            /// </summary>
            [DataMember]
            public string Source { get; set; }
            [DataMember]
            public JXCollectionRowStore[] Rows { get; set; }
        }

        [DataContract]
        public class JXCollectionRowStore
        {
            [DataMember]
            public JXSPParamCollection Keys { get; set; }
            [DataMember]
            public JXSPParamCollection Cols { get; set; }
            [DataMember]
            public DataOpTypeEnum Op { get; set; }
        }

        /// <summary>
        /// Pojmenovany parametr; value je primitivni hodnota (int, decimal, string, bool) nebo null
        /// </summary>
        [DataContract]
        public class JXSPParam
        {
            [DataMember]
            public string name { get; set; }
            [DataMember]
            public object value { get; set; }

            public JXSPParam(string name, object value)
            {
                this.name = name;
                this.value = value;
            }
        }

        /// <summary>
        /// Seznam parametru, na siti pole
        /// </summary>
        [CollectionDataContract]
        public class JXSPParamCollection : List<JXSPParam>
        {
            public JXSPParamCollection()
            {
            }

            private JXSPParamCollection(int capacity) : base(capacity)
            {
            }

            public static JXSPParamCollection Create(int capacity)
            {
                return new JXSPParamCollection(capacity);
            }

            public static JXSPParamCollection Create(params JXSPParam[] items)
            {
                JXSPParamCollection retVal = new JXSPParamCollection(items.Length);
                retVal.AddRange(items);
                return retVal;
            }
        }

        /// <summary>
        /// Tabulkovy parametr volani metody
        /// </summary>
        [DataContract]
        public class JXSPTableParam
        {
        }

        /// <summary>
        /// Volani metody na serveru
        /// </summary>
        [DataContract]
        public class JXMethodRequest
        {
            [DataMember]
            public string method { get; set; }
            [DataMember]
            public JXSPParam[] @params { get; set; }
            /// <summary>
            /// Mimo transakci
            /// </summary>
            [DataMember]
            public bool nit { get; set; }
            /// <summary>
            /// Timeout, -2 = vychozi
            /// </summary>
            [DataMember]
            public int tmo { get; set; }
            [DataMember]
            public JXSPTableParam[] tableparams { get; set; }
        }

        /// <summary>
        /// Odpoved na nacteni a ulozeni kolekce a na volani metody: vysledkove sady (radky jsou pole hodnot) a vystupni parametry
        /// </summary>
        [DataContract]
        public class JXDataMultiresultResponse
        {
            [DataMember]
            public List<JXCollectionBase<object[]>> results { get; set; }
            [DataMember]
            public JXSPParamCollection outparams { get; set; }

            /// <summary>
            /// Radky vysledkove sady i, null kdyz sada neni
            /// </summary>
            public List<object[]> GetResultOrDefault(int i)
            {
                if (results == null || i < 0 || i >= results.Count || results[i] == null)
                    return null;
                return results[i].items;
            }

            public JXCollectionBase<object[]> GetFirstResultJX()
            {
                if (results == null || results.Count == 0)
                    return null;
                return results[0];
            }

            public List<object[]> GetFirstResult()
            {
                return GetResultOrDefault(0);
            }

            /// <summary>
            /// Prvni radek prvni sady, null kdyz neni
            /// </summary>
            public object[] GetFirstRow()
            {
                List<object[]> rows = GetFirstResult();
                if (rows == null || rows.Count == 0)
                    return null;
                return rows[0];
            }

            /// <summary>
            /// Hodnota vystupniho parametru podle nazvu, null kdyz parametr neni
            /// </summary>
            public object GetParamValue(string name)
            {
                if (outparams == null)
                    return null;
                foreach (JXSPParam p in outparams)
                {
                    if (p != null && p.name == name)
                        return p.value;
                }
                return null;
            }
        }
    }
}

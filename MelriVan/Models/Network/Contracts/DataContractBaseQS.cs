/*
 * Holds a UTF-8 text body as a contract and, when it is a query string, the parsed name/value
 * pairs. The typed getters pass that collection and the name to QueryStringHelper and return its
 * success flag. JSONDeserialize parses the same Text as JSON instead. With the public constructor,
 * both Text and QS stay null.
 */
using MelriVan.Helpers;
using MelriVan.Services;
using MelriVan.Services.Interface;
using System;
using System.Collections.Specialized;
using System.Text;
using Xamarin.Forms;

namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    ///  QS = Query String formata, existuje tu jak QS tak JSON deserializace
    /// </summary>
    public class DataContractBaseQS : DataContractBase
    {
        public DataContractBaseQS() : base()
        {

        }

        internal DataContractBaseQS(byte[] buffer, int offset, int len, bool isQS) : base()
        {
            // Only the len bytes from offset are decoded, so header bytes in front of the body
            // stay out of Text.
            this.Text = Encoding.UTF8.GetString(buffer, offset, len);
            // When isQS is false, QS stays null, and every getter below then hands null to
            // QueryStringHelper.
            if (isQS)
                this.QS = System.Web.HttpUtility.ParseQueryString(this.Text);
        }

        /// <summary>
        /// Content jako QueryString
        /// </summary>        
        public NameValueCollection QS { get; }
        public string Text { get; }

        public bool GetGuid(string name, ref Guid value)
        {
            return QueryStringHelper.GetGuid(this.QS, name, ref value);
        }

        public bool GetString(string name, ref string value)
        {
            return QueryStringHelper.GetString(this.QS, name, ref value);
        }

        public bool GetStringArr(string name, string delimiter, ref string[] value)
        {
            return QueryStringHelper.GetStringArr(this.QS, name, delimiter, ref value);
        }

        public bool GetInt(string name, ref int value)
        {
            return QueryStringHelper.GetInt(this.QS, name, ref value);
        }

        public bool GetLong(string name, ref long value)
        {
            return QueryStringHelper.GetLong(this.QS, name, ref value);
        }

        public bool GetArray(string name, ref byte[] value)
        {
            return QueryStringHelper.GetArray(this.QS, name, ref value);
        }

        /// <summary>
        /// Fills the given object from QS and returns that same instance, not a new one.
        /// </summary>
        public object ObjectFromQS(object obj)
        {
            QueryStringHelper.ObjectFromQS(obj, this.QS);
            return obj;
        }

        /// <summary>Deserializuje a prida chybu je-li</summary>
        public object JSONDeserialize(Type toType, ref AppException aEx)
        {
            // NetDeserialize signals failure by returning an AppException in place of the object.
            // In that case the error goes to aEx, is shown to the user as a toast through
            // DependencyService, and null is returned. On success aEx is left as it was.
            object retObj = JSONHelper.NetDeserialize(this.Text, toType, 0);
            if (retObj is AppException)
            {
                aEx = (AppException)retObj;
                DependencyService.Resolve<IToast>().Show(aEx.GetAllMessages());
                return null;
            }
            else
            {
                return retObj;
            }
        }
    }
}

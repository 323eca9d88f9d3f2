/*
 * Carries a response's status (state, server error, HTTP status code, reason phrase and raw body
 * stream) together with message metadata, and copies or compares contract members by reflection.
 * SetStatuses and SetMSResult return the same instance, so a freshly created object can be given
 * its status in one expression. The protected constructor reuses SetStatuses to carry an earlier
 * response's error state into a new object. CopyDataMembersToNewJX and IsTheSame both look only at
 * public properties marked DataMember that have a setter, so status properties such as State, Data
 * or StatusCode are neither copied nor compared.
 */
using MelriVan.Helpers;
using MelriVan.Services;
using MelriVan.Services.Interface;
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using Xamarin.Forms;

namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    /// Komunikacni kontrakt
    /// </summary>
    [DataContract]
    public class DataContractBase : IDataContractBase
    {
        /// <summary>
        /// Pri chybe vyvolanou na serveru
        /// </summary>
        public AppException AppException { get; private set; }
        public HttpStatusCode StatusCode { get; private set; }
        public string ReasonPhrase { get; private set; }
        public MemoryStream Data { get; private set; }
        public ResponseStateEnum State { get; private set; } = ResponseStateEnum.OK;
        public MessageDCTypeEnum MsgDCType { get; set; }
        public MessageContentTypeEnum MsgContentType { get; set; }
        public MessageRequestTypeEnum MsgRequestType { get; set; }
        public int MsgRequestId { get; set; }
        public int MsgRequestIdent { get; set; }
        public object Tag { get; set; }
        public RequestResponseCacheItem RequestDCB { get; set; }

        public DataContractBase()
        {// ResponseStateEnum.OK
            this.State = ResponseStateEnum.OK;
        }

        public DataContractBase(ResponseStateEnum state, AppException aEx)
        {
            this.State = state;
            this.AppException = aEx;
        }

        /// <summary>
        /// A null argument leaves the defaults, with State OK and no AppException. Only the four
        /// status values are taken over; Data and the message metadata are not.
        /// </summary>
        protected DataContractBase(DataContractBase errorFromResponse)
        {
            if (errorFromResponse == null)
                return;
            SetStatuses(errorFromResponse.State, errorFromResponse.AppException, errorFromResponse.StatusCode, errorFromResponse.ReasonPhrase);
        }

        /// <summary>
        /// Replaces all four status values at once, so passing null for aEx clears an earlier
        /// error. The instance is returned so that it can be set right after it is created.
        /// </summary>
        public DataContractBase SetStatuses(ResponseStateEnum state, AppException aEx, HttpStatusCode statusCode, string reasonPhrase)
        {
            this.State = state;
            this.AppException = aEx;
            this.StatusCode = statusCode;
            this.ReasonPhrase = reasonPhrase;
            return this;
        }

        /// <summary>
        /// Unlike SetStatuses, this leaves AppException as it was and stores the body stream in
        /// Data.
        /// </summary>
        public DataContractBase SetMSResult(ResponseStateEnum state, MemoryStream ms, HttpStatusCode statusCode, string reasonPhrase)
        {
            State = state;
            Data = ms;
            StatusCode = statusCode;
            ReasonPhrase = reasonPhrase;
            return this;
        }

        /// <summary>
        /// The copy has the runtime type of this object, not DataContractBase. Each writable
        /// DataMember property is assigned by value, so reference-type members such as lists end up
        /// shared between the original and the copy, not duplicated.
        /// </summary>
        public DataContractBase CopyDataMembersToNewJX()
        {
            Type thisType = GetType();
            AppException noExColl = new AppException((Exception)null);
            DataContractBase retValue = (DataContractBase)ObjectHelper.CreateObjectInstance(thisType, ref noExColl);
            foreach (PropertyInfo pi in thisType.GetProperties())
            {
                if (pi.GetCustomAttributes(typeof(DataMemberAttribute), false).Length >= 1)
                {
                    if (pi.CanWrite)
                    {
                        object curValue = pi.GetValue(this);
                        pi.SetValue(retValue, curValue);
                    }
                }
            }

            return retValue;
        }

        public bool IsTheSame(DataContractBase jx, ref PropertyInfo piDiff)
        {
            return DataContractBase.IsTheSame(this, jx, ref piDiff);
        }

        /// <summary>
        /// Two nulls are equal, and one null is not. Objects of different runtime types are never
        /// equal. Otherwise every writable DataMember property is compared with object.Equals, and
        /// the method stops at the first mismatch. Reference-type members compare by reference
        /// unless they override Equals, so two separate lists with the same contents count as
        /// different.
        /// </summary>
        public static bool IsTheSame(DataContractBase jx1, DataContractBase jx2, ref PropertyInfo piDiff)
        {
            if (jx1 == null && jx2 == null)
            {
                return true;
            }
            if ((jx1 != null && jx2 == null) || (jx1 == null && jx2 != null))
            {
                return false;
            }
            Type tpJX1 = jx1.GetType();
            Type tpJX2 = jx2.GetType();
            if (tpJX1 != tpJX2)
            {
                return false;
            }

            foreach (PropertyInfo pi in tpJX1.GetProperties())
            {
                if (pi.GetCustomAttributes(typeof(DataMemberAttribute), false).Length >= 1)
                {
                    if (pi.CanWrite)
                    {
                        object curValue1 = pi.GetValue(jx1);
                        object curValue2 = pi.GetValue(jx2);
                        if (!object.Equals(curValue1, curValue2))
                        {
                            // piDiff is written only on a mismatch; when the result is true it
                            // keeps whatever the caller passed in.
                            piDiff = pi;
                            return false;
                        }
                    }
                }
            }

            return true;
        }
    }
}

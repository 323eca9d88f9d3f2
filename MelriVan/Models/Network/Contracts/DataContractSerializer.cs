/*
 * Turns contract objects into JSON and back, with a type-name prefix that lets the receiver pick
 * the concrete class. The static constructor lists, by simple name, every type in the executing
 * assembly that is in the namespace of IDataContractBase and carries DataContractAttribute.
 * SerializeWithTypeAppend writes this layout at offset: a 2-byte name length, the UTF-8 type name,
 * then the JSON. DeserializeWithTypeAppend reads the name at offset, looks up the type and reads
 * the JSON that follows. AppExceptionDeserialize rebuilds a nested exception chain from the error
 * rows sent by the server.
 */
using MelriVan.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    /// Objekt pro serializaci contraktu ServerClient do a z streamu
    /// </summary>
    public class DataContractSerializer
    {
        static string NS;
        static DataContractJsonSerializerSettings DctJsonSerializerSettings;
        /// <summary>
        /// Kolekce typu s atributem DataContract
        /// </summary>
        static List<KeyValuePair<string, Type>> JxTypes;

        static DataContractSerializer()
        {
            NS = (typeof(IDataContractBase)).Namespace;
            DctJsonSerializerSettings = new DataContractJsonSerializerSettings();
            // Every DateTime member is written and read with this one fixed pattern, so both sides
            // must use it.
            DctJsonSerializerSettings.DateTimeFormat = new DateTimeFormat("yyyy-MM-dd HH:mm:ss.fff");

            // Types are keyed by their simple Name only. If two listed types share a name, the
            // lookup in DeserializeWithTypeAppend takes the first one.
            var classList = Assembly.GetExecutingAssembly().GetTypes().Where(a => a.Namespace == NS);
            Type attributeType = typeof(DataContractAttribute);
            IEnumerable<System.Reflection.CustomAttributeData> attrs;
            Boolean wasFound;
            List<KeyValuePair<string, Type>> jxTypes = new List<KeyValuePair<string, Type>>(64);
            foreach (Type currJX in classList)
            {
                if (currJX.Namespace != NS)
                    continue;
                attrs = currJX.CustomAttributes;
                if (attrs.Count() < 1)
                    continue;
                wasFound = false;
                foreach (CustomAttributeData attr in attrs)
                {
                    if (attr.AttributeType == attributeType)
                    {
                        wasFound = true;
                        break;
                    }
                }
                if (wasFound)
                {
                    jxTypes.Add(new KeyValuePair<string, Type>(currJX.Name, currJX));
                    // JxTypes is assigned only once a matching type is found, so it stays null if
                    // the namespace has no DataContract type.
                    JxTypes = jxTypes;
                }
            }
        }

        /// <summary>
        /// Vytvori akceptovatelny objekt a deserializuje do nej obsah jx
        /// </summary>
        public static DataContractBase DeserializeWithTypeAppend(MemoryStream sourceStream, int offset, ref AppException aEx)
        {
            DataContractJsonSerializer serializer;
            DataContractBase retValue = null;

            // nacist celou naplny buffer bez slicu...
            byte[] buffer = sourceStream.GetBuffer();
            // pos is passed by reference to AtoSTR and then used to place the stream before the
            // JSON, so reading starts after the name.
            int pos = offset;
            string jxName = ArrayConvs.AtoSTR(buffer, ref pos);

            Type tpJX = null;
            foreach (KeyValuePair<string, Type> itm in JxTypes)
            {
                if (itm.Key == jxName)
                {
                    tpJX = itm.Value;
                    break;
                }
            }
            if (tpJX is null)
            {
                aEx = new AppException($"Typ pro deserializaci [{jxName}] se nepodařilo najít");
                return null;
            }

            // For offset 0 the JSON read starts exactly at pos; a non-zero offset is subtracted
            // back out.
            sourceStream.Position = pos - offset;
            serializer = new DataContractJsonSerializer(tpJX, DctJsonSerializerSettings);

            try
            {
                retValue = (DataContractBase)serializer.ReadObject(sourceStream);
            }
            catch (Exception ex)
            {
                aEx = new AppException("Deserializace odpovědi se nezdařila", ex);
            }
            // Any non-null aEx counts here, including one passed in by the caller. The result is
            // then a fresh instance of the looked-up type with State Ex and BadRequest, so callers
            // still receive the expected class.
            if (aEx != null)
            {
                retValue = (DataContractBase)Activator.CreateInstance(tpJX);
                retValue.SetStatuses(ResponseStateEnum.Ex, aEx, HttpStatusCode.BadRequest, null);
            }
            // The stream is closed after a successful type lookup, whether or not reading
            // succeeded.
            sourceStream.Close();

            return retValue;
        }

        /// <summary>
        /// Example with offset 0 and a type named JXFoo: bytes 0-1 hold the length 5, bytes 2-6
        /// hold the name, and the JSON starts at byte 7. Bytes before offset are zero-filled by
        /// MemoryStream. The stream is returned positioned at the end of the JSON, not rewound.
        /// </summary>
        public static MemoryStream SerializeWithTypeAppend(object obj, int offset)
        {
            MemoryStream ms = new MemoryStream(4096);

            Type tpJX = obj.GetType();
            byte[] nameBuffer = Encoding.UTF8.GetBytes(tpJX.Name);

            // rezervace na 2 byty na delce nazvu maximalne do 65536
            ms.Position = offset + nameBuffer.Length + 2;
            // The JSON is written first, into the space after the reserved header. The length and
            // name are filled in afterwards through the underlying buffer.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(tpJX, DctJsonSerializerSettings);
            serializer.WriteObject(ms, obj);

            byte[] buffer = ms.GetBuffer();
            ArrayConvs.Copy2B(ArrayConvs.IStoA(Convert.ToInt16(nameBuffer.Length)), ref buffer, offset);
            ArrayConvs.Copy(nameBuffer, ref buffer, offset + 2, nameBuffer.Length);

            ms.Flush();
            return ms;
        }

        /// <summary>
        /// Plain JSON with no name prefix, so it cannot be read back with
        /// DeserializeWithTypeAppend. The position is left at the end.
        /// </summary>
        public static MemoryStream SerializeRaw(object obj)
        {
            MemoryStream ms = new MemoryStream(4096);

            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType(), DctJsonSerializerSettings);
            serializer.WriteObject(ms, obj);

            ms.Flush();
            return ms;
        }

        /// <summary>
        /// Rows are processed from last to first, and each new exception wraps the previous one as
        /// its inner exception. So items[0] becomes the outermost exception and the last row the
        /// innermost. Example with three rows: row 2 is built with no inner exception, row 1 wraps
        /// it, and row 0 wraps row 1. An empty list gives a single placeholder AppException.
        /// </summary>
        internal static AppException AppExceptionDeserialize(JXGException.JXAppException resp)
        {
            Exception prev = null;
            var exRows = resp.items;
            if (exRows.Count > 0)
            {
                for (int i = exRows.Count - 1; i >= 0; i--)
                {
                    prev = AppExceptionDeserializeItem(exRows[i], prev, i == 0);
                }
            }
            else
            {
                prev = new AppException("INTERNAL ERROR HANDLER: Error was not posted");
            }

            // The cast holds because row 0 is built with isLast true, and
            // AppExceptionDeserializeItem returns an AppException both for app rows and for
            // isLast.
            return (AppException)prev;
        }

        /// <summary>
        /// isLast marks the outermost row. Non-app rows become a plain Exception everywhere else,
        /// so only the top of the chain is forced to be an AppException.
        /// </summary>
        private static Exception AppExceptionDeserializeItem(JXGException.JXExceptionRow item, Exception innerEx, bool isLast)
        {
            Exception ret;
            if (item.IsApp)
            {
                ret = new AppException(item.Message, item.IdEvent, item.Severity, item.SeverityState, item.Type, innerEx);
            }
            else
            {
                if (isLast)
                {
                    ret = new AppException(item.Message, innerEx);
                }
                else
                {
                    ret = new Exception(item.Message, innerEx);
                }
            }
            return ret;
        }
    }
}

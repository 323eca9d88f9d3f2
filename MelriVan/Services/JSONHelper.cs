/*
 * Converts objects to and from JSON with the data-contract serializer and one shared settings
 * object, so dates use the same text pattern in both directions. The text and byte-array readers
 * both hand off to the stream overload, which does the read and returns either the object or an
 * AppException. The writers produce a string, a file, or a MemoryStream positioned just after the
 * JSON.
 */
using MelriVan.Helpers;
using MelriVan.Models;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace MelriVan.Services
{
    public class JSONHelper
    {
        /// <summary>
        /// Every reader and writer here uses this, so a date written by one method parses in
        /// another; the pattern keeps milliseconds as three digits.
        /// </summary>
        private static DataContractJsonSerializerSettings dctJsonSerializerSettings = new DataContractJsonSerializerSettings
        {
            DateTimeFormat = new DateTimeFormat("yyyy-MM-dd HH:mm:ss.fff"),
        };


        public static object NetDeserialize(string textUTF8, Type toType, int offset = 0)
        {
            // Empty text and a null type give null rather than an AppException, so callers must
            // handle both outcomes.
            if (textUTF8 == null || textUTF8 == "")
                return null;

            if (toType == null)
                return null;

            // The offset counts bytes of the UTF-8 encoding, not characters: for text that starts
            // with a two-byte letter, offset 2 skips just that letter.
            return NetDeserialize(new MemoryStream(Encoding.UTF8.GetBytes(textUTF8)), toType, offset);
        }


		public static object NetDeserialize(byte[] textUTF8Bytes, Type toType, int offset = 0, int count = -1)
		{
            // A negative count reads to the end: 10 bytes with offset 3 give a 7-byte view. The
            // view already starts at offset, so the stream overload gets 0.
            var ms = new MemoryStream(textUTF8Bytes, offset, count < 0 ? textUTF8Bytes.Length - offset : count);

			return NetDeserialize(ms, toType, 0);
		}


		public static object NetDeserialize(Stream sourceStream, Type toType, int offset = 0)
		{
           
            var jsonSerializer = new DataContractJsonSerializer(toType, dctJsonSerializerSettings); 

			object retObject = null;
			Exception ex = null;

            if (offset > 0)
			    sourceStream.Position = offset; 
            else
                sourceStream.Position = 0; 

			try
			{
				retObject = jsonSerializer.ReadObject(sourceStream);
			}
			catch (Exception ex0)
			{
				ex = ex0;
			}

			// Failures are returned, not thrown, so the result is either the target type or an
			// AppException and must be type-checked before a cast.
			if (ex != null)
				retObject = new AppException(ex);

			sourceStream.Close();

			return retObject;
		}


		public static MemoryStream NetSerializeToMS(object obj, int offset)
		{
			// 4096 is only the initial capacity. Writing from offset leaves that many zero bytes
			// before the JSON, and the stream comes back with Position at the end of the JSON, not
			// rewound, so Position marks the written length.
			MemoryStream sourceStream = new MemoryStream(4096);
			sourceStream.Position = offset;

			var jsonSerializer = new DataContractJsonSerializer(obj.GetType(), dctJsonSerializerSettings); 
			jsonSerializer.WriteObject(sourceStream, obj);
			sourceStream.Flush();

			return sourceStream;
		}

		/// <summary>
		/// 	Ze souboru načte serializovaný objekt .. pokud dojde k chybě vrací null
		/// </summary>
		/// <param name="offset">Offset (preselect) v fill file, od jakého bytu deserializovat</param>
		public static object NetDeserializeFromFile(string folder, string file, Type type, int offset = 0)
		{
			return NetDeserializeFromFile(IOHelper.GetPath(folder, file), type, offset);
		}

		/// <summary>
		/// Ze souboru načte serializovaný objekt .. pokud dojde k chybě vrací null
		/// </summary>
		/// <param name="offset">Offset (preselect) v file od jakého bytu deserializovat</param>
		public static object NetDeserializeFromFile(string path, Type type, int offset = 0)
		{
			string serJSON = IOHelper.GetFileTextContent(path);
			if (serJSON == null || serJSON == "")
				return null;

			try
			{
				// A deserialization failure arrives here as an AppException return value, not as
				// an exception; the catch turns exceptions thrown on the way, such as from
				// creating the serializer, into null.
				return NetDeserialize(serJSON, type, offset);
			}
			catch
			{
				return null; //void Item
			}
		}


		public static string NetSerialize(object obj)
		{
			MemoryStream sourceStream = new MemoryStream();

			var jsonSerializer = new DataContractJsonSerializer(obj.GetType(), dctJsonSerializerSettings); 

            jsonSerializer.WriteObject(sourceStream, obj);
			sourceStream.Position = 0;

			StreamReader sr = new StreamReader(sourceStream);
			string s = sr.ReadToEnd();
			sr.Close();

			return s;
		}


		internal static MemoryStream NetSerializeToBuffer(object obj, int offset)
		{
			MemoryStream sourceStream = new MemoryStream(4096);
			sourceStream.Position = offset;

			var jsonSerializer = new DataContractJsonSerializer(obj.GetType(), dctJsonSerializerSettings); 
			jsonSerializer.WriteObject(sourceStream, obj);
			sourceStream.Flush();

			return sourceStream;
		}


		public static bool NetSerializeToFile(object obj, string folder, string file)
		{
			return NetSerializeToFile(obj, IOHelper.GetPath(folder, file));
		}

		/// <summary>
		/// Zapíše serializovatelný objekt do souboru vymaže soubor a objekt zapíše do čistého souboru
		/// </summary>
		/// <returns>vrací true,když je to v poho...</returns>
		public static bool NetSerializeToFile(object obj, string path)
		{
			if (path == null || path == "")
				return false;

			try
			{
				var serDevText = NetSerialize(obj);
				File.WriteAllText(path, serDevText);
			}
			catch
			{
				return false;
			}

			return true;
		}



	}
}

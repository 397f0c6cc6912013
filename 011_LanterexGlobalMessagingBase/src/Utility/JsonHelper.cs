using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Newtonsoft.Json;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Runtime.Serialization.Formatters;

namespace Lanterex.GlobalMessaging.Base.Utility
{

    /// <summary>
    /// Base class for converters that create the target object from the supplied JSON fields.
    /// </summary>
    public abstract class JsonCreationConverter<T> : JsonConverter
    {
        /// <summary>
        /// Derived class creates a new object
        /// based on the supplied JSON fields.
        /// </summary>
        protected abstract T Create(Type objectType, JObject jObject);

        /// <summary>
        /// Determines whether this instance can convert the specified Object.
        /// This converter must be applied to a JSON deserialization operation
        /// specifying that the object type to be deserialized must be or inherit from T.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns>
        ///   <c>true</c> if this instance can convert the specified object type; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanConvert(Type objectType)
        {
            return typeof(T).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// use default reader to read into JObject and then populate the created object
        /// from its fields.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, Object existingValue,
            JsonSerializer serializer)
        {
            // Load JObject from stream
            JObject jObject = JObject.Load(reader);

            // Create target object based on JObject
            T res = Create(objectType, jObject);

            // Populate the object properties
            serializer.Populate(jObject.CreateReader(), res);

            return res;
        }

        /// <summary>
        /// Writing is not supported by this converter.
        /// </summary>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Convert a dictionary into a JSON string representation and back.
    /// </summary>
    public class JsonToDictionarySerializer
    {
        /// <summary>
        /// Serializes an object with the data contract JSON serializer.
        /// </summary>
        public static string Serialize<T>(T obj)
        {
            string result = null;
            try
            {
                var serializer = new DataContractJsonSerializer(typeof(T));
                var ms = new MemoryStream();
                serializer.WriteObject(ms, obj);
                var jsonBytes = ms.ToArray();
                result = Encoding.UTF8.GetString(jsonBytes, 0, jsonBytes.Length);
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Deserializes an object with the data contract JSON serializer.
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            var res = default(T);
            try
            {
                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                {
                    var ds = new DataContractJsonSerializer(typeof(T));
                    res = (T)ds.ReadObject(ms);
                }
            }
            catch (Exception)
            {
            }
            return res;
        }

        /// <summary>
        /// JSON.NET Serializer
        /// </summary>
        public static string JsonDotNetSerialize(IDictionary<string, object> obj)
        {
            string result = null;
            try
            {
                result = JsonConvert.SerializeObject(obj, Formatting.None, new JsonSerializerSettings()
                {
                    TypeNameHandling = TypeNameHandling.None,
                    TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple
                });
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// JSON.NET Deserializer
        /// </summary>
        public static IDictionary<string, object> JsonDotNetDeserialize(string json)
        {
            IDictionary<string, object> result = null;
            try
            {
                var test = JsonConvert.DeserializeObject(json, new JsonSerializerSettings()
                {
                    TypeNameHandling = TypeNameHandling.None,
                    TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple
                });

                JObject jobject = test as JObject;
                if (jobject != null)
                {
                    result = jobject.ToDictionary();
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
    }


    /// <summary>
    /// Handling deserialization by converting JSON objects to hash table objects.
    /// </summary>
    public static class JObjectExtensions
    {
        /// <summary>
        /// Converts a JSON object and its nested objects to dictionaries.
        /// </summary>
        public static IDictionary<string, object> ToDictionary(this JObject @object)
        {
            var result = @object.ToObject<Dictionary<string, object>>();

            var jsonObjects = result.Where(r => r.Value != null && r.Value.GetType() == typeof(JObject)).Select(r => r.Key).ToList();
            jsonObjects.ForEach(key => result[key] = ((JObject)result[key]).ToDictionary());

            return result;
        }

    }

}

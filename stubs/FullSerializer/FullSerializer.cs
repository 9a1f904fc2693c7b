// Stand-in for the FullSerializer library (not available here): fsSerializer, fsData, fsJsonParser, fsJsonPrinter, fsResult over Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace FullSerializer
{
    public class fsData
    {
        internal JToken token;
        public fsData() { token = JValue.CreateNull(); }
        internal fsData(JToken t) { token = t ?? JValue.CreateNull(); }
    }

    public struct fsResult
    {
        public string FormattedMessages;
        /// <summary>
        /// Any message at all counts as failure here, unlike FullSerializer, where a successful
        /// result may still carry warning messages.
        /// </summary>
        public bool Succeeded => FormattedMessages == null;
        public static fsResult Success => new fsResult();
        public static fsResult Fail(string message) => new fsResult { FormattedMessages = message };

        public fsResult AssertSuccess()
        {
            if (!Succeeded) throw new Exception(FormattedMessages);
            return this;
        }
    }

    public static class fsJsonParser
    {
        public static fsData Parse(string input) { return new fsData(JToken.Parse(input)); }
    }

    public static class fsJsonPrinter
    {
        public static string PrettyJson(fsData data) { return data.token.ToString(Formatting.Indented); }
        public static string CompressedJson(fsData data) { return data.token.ToString(Formatting.None); }
    }

    public class fsSerializer
    {
        // Public instance fields only, as FullSerializer does by default; "$type" where the runtime type differs.
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return new List<MemberInfo>(objectType.GetFields(BindingFlags.Public | BindingFlags.Instance));
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }

        /// <summary>
        /// Reference loops are dropped here, unlike FullSerializer, which writes shared and cyclic
        /// references as $id and $ref entries.
        /// </summary>
        readonly JsonSerializer json = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            TypeNameHandling = TypeNameHandling.Auto,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        });

        public fsResult TrySerialize(Type storageType, object instance, out fsData data)
        {
            try
            {
                var writer = new JTokenWriter();
                json.Serialize(writer, instance, storageType);
                data = new fsData(writer.Token);
                return fsResult.Success;
            }
            catch (Exception e) { data = new fsData(); return fsResult.Fail(e.Message); }
        }

        public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
        {
            try
            {
                if (result != null && !storageType.IsValueType && data.token is JObject)
                    json.Populate(data.token.CreateReader(), result);
                else
                    result = data.token.ToObject(storageType, json);
                return fsResult.Success;
            }
            catch (Exception e) { return fsResult.Fail(e.Message); }
        }

        public fsResult TryDeserialize<T>(fsData data, ref T instance)
        {
            object result = instance;
            var r = TryDeserialize(data, typeof(T), ref result);
            if (r.Succeeded) instance = (T)result;
            return r;
        }
    }
}

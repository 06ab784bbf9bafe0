// Stand-in for JsonFx's JsonWriter: writes an object's public fields as JSON (enums as numbers) through Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    public class JsonWriter
    {
        /// <summary>Public instance fields only; a read replaces what the constructor filled in.</summary>
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new PublicFieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, Settings);
        }

        private sealed class PublicFieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return new List<MemberInfo>(objectType.GetFields(BindingFlags.Public | BindingFlags.Instance));
            }
        }
    }
}

/*
 * Serializes an object to compact JSON with the listed property names left out at every nesting
 * level, using a contract resolver that marks each matching property as ignored; properties that
 * would loop back to an object already being written are skipped instead of throwing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

// Framework members added for part 047 (TORVIVO.CompanyPkg) by helper c47.
namespace TORVIVO.Framework
{
    public static partial class JsonHelper
    {
        /// <summary>JSON text of the object without the named properties (at every level).</summary>
        public static string SerializeObject(object o, params string[] ignoreProperties)
        {
            return JsonConvert.SerializeObject(o, Formatting.None, new JsonSerializerSettings
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                ContractResolver = new IgnorePropertiesResolver(ignoreProperties)
            });
        }

        private class IgnorePropertiesResolver : DefaultContractResolver
        {
            private readonly HashSet<string> names;

            public IgnorePropertiesResolver(IEnumerable<string> names)
            {
                // A null ignore list becomes an empty set, so nothing is dropped.
                this.names = new HashSet<string>(names ?? Enumerable.Empty<string>());
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                // Matching is case-sensitive on the JSON name and applies to every type, so "Id"
                // drops Id from nested objects too.
                if (names.Contains(property.PropertyName)) property.Ignored = true;
                return property;
            }
        }
    }
}

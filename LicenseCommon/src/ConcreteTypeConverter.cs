/*
 * Lets JSON properties typed as interfaces deserialize by always building TConcrete, while writing
 * uses the value's normal serialization.
 */
using System;

namespace LicenseCommon
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public class ConcreteTypeConverter<TConcrete> : Newtonsoft.Json.JsonConverter
    {
        public override bool CanConvert(System.Type objectType) => true;

        /// <summary>
        /// Ignores objectType and existingValue, so a new TConcrete is created each time.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
            => serializer.Deserialize<TConcrete>(reader);

        public override void WriteJson(JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer) => serializer.Serialize(writer, value);
    }
}

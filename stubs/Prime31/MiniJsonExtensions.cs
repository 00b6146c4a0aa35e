// Stand-in for Prime31's MiniJSON extensions: JSON text to Hashtable and back, handed on to
// System.Text.Json. Objects read as Hashtable, arrays as ArrayList, numbers as double, and strings,
// booleans and null as themselves; text that is not a JSON object reads as null.
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

public static class MiniJsonExtensions
{
	public static Hashtable hashtableFromJson(this string json)
	{
		if (string.IsNullOrEmpty(json))
			return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Read(doc.RootElement) as Hashtable;
		}
		catch (JsonException)
		{
			return null;
		}
	}

	public static string toJson(this Hashtable obj)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				Write(writer, obj);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	private static object Read(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
					table[property.Name] = Read(property.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(Read(item));
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	private static void Write(Utf8JsonWriter writer, object value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
		}
		else if (value is string)
		{
			writer.WriteStringValue((string)value);
		}
		else if (value is bool)
		{
			writer.WriteBooleanValue((bool)value);
		}
		else if (value is IDictionary)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				writer.WritePropertyName(entry.Key.ToString());
				Write(writer, entry.Value);
			}
			writer.WriteEndObject();
		}
		else if (value is IList)
		{
			writer.WriteStartArray();
			foreach (object item in (IList)value)
				Write(writer, item);
			writer.WriteEndArray();
		}
		else if (value is int || value is long || value is short || value is byte)
		{
			writer.WriteNumberValue(System.Convert.ToInt64(value));
		}
		else if (value is float)
		{
			writer.WriteNumberValue((float)value);
		}
		else if (value is double || value is decimal)
		{
			writer.WriteNumberValue(System.Convert.ToDouble(value));
		}
		else
		{
			writer.WriteStringValue(value.ToString());
		}
	}
}

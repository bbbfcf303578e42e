// Stand-in for the Unity engine's PlayerPrefs and JsonUtility. PlayerPrefs keep their values in a file in
// Application.persistentDataPath; JsonUtility writes an object's public fields, an object reference as
// its instance ID, and puts back the object with that ID when it reads.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        internal static void Reload() => values = null;

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var text) && int.TryParse(text, out var number) ? number : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.GetValueOrDefault(key, defaultValue);

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        /// <summary>
        /// In this stub every set writes the whole file at once, unlike Unity, whose PlayerPrefs
        /// reach disk on PlayerPrefs.Save or when the application quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            var json = new JsonObject();
            // Only public fields are written here; Unity's JsonUtility also writes private fields
            // marked SerializeField.
            foreach (var field in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                json[field.Name] = typeof(Object).IsAssignableFrom(field.FieldType)
                    ? new JsonObject { ["instanceID"] = (field.GetValue(obj) as Object)?.GetInstanceID() ?? 0 }
                    : JsonSerializer.SerializeToNode(field.GetValue(obj), field.FieldType);
            }
            return json.ToJsonString();
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            var fields = JsonNode.Parse(json).AsObject();
            foreach (var field in objectToOverwrite.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!fields.TryGetPropertyValue(field.Name, out var value))
                {
                    continue;
                }
                if (typeof(Object).IsAssignableFrom(field.FieldType))
                {
                    var found = Object.FindByInstanceID((int)value["instanceID"]);
                    field.SetValue(objectToOverwrite, field.FieldType.IsInstanceOfType(found) ? found : null);
                }
                else
                {
                    field.SetValue(objectToOverwrite, value?.Deserialize(field.FieldType));
                }
            }
        }
    }
}

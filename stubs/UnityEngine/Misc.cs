// Stand-in for the Unity engine (not the engine): the console, the data path the host sets,
// JsonUtility (handed on to Newtonsoft.Json), assets, attributes and a silent AudioSource.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static string dataPath;
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint = false) => JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Sprite : Object { }

    /// <summary>There is no sound device here: Play does nothing.</summary>
    public class AudioSource : Behaviour
    {
        public void Play() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

// Stand-in for the engine's logging, application paths, inspector attributes and two namespaces the game imports.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>Log lines: Log to standard output, errors to standard error.</summary>
	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "save");
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { }
}

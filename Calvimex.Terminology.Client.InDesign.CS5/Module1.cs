using System;

/// <summary>
/// The bridge's helpers that CLIApplication calls: creating the term application by name and
/// reading the host's strings.
/// </summary>
internal static class Module1
{
	/// <summary>
	/// Creates an object of the type typeName from the assembly assemblyName (found beside the
	/// bridge) with its constructor without parameters.
	/// </summary>
	public static object CreateInstance(string assemblyName, string typeName)
	{
		return Activator.CreateInstance(assemblyName, typeName).Unwrap();
	}

	/// <summary>
	/// The characters of the host's string as a string.
	/// </summary>
	public static unsafe string ToManagedString(WideString* str)
	{
		return new string(str->GrabUTF16Buffer(), 0, str->CharCount());
	}
}

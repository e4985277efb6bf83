/*
 * Writes and reads objects as binary files with BinaryFormatter. Reading goes through
 * RestrictedBinder, which resolves each type named in the stream and rejects any type not from
 * this program's assembly or not a plain System or System.Collections.Generic type of the core
 * library.
 */
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Utility
{
	public static class SerialiseHelp {
		public static void SerialiseObject<T>(T serializableObject, string fileName)
		{
			// A null object writes nothing and leaves any existing file as it was.
			if (serializableObject == null) { return; }
			
			System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// FileMode.Create replaces any existing file, and FileShare.None keeps other openers
			// out until Close.
			System.IO.Stream stream = new FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
			formatter.Serialize(stream, serializableObject);
			stream.Close();
		}
		public static T DeserialiseObject<T>(string fileName)
		{
			System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// Must be set before Deserialize so that every type in the stream passes through
			// BindToType.
			formatter.Binder = new RestrictedBinder();
			using System.IO.Stream stream = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
			T results = (T) formatter.Deserialize(stream);
			stream.Close();
			return results;
		}

		// only lets types of this program and plain system types through when reading a file
		private sealed class RestrictedBinder : SerializationBinder {
			public override System.Type BindToType(string assemblyName, string typeName)
			{
				// GetType returns null for a type it cannot find, which is rejected the same way
				// as a disallowed type.
				System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
				if (type == null || !IsAllowed(type)) {
					throw new SerializationException("Type not allowed: " + typeName);
				}
				return type;
			}
			private static bool IsAllowed(System.Type type)
			{
				// Arrays and generic types are judged by their element and type arguments first.
				// For example, Dictionary<string, a program type> passes its arguments and is then
				// allowed as a System.Collections.Generic type.
				if (type.IsArray) return IsAllowed(type.GetElementType());
				if (type.IsGenericType) {
					foreach (System.Type argument in type.GetGenericArguments()) {
						if (!IsAllowed(argument)) return false;
					}
				}
				if (type.Assembly == typeof(SerialiseHelp).Assembly) return true;
				if (type.Assembly != typeof(object).Assembly) return false;
				// Delegates are refused even though their types sit in the System namespace.
				if (typeof(System.Delegate).IsAssignableFrom(type)) return false;
				if (type.FullName == "System.DelegateSerializationHolder") return false;
				return type.Namespace == "System" || type.Namespace == "System.Collections.Generic";
			}
		}
	}
	
}

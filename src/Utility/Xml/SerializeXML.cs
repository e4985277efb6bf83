/*
 * Saves objects to XML files and loads them back with XmlSerializer. Failures are logged or
 * swallowed rather than thrown, so callers only see a logged error or a default result.
 */
using System;
using System.Text;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Utility.Xml
{
	// performs serialisation and de-serialisation of objects marked with : Serializable
public class SerializeXML  {
	
	
	public static void SerializeObject<T>(T serializableObject, string fileName)
	{
		if (serializableObject == null) { return; }
		
		try
		{
			// create the DIR of this file automatically
			int AfterRightmostSlash=fileName.LastIndexOf('/');
			// Only forward slashes count. For saves/slot1.xml the saves directory is created
			// first, while a name whose only slash is at index 0 gets no directory.
			if (AfterRightmostSlash>0) {
				string DirectoryPath=fileName.Substring(0,AfterRightmostSlash);
				if(!Directory.Exists(DirectoryPath)){
					Directory.CreateDirectory(DirectoryPath);
				}
			}
			XmlSerializer serializer = new XmlSerializer(serializableObject.GetType());
			// Encoding.Unicode writes the file as UTF-16.
			XmlWriter writer = new XmlTextWriter( fileName,  Encoding.Unicode);
			serializer.Serialize(writer, serializableObject);
			writer.Close();
		}
		catch (Exception e)
		{
			Debug.LogError (e);
		}
	}

	public static T DeSerializeObject<T>(string fileName)
	{
		if (string.IsNullOrEmpty(fileName)) { return default(T);}
		
		T objectOut = default(T);
		
		try
		{
			XmlDocument xmlDocument = new XmlDocument();
			// With no resolver, external entities and DTDs referenced by the file are not fetched.
			xmlDocument.XmlResolver = null;
			
			xmlDocument.Load(fileName);
			
			string xmlString = xmlDocument.OuterXml;
			
			using (StringReader read = new StringReader(xmlString))
			{
				Type outType = typeof(T);
				
				XmlSerializer serializer = new XmlSerializer(outType);
				
				using (XmlReader reader = new XmlTextReader(read) { XmlResolver = null })
				{
					objectOut = (T) serializer.Deserialize(reader);
					
					reader.Close();
				}
				
				read.Close();
			}
		}
		catch (Exception e)
		{
		}
		// Returns default(T) for an empty name or any failure, because the empty catch leaves
		// objectOut untouched.
		return objectOut;
	}
	}
	
}

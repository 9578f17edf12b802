/*
 * Writes an object to an XML file and reads it back with XmlSerializer. When extraTypes is given
 * it is passed to the serializer so that derived types in the object graph can be handled.
 */
namespace Common.Utility
{
	using System;
	using System.IO;
	using System.Xml.Serialization;

	public static class XmlHelper
	{
		public static void ObjectToXml<T>(T obj, String fileName, Type[] extraTypes = null) where T : class
		{
			XmlSerializer serializer;
			if (extraTypes == null)
			{
				serializer = new XmlSerializer(typeof(T));
			}
			else
			{
				serializer = new XmlSerializer(typeof(T), extraTypes);
			}

			// StreamWriter opened this way overwrites any existing file at fileName.
			using (StreamWriter sw = new StreamWriter(fileName))
			{
				serializer.Serialize(sw, obj);
			}
		}

		public static T XmlToObject<T>(String fileName, Type[] extraTypes = null) where T : class
		{
			XmlSerializer serializer;
			if(extraTypes == null)
			{
				serializer = new XmlSerializer(typeof(T));
			}
			else
			{
				serializer = new XmlSerializer(typeof(T), extraTypes);
			}

			using (StreamReader sr = new StreamReader(fileName))
			{
				// The as cast yields null rather than throwing when the deserialized object is not
				// a T.
				return serializer.Deserialize(sr) as T;
			}
		}
	}
}

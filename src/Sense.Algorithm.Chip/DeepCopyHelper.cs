/*
 * Deep-copies an object by serialising it to XML in memory and reading it back; only what
 * XmlSerializer handles, such as public fields and read-write properties, survives the copy.
 */
using System.IO;
using System.Xml.Serialization;

namespace Sense.Algorithm.Chip
{
    public static class DeepCopyHelper
    {
        /// <summary>通过XmlSerializer深拷贝</summary>
        public static T DeepCopyWithXmlSerializer<T>(T obj)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (MemoryStream ms = new MemoryStream())
            {
                serializer.Serialize(ms, obj);
                ms.Position = 0;
                return (T)serializer.Deserialize(ms);
            }
        }
    }
}

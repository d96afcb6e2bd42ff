/*
 * Process-wide configuration held in the static Cfg instance: the host adds products and sets the
 * current id. GetProduct looks a product up by id, giving null when none matches and the first
 * match when ids repeat.
 */
using System.Collections.Generic;
using System.IO;

namespace Sense.Algorithm.Chip
{
    /// <summary>程序配置，产品列表由主程序填写</summary>
    public class AppCfg
    {
        public static AppCfg Cfg = new AppCfg();

        /// <summary>当前产品ID</summary>
        public int setProductID;
        public List<ProductInfo> Products = new List<ProductInfo>();

        public ProductInfo GetProduct(int id)
        {
            return Products.Find(p => p.id == id);
        }

        /// <summary>字节写入文件，目录不存在则创建</summary>
        public static void ByteToFile(string path, byte[] bytes)
        {
            // GetFullPath keeps a bare file name such as "a.bin" from yielding an empty directory
            // name, which CreateDirectory would reject.
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(path, bytes);
        }
    }
}

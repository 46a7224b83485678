using System;
using System.Text;

namespace Selrolio.Lib.Imps.Tcp
{
    /// <summary>
    /// 通讯编码器：文本与字节之间的转换
    /// </summary>
    public class Coder
    {
        /// <summary>
        /// 编码方式
        /// </summary>
        public enum EncodingMothord
        {
            /// <summary>
            /// UTF-8编码
            /// </summary>
            UTF8
        }

        private readonly Encoding _encoding;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="encodingMothord">编码方式</param>
        public Coder(EncodingMothord encodingMothord)
        {
            switch (encodingMothord)
            {
                case EncodingMothord.UTF8:
                    _encoding = new UTF8Encoding(false);
                    break;
                default:
                    throw new ArgumentException("不支持的编码方式：" + encodingMothord);
            }
        }

        /// <summary>
        /// 字节解码为文本
        /// </summary>
        /// <param name="dataBytes">字节</param>
        /// <param name="size">长度</param>
        /// <returns>文本</returns>
        public string GetEncodingString(byte[] dataBytes, int size)
        {
            return _encoding.GetString(dataBytes, 0, size);
        }

        /// <summary>
        /// 文本编码为字节
        /// </summary>
        /// <param name="datagram">文本</param>
        /// <returns>字节</returns>
        public byte[] GetTextBytes(string datagram)
        {
            return _encoding.GetBytes(datagram);
        }
    }
}

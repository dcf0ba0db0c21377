namespace newdllBase
{
    using Ionic.Zlib;

    public static class gzCompress
    {
        /// <summary>
        /// Returns the gzip stream of the bytes.
        /// </summary>
        public static byte[] Compress(byte[] data)
        {
            return GZipStream.CompressBuffer(data);
        }
    }
}

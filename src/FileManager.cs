/*
 * Static file helpers. Two of them gzip-compress and decompress one file by streaming it in
 * 4096-byte chunks through GZipStream. The third copies a directory tree recursively. Each reports
 * success as a bool, and an exception in the guarded steps turns into false rather than being
 * thrown.
 */
namespace MorePower
{
    using System.IO;
    using System.IO.Compression;

    public class FileManager
    {
        public FileManager()
        {
        }

        /// <summary>
        /// Creates or truncates destPath. An error after that point returns false and leaves
        /// whatever was already written at destPath.
        /// </summary>
        public static bool CompressFile(string srcPath, string destPath)
        {
            int read;
            byte[] buf = new byte[4096];

            FileStream stream1 = null;
            FileStream stream2 = null;
            GZipStream gzipStream = null;

            try
            {
                stream1 = new FileStream(srcPath, FileMode.Open);

                stream2 = new FileStream(destPath, FileMode.Create);
                gzipStream = new GZipStream(stream2, CompressionMode.Compress);

                read = stream1.Read(buf, 0, buf.Length);
                while (read > 0)
                {
                    gzipStream.Write(buf, 0, read);
                    read = stream1.Read(buf, 0, buf.Length);
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                if (stream1 != null)
                {
                    stream1.Close();
                }
                // The GZipStream is closed before its underlying file stream, so the compressed
                // trailer is written out before the file is closed.
                if (gzipStream != null)
                {
                    gzipStream.Close();
                }
                if (stream2 != null)
                {
                    stream2.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Reads through GZipStream until Read returns 0, writing the plain bytes to destPath,
        /// which is created or truncated first.
        /// </summary>
        public static bool DecompressFile(string srcPath, string destPath)
        {
            int read;
            byte[] buf = new byte[4096];

            FileStream stream1 = null;
            FileStream stream2 = null;
            GZipStream gzipStream = null;

            try
            {
                stream1 = new FileStream(srcPath, FileMode.Open);
                gzipStream = new GZipStream(stream1, CompressionMode.Decompress);

                stream2 = new FileStream(destPath, FileMode.Create);

                read = gzipStream.Read(buf, 0, buf.Length);
                while (read > 0)
                {
                    stream2.Write(buf, 0, read);
                    read = gzipStream.Read(buf, 0, buf.Length);
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                if (stream1 != null)
                {
                    stream1.Close();
                }
                if (gzipStream != null)
                {
                    gzipStream.Close();
                }
                if (stream2 != null)
                {
                    stream2.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the files first, overwriting existing ones, then creates each missing
        /// subdirectory and recurses into it. dstPath must already exist. The first failure returns
        /// false and leaves the items already copied in place. The listing calls sit outside the
        /// try blocks, so errors from them propagate as exceptions.
        /// </summary>
        public static bool CopyDirectory(string srcPath, string dstPath)
        {
            string f;
            string d, dp;
            string dc;

            // ファイルの処理
            foreach (string fp in Directory.GetFiles(srcPath))
            {
                f = Path.GetFileName(fp);
                // The destination path is joined with a backslash separator.
                dc = dstPath + "\\" + f;

                try
                {
                    File.Copy(fp, dc, true);
                }
                catch
                {
                    return false;
                }
            }

            // ディレクトリの処理
            foreach (string sd in Directory.GetDirectories(srcPath))
            {
                d = Path.GetFileName(sd);
                dp = dstPath + "\\" + d;

                try
                {
                    if (!Directory.Exists(dp))
                    {
                        Directory.CreateDirectory(dp);
                    }
                }
                catch
                {
                    return false;
                }

                if (!CopyDirectory(sd, dp))
                {
                    return false;
                }
            }
            return true;
        }

    }
}

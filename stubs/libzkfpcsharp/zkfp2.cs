// Stand-in for the fingerprint scanner's SDK wrapper (libzkfpcsharp.dll), for running the program
// without the device. Only the members the program calls are here.
// The device is a folder named "scanner" beside the program; a finger press is a file put into it,
// holding a raw 8-bit grayscale image of the width x height that GetParameters reports.
// A template is the image's mean brightness over a 16 x 16 grid of blocks; DBMatch scores two
// templates by how far those means lie apart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace libzkfpcsharp
{
    /// <summary>
    /// Imitates the scanner SDK with files. GetDeviceCount is 1 only while the scanner folder
    /// exists, OpenDevice then returns the fixed handle 1, and every device call checks for that
    /// handle. AcquireFingerprint takes the oldest file in the folder (by write time, then by name)
    /// and deletes it. It pads or cuts the file to 256 x 256 pixels and packs the 16 x 16 block
    /// means after a 4-byte marker into a 1028-byte template, which Parse checks. Database handles
    /// count up from 100 in a locked dictionary that holds copies of the templates, and Terminate
    /// drops them all. DBMatch gives 1000 minus 25 points per grey level of mean block difference,
    /// never below 0: a difference of 4 levels gives 900, and 40 or more gives 0.
    /// </summary>
    public static class zkfperrdef
    {
        public const int ZKFP_ERR_OK = 0;
        public const int ZKFP_ERR_FAIL = -1;
        public const int ZKFP_ERR_CAPTURE = -8;
        public const int ZKFP_ERR_INVALID_HANDLE = -7;
        public const int ZKFP_ERR_INVALID_TEMPLATE = -10;
        public const int ZKFP_ERR_NOT_FOUND = -17;
    }

    public static class zkfp
    {
        public const int ZKFP_ERR_OK = zkfperrdef.ZKFP_ERR_OK;
    }

    public static class zkfp2
    {
        public const int ImageWidth = 256;
        public const int ImageHeight = 256;
        const int Grid = 16;
        const int Cells = Grid * Grid;
        static readonly byte[] Magic = { (byte)'F', (byte)'P', (byte)'T', (byte)'1' };
        // The score falls by this much for each grey level of mean difference between blocks.
        const int PointsPerLevel = 25;

        static readonly object Sync = new object();
        static readonly Dictionary<IntPtr, Dictionary<int, byte[]>> Dbs = new Dictionary<IntPtr, Dictionary<int, byte[]>>();
        static int _nextDb = 100;
        static readonly IntPtr Device = new IntPtr(1);

        static string ScannerFolder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "scanner");

        public static int Init() => zkfperrdef.ZKFP_ERR_OK;

        public static int Terminate()
        {
            lock (Sync) Dbs.Clear();
            return zkfperrdef.ZKFP_ERR_OK;
        }

        public static int GetDeviceCount() => Directory.Exists(ScannerFolder) ? 1 : 0;

        public static IntPtr OpenDevice(int index) =>
            index >= 0 && index < GetDeviceCount() ? Device : IntPtr.Zero;

        public static int CloseDevice(IntPtr devHandle) =>
            devHandle == Device ? zkfperrdef.ZKFP_ERR_OK : zkfperrdef.ZKFP_ERR_INVALID_HANDLE;

        public static IntPtr DBInit()
        {
            lock (Sync)
            {
                var handle = new IntPtr(_nextDb++);
                Dbs[handle] = new Dictionary<int, byte[]>();
                return handle;
            }
        }

        public static int DBFree(IntPtr dbHandle)
        {
            lock (Sync) return Dbs.Remove(dbHandle) ? zkfperrdef.ZKFP_ERR_OK : zkfperrdef.ZKFP_ERR_INVALID_HANDLE;
        }

        /// <summary>Code 1 is the image width, code 2 the height, as 4-byte little-endian ints.</summary>
        public static int GetParameters(IntPtr devHandle, int code, byte[] paramValue, ref int size)
        {
            if (devHandle != Device) return zkfperrdef.ZKFP_ERR_INVALID_HANDLE;
            int value;
            if (code == 1) value = ImageWidth;
            else if (code == 2) value = ImageHeight;
            else return zkfperrdef.ZKFP_ERR_FAIL;
            if (paramValue == null || paramValue.Length < 4 || size < 4) return zkfperrdef.ZKFP_ERR_FAIL;
            BitConverter.GetBytes(value).CopyTo(paramValue, 0);
            size = 4;
            return zkfperrdef.ZKFP_ERR_OK;
        }

        public static bool ByteArray2Int(byte[] buf, ref int value)
        {
            if (buf == null || buf.Length < 4) return false;
            value = BitConverter.ToInt32(buf, 0);
            return true;
        }

        /// <summary>
        /// Takes the oldest file in the scanner folder as the pressed finger: its bytes become the
        /// image, and the template is computed from that image.
        /// </summary>
        public static int AcquireFingerprint(IntPtr devHandle, byte[] imgBuffer, byte[] template, ref int size)
        {
            if (devHandle != Device || !Directory.Exists(ScannerFolder)) return zkfperrdef.ZKFP_ERR_INVALID_HANDLE;
            var press = new DirectoryInfo(ScannerFolder).GetFiles()
                .OrderBy(f => f.LastWriteTimeUtc).ThenBy(f => f.Name).FirstOrDefault();
            if (press == null) return zkfperrdef.ZKFP_ERR_CAPTURE;

            byte[] raw;
            try
            {
                raw = File.ReadAllBytes(press.FullName);
                File.Delete(press.FullName);
            }
            catch (IOException) { return zkfperrdef.ZKFP_ERR_CAPTURE; }

            var image = new byte[ImageWidth * ImageHeight];
            Array.Copy(raw, image, Math.Min(raw.Length, image.Length));
            if (imgBuffer != null) Array.Copy(image, imgBuffer, Math.Min(image.Length, imgBuffer.Length));

            byte[] computed = ToTemplate(BlockMeans(image));
            if (template == null || template.Length < computed.Length || size < computed.Length) return zkfperrdef.ZKFP_ERR_FAIL;
            Array.Copy(computed, template, computed.Length);
            size = computed.Length;
            return zkfperrdef.ZKFP_ERR_OK;
        }

        public static int DBAdd(IntPtr dbHandle, int fid, byte[] template)
        {
            if (Parse(template) == null) return zkfperrdef.ZKFP_ERR_INVALID_TEMPLATE;
            lock (Sync)
            {
                if (!Dbs.TryGetValue(dbHandle, out var db)) return zkfperrdef.ZKFP_ERR_INVALID_HANDLE;
                db[fid] = (byte[])template.Clone();
                return zkfperrdef.ZKFP_ERR_OK;
            }
        }

        public static int DBDel(IntPtr dbHandle, int fid)
        {
            lock (Sync)
            {
                if (!Dbs.TryGetValue(dbHandle, out var db)) return zkfperrdef.ZKFP_ERR_INVALID_HANDLE;
                return db.Remove(fid) ? zkfperrdef.ZKFP_ERR_OK : zkfperrdef.ZKFP_ERR_NOT_FOUND;
            }
        }

        /// <summary>0 to 1000: 1000 for the same image, 0 once the images differ visibly.</summary>
        public static int DBMatch(IntPtr dbHandle, byte[] template1, byte[] template2)
        {
            float[] a = Parse(template1), b = Parse(template2);
            if (a == null || b == null) return 0;
            double meanDiff = a.Zip(b, (x, y) => Math.Abs(x - y)).Average();
            return Math.Max(0, (int)Math.Round(1000 - meanDiff * PointsPerLevel));
        }

        /// <summary>The stored id with the best score above 0.</summary>
        public static int DBIdentify(IntPtr dbHandle, byte[] template, ref int fid, ref int score)
        {
            if (Parse(template) == null) return zkfperrdef.ZKFP_ERR_INVALID_TEMPLATE;
            KeyValuePair<int, byte[]>[] stored;
            lock (Sync)
            {
                if (!Dbs.TryGetValue(dbHandle, out var db)) return zkfperrdef.ZKFP_ERR_INVALID_HANDLE;
                stored = db.ToArray();
            }
            int bestId = 0, bestScore = 0;
            foreach (var entry in stored)
            {
                int s = DBMatch(dbHandle, template, entry.Value);
                if (s > bestScore) { bestScore = s; bestId = entry.Key; }
            }
            if (bestScore <= 0) return zkfperrdef.ZKFP_ERR_NOT_FOUND;
            fid = bestId;
            score = bestScore;
            return zkfperrdef.ZKFP_ERR_OK;
        }

        /// <summary>One template whose block means are the average of the three.</summary>
        public static int DBMerge(IntPtr dbHandle, byte[] temp1, byte[] temp2, byte[] temp3, byte[] regTemp, ref int regTempLen)
        {
            float[] a = Parse(temp1), b = Parse(temp2), c = Parse(temp3);
            if (a == null || b == null || c == null) return zkfperrdef.ZKFP_ERR_INVALID_TEMPLATE;
            var means = new float[Cells];
            for (int i = 0; i < Cells; i++) means[i] = (a[i] + b[i] + c[i]) / 3f;
            byte[] merged = ToTemplate(means);
            if (regTemp == null || regTemp.Length < merged.Length || regTempLen < merged.Length) return zkfperrdef.ZKFP_ERR_FAIL;
            Array.Copy(merged, regTemp, merged.Length);
            regTempLen = merged.Length;
            return zkfperrdef.ZKFP_ERR_OK;
        }

        static float[] BlockMeans(byte[] image)
        {
            var sums = new double[Cells];
            var counts = new int[Cells];
            for (int y = 0; y < ImageHeight; y++)
                for (int x = 0; x < ImageWidth; x++)
                {
                    int cell = (y * Grid / ImageHeight) * Grid + x * Grid / ImageWidth;
                    sums[cell] += image[y * ImageWidth + x];
                    counts[cell]++;
                }
            return sums.Select((s, i) => (float)(s / counts[i])).ToArray();
        }

        static byte[] ToTemplate(float[] means)
        {
            var t = new byte[Magic.Length + Cells * 4];
            Magic.CopyTo(t, 0);
            for (int i = 0; i < Cells; i++) BitConverter.GetBytes(means[i]).CopyTo(t, Magic.Length + i * 4);
            return t;
        }

        static float[] Parse(byte[] template)
        {
            if (template == null || template.Length < Magic.Length + Cells * 4) return null;
            for (int i = 0; i < Magic.Length; i++) if (template[i] != Magic[i]) return null;
            var means = new float[Cells];
            for (int i = 0; i < Cells; i++) means[i] = BitConverter.ToSingle(template, Magic.Length + i * 4);
            return means;
        }
    }
}

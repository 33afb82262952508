/*
 * Wraps the zkfp2 SDK for one fingerprint reader. Initialize opens the first device and an
 * in-memory template database, reads the image size and allocates FPBuffer. StartScanning starts a
 * background loop that acquires into FPBuffer and CapTmp, identifies each capture against the
 * database, and raises events on that background thread. Cleanup stops the loop, then frees both
 * handles. GetUserThreshold derives a per-user minimum score from stored baselines and low-quality
 * marks, and this class never applies it itself.
 */
using libzkfpcsharp;
using System;
using System.Collections.Generic;
using System.Threading;

namespace EVVOLIX.Services
{
    public class FingerprintService
    {
        public const int TEMPLATE_SIZE = 2048;

        public IntPtr DeviceHandle = IntPtr.Zero;
        public IntPtr DbHandle = IntPtr.Zero;
        public int ImgWidth = 0;
        public int ImgHeight = 0;

        private Thread _captureThread = null;
        private bool _isTimeToDie = false;

        /// <summary>
        /// CapTmp and FPBuffer are overwritten by the capture thread on every successful acquire,
        /// and event handlers read them from that same thread.
        /// </summary>
        public byte[] CapTmp = new byte[TEMPLATE_SIZE];
        /// <summary>
        /// Passed by ref: it is set to the buffer capacity before each acquire and afterwards holds
        /// the captured template's length.
        /// </summary>
        public int cbCapTmp = TEMPLATE_SIZE;
        public byte[] FPBuffer;

        public Dictionary<int, int> UserScoreBaselines = new Dictionary<int, int>();
        /// <summary>
        /// A later call for the same user replaces the earlier baseline.
        /// </summary>
        public void SetUserBaseline(int userId, int score) => UserScoreBaselines[userId] = score;

        private HashSet<int> _lowQualityUsers = new HashSet<int>();

        public void MarkLowQuality(int userId) => _lowQualityUsers.Add(userId);
        public bool IsLowQuality(int userId) => _lowQualityUsers.Contains(userId);

        /// <summary>
        /// With baseline 800 the threshold is 650, or 500 if the user is marked low. With baseline
        /// 600 it is max(450, 500) = 500, or max(350, 300) = 350 if low. With no baseline it is
        /// 500, or 300 if low.
        /// </summary>
        public int GetUserThreshold(int userId)
        {
            bool isLow = _lowQualityUsers.Contains(userId);

            if (UserScoreBaselines.TryGetValue(userId, out int baseline))
            {
                int threshold = Math.Max(baseline - 150, 500);
                return isLow ? Math.Max(threshold - 150, 300) : threshold;
            }
            return isLow ? 300 : 500;
        }

        /// <summary>
        /// All three events fire on the capture thread, so UI handlers must marshal to their own
        /// thread.
        /// </summary>
        public event Action OnFingerCaptured;
        public event Action<int, int> OnFingerMatched;
        public event Action OnNoMatch;

        public bool Initialize(out string message)
        {
            // Always terminate first — wipes any stale handles from a previous
            // session so initialization starts clean.
            zkfp2.Terminate();

            int ret = zkfp2.Init();
            if (ret != zkfperrdef.ZKFP_ERR_OK)
            { message = $"Init failed. Error code: {ret}"; return false; }

            int deviceCount = zkfp2.GetDeviceCount();
            if (deviceCount <= 0)
            { zkfp2.Terminate(); message = "No device connected!"; return false; }

            // Only device index 0 is opened, whatever the count.
            DeviceHandle = zkfp2.OpenDevice(0);
            if (DeviceHandle == IntPtr.Zero)
            { zkfp2.Terminate(); message = "OpenDevice failed."; return false; }

            DbHandle = zkfp2.DBInit();
            if (DbHandle == IntPtr.Zero)
            {
                message = "DBInit failed.";
                zkfp2.CloseDevice(DeviceHandle);
                DeviceHandle = IntPtr.Zero;
                return false;
            }

            byte[] paramValue = new byte[4];
            int size = 4;
            // Parameter 1 fills ImgWidth and parameter 2 fills ImgHeight. size is reset before the
            // second read because the call may change it.
            zkfp2.GetParameters(DeviceHandle, 1, paramValue, ref size);
            zkfp2.ByteArray2Int(paramValue, ref ImgWidth);
            size = 4;
            zkfp2.GetParameters(DeviceHandle, 2, paramValue, ref size);
            zkfp2.ByteArray2Int(paramValue, ref ImgHeight);
            // The buffer is sized width*height, which is the layout ImageHelper.ConvertToBitmap
            // expects.
            FPBuffer = new byte[ImgWidth * ImgHeight];

            message = $"Device ready. ({deviceCount} device(s), {ImgWidth}x{ImgHeight})";
            return true;
        }

        public void StartScanning()
        {
            // A second call while the loop is running does nothing.
            if (_captureThread != null) return;
            _isTimeToDie = false;
            _captureThread = new Thread(DoCapture);
            _captureThread.IsBackground = true;
            _captureThread.Start();
        }

        public void StopScanning()
        {
            _isTimeToDie = true;
            // The loop checks the flag only between iterations, so Join waits for the current
            // acquire and its event handlers to finish.
            Thread.Sleep(1000);
            if (_captureThread != null)
            { _captureThread.Join(); _captureThread = null; }
        }

        private void DoCapture()
        {
            while (!_isTimeToDie)
            {
                cbCapTmp = TEMPLATE_SIZE;

                int ret = zkfp2.AcquireFingerprint(DeviceHandle, FPBuffer, CapTmp, ref cbCapTmp);
                if (ret == zkfperrdef.ZKFP_ERR_OK)
                {
                    OnFingerCaptured?.Invoke();
                    int fid = 0;
                    int score = 0;
                    // fid is the user id passed to AddTemplate for the best match.
                    int retVal = zkfp2.DBIdentify(DbHandle, CapTmp, ref fid, ref score);
                    if (retVal == zkfperrdef.ZKFP_ERR_OK)
                        OnFingerMatched?.Invoke(fid, score);
                    else
                        OnNoMatch?.Invoke();
                }
                // Polls every 200 ms, and also pauses after an acquire that returned no
                // fingerprint.
                Thread.Sleep(200);
            }
        }

        public bool Merge(byte[] t1, byte[] t2, byte[] t3, byte[] merged, ref int mergedSize)
        {
            // Combines three captures of one finger into merged. mergedSize goes in as the
            // capacity and comes back as the length.
            int ret = zkfp2.DBMerge(DbHandle, t1, t2, t3, merged, ref mergedSize);
            return ret == zkfperrdef.ZKFP_ERR_OK;
        }

        public bool AddTemplate(int userId, byte[] template)
        {
            int ret = zkfp2.DBAdd(DbHandle, userId, template);
            return ret == zkfperrdef.ZKFP_ERR_OK;
        }

        public bool Identify(byte[] templateBuffer, ref int fid, ref int score)
        {
            int ret = zkfp2.DBIdentify(DbHandle, templateBuffer, ref fid, ref score);
            return ret == zkfperrdef.ZKFP_ERR_OK;
        }

        /// <summary>
        /// Compares two templates directly using the SDK's DBMatch
        /// and returns the match score.
        /// </summary>
        public int DBMatch(byte[] t1, byte[] t2)
        {
            // Returns the SDK's score itself, not an error code.
            return zkfp2.DBMatch(DbHandle, t1, t2);
        }

        public void Cleanup()
        {
            // The capture thread is stopped first so that it does not use the handles while they
            // are freed.
            StopScanning();
            if (DbHandle != IntPtr.Zero) { zkfp2.DBFree(DbHandle); DbHandle = IntPtr.Zero; }
            if (DeviceHandle != IntPtr.Zero) { zkfp2.CloseDevice(DeviceHandle); DeviceHandle = IntPtr.Zero; }
            zkfp2.Terminate();  // always — wipes any stale/leaked state
        }
        public bool RemoveTemplate(int userId)
        {
            // Returns false without calling the SDK when the database is not open.
            if (DbHandle == IntPtr.Zero) return false;
            int ret = zkfp2.DBDel(DbHandle, userId);
            return ret == zkfperrdef.ZKFP_ERR_OK;
        }

    }
}

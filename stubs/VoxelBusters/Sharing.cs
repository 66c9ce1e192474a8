// Stand-in for VoxelBusters Native Plugins' Sharing and ShareSheet (plug-in; not rebuilt): the share sheet is logged and closes at once.
using System;

namespace VoxelBusters.NativePlugins
{
    public class Sharing
    {
        public void ShowView(ShareSheet _shareSheet, Action<eShareResult> _onCompletion)
        {
            UnityEngine.Debug.Log("[NativePlugins] Sharing: share sheet text=\"" + _shareSheet?.Text + "\" url=" + _shareSheet?.URL
                                  + " screenshot=" + (_shareSheet != null && _shareSheet.HasScreenShot));
            _onCompletion?.Invoke(eShareResult.CLOSED);
        }
    }

    public class ShareSheet
    {
        public string Text { get; set; }
        public string URL { get; set; }
        internal bool HasScreenShot { get; private set; }

        public void AttachScreenShot() { HasScreenShot = true; }
    }

    public enum eShareResult { CLOSED }
}

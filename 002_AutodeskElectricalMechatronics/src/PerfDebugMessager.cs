/*
 * Times a using block and, when perf logging is on, writes the message type and the elapsed time
 * to the active document's command line on Dispose. Whether to time is decided once in the
 * constructor: with logging off no stopwatch exists and Dispose writes nothing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

using System.Windows.Forms;

namespace Autodesk.Electrical.Mechatronics
{
    public class PerfDebugMessager : IDisposable
    {
        private Stopwatch _stopWatch;

        private PerfMessageType _messageType;

        /// <summary>
        /// A null stopwatch is what tells Dispose to stay silent.
        /// </summary>
        public PerfDebugMessager(PerfMessageType typeString)
        {
            if (!EMXDataCmdManager.IsPerfLogOutput())
            {
                _stopWatch = null;
                return;
            }

            if (_stopWatch == null)
            {
                _stopWatch = new Stopwatch();
            }

            _messageType = typeString;
            _stopWatch.Start();
        }
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_stopWatch == null)
                {
                    return;
                }

                _stopWatch.Stop();
                TimeSpan elapsetTime = _stopWatch.Elapsed;

                string timeMessage = string.Empty;

                // The largest non-zero unit picks the format. For example, 75.2 s has Minutes 1
                // and prints 01(m)15(s)200(ms), while 4.05 s prints 04(s)050(ms).
                if (elapsetTime.Hours > 0)
                {
                    timeMessage = string.Format("{0:00}(h){1:00}(m){2:00}(s){3:000}(ms)", elapsetTime.Hours, elapsetTime.Minutes, elapsetTime.Seconds, elapsetTime.Milliseconds);
                }
                else if (elapsetTime.Minutes > 0)
                {
                    timeMessage = string.Format("{0:00}(m){1:00}(s){2:000}(ms)", elapsetTime.Minutes, elapsetTime.Seconds, elapsetTime.Milliseconds);
                }
                else
                {
                    timeMessage = string.Format("{0:00}(s){1:000}(ms)", elapsetTime.Seconds, elapsetTime.Milliseconds);
                }

                // Nothing is written when no document is active, though the timing is still
                // dropped.
                if (null != Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument)
                {
                    Autodesk.AutoCAD.EditorInput.Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
                    if (ed != null)
                    {
                        ed.WriteMessage("\n" + _messageType.ToString() + ": " + timeMessage + "\n");
                    }
                }

                // Dropping the stopwatch makes a second Dispose write nothing.
                _stopWatch = null;
            }
        }
    }
}

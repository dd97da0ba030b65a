/*
 * Switches a WinForms control to the wait cursor while an instance lives and restores its earlier
 * cursor on Dispose, which suits a using block around slow work.
 */
using System;
using System.Windows.Forms;

namespace QuadaVia.SecondChance.Arsenal.Ammo
{
    public class WaitCursorChanger : IDisposable
    {
        private Control control;
        private Cursor oldCursor;
        private bool disposed;

        public WaitCursorChanger(Control control)
        {
            if (control == null)
                throw new ArgumentNullException("control");

            this.control = control;
            this.oldCursor = control.Cursor;

            control.Cursor = Cursors.WaitCursor;
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                control.Cursor = oldCursor;
            }
        }

        /// <summary>
        /// The disposed flag means repeat calls do nothing, so the cursor is restored only once.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                Dispose(true);

                disposed = true;

                GC.SuppressFinalize(this);
            }
        }
    }
}

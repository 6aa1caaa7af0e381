// Provisional: a compiling class with the members its callers use; its issue completes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public class frm_abmFormasDePago : frm_abmBase
    {
        private static frm_abmFormasDePago frm;
        public static frm_abmFormasDePago AbrirForm() { if (frm == null || frm.IsDisposed) frm = new frm_abmFormasDePago(); frm.Focus(); return frm; }
    }
}

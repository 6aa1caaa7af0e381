// Provisional: a compiling class with the members its callers use; its issue completes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public class frm_abmPermisos : Form
    {
        private static frm_abmPermisos frm;
        public static frm_abmPermisos AbrirForm() { if (frm == null || frm.IsDisposed) frm = new frm_abmPermisos(); frm.Focus(); return frm; }
    }
}

// Provisional: a compiling class with the members its callers use; its issue completes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public class frm_abmEstados : Form
    {
        private static frm_abmEstados frm;
        public static frm_abmEstados AbrirForm() { if (frm == null || frm.IsDisposed) frm = new frm_abmEstados(); frm.Focus(); return frm; }
    }
}

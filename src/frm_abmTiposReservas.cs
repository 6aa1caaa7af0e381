// Provisional: a compiling class with the members its callers use; its issue completes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public class frm_abmTiposReservas : Form
    {
        private static frm_abmTiposReservas frm;
        public static frm_abmTiposReservas AbrirForm() { if (frm == null || frm.IsDisposed) frm = new frm_abmTiposReservas(); frm.Focus(); return frm; }
    }
}

// Provisional: a compiling class with the members its callers use; its issue completes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public class frm_abmBancos : Form
    {
        private static frm_abmBancos frm;
        public static frm_abmBancos AbrirForm() { if (frm == null || frm.IsDisposed) frm = new frm_abmBancos(); frm.Focus(); return frm; }
    }
}

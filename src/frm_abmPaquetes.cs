// Provisional: a compiling class with the members its callers use; its issue completes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public class frm_abmPaquetes : Form
    {
        private static frm_abmPaquetes frm;
        public static frm_abmPaquetes AbrirForm() { if (frm == null || frm.IsDisposed) frm = new frm_abmPaquetes(); frm.Focus(); return frm; }
    }
}

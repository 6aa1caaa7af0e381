// Provisional: a compiling class with the members its callers use; its issue completes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public class frm_abmContratos : Form
    {
        private static frm_abmContratos frm;
        public static frm_abmContratos AbrirForm() { if (frm == null || frm.IsDisposed) frm = new frm_abmContratos(); frm.Focus(); return frm; }
    }
}

// Provisional: a compiling class with the members its callers use; its issue completes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public class frm_abmArticulos : Form
    {
        private static frm_abmArticulos frm;
        public static frm_abmArticulos AbrirForm() { if (frm == null || frm.IsDisposed) frm = new frm_abmArticulos(); frm.Focus(); return frm; }
    }
}

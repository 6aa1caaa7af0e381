// Provisional: a compiling class with the members its callers use; its issue completes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public class frm_abmOrigenes : Form
    {
        private static frm_abmOrigenes frm;
        public static frm_abmOrigenes AbrirForm(bool soloSeleccion) { if (frm == null || frm.IsDisposed) frm = new frm_abmOrigenes(); frm.Focus(); return frm; }
    }
}

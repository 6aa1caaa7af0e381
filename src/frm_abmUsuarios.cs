// Provisional: a compiling class with the members its callers use; its issue completes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public class frm_abmUsuarios : Form
    {
        private static frm_abmUsuarios frm;
        public static frm_abmUsuarios AbrirForm() { if (frm == null || frm.IsDisposed) frm = new frm_abmUsuarios(); frm.Focus(); return frm; }
        public frm_abmUsuarios() { }
        public frm_abmUsuarios(bool primeraVez) { }
    }
}

// Provisional: a compiling class with the members its callers use; its issue completes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public class frm_asignacionesExternas : Form
    {
        public frm_asignacionesExternas(DateTime fecha) { }
        public bool Imprimir { get; private set; }
        public List<object> Lista { get; private set; }
    }
}

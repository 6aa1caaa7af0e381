// Provisional: a compiling class with the members its callers use; its issue completes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public class frm_incluirAdicional : Form
    {
        public frm_incluirAdicional(cEstadia estadia, cReserva reserva) { }
        public frm_incluirAdicional(cTipoLugar tipo, cReserva reserva, string centro) { }
        public cEstadia oItemAdicional { get; private set; }
    }
}

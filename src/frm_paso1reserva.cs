// Provisional: a compiling class with the members its callers use; its issue completes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public class frm_paso1reserva : Form
    {
        public cReserva Reserva { get; private set; }
        public cCliente Cliente { get; private set; }
        public cCliente ClienteNuevo { get; private set; }
        public cUsuario UsuarioMail { get; private set; }
    }
}

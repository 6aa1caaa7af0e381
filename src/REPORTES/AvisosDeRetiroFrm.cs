// Provisional: a compiling class with the members its callers use; its issue completes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CLASES;

namespace REPORTES
{
    public class AvisosDeRetiroFrm : Form
    {
        public AvisosDeRetiroFrm(DateTime fecha, cTipoLugar tipo) { }
    }
}

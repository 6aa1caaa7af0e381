// Provisional: a compiling class with the members its callers use; its issue completes it.
using CLASES;

namespace ObnoRen
{
    public class frm_opePago : frm_opeBase
    {
        public frm_opePago(cEstadia estadia) { }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    public class ctrlNotas
    {
        public ctrlNotas()
        {
        }
    }
}

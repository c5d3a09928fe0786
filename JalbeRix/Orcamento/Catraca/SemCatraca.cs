/*
 * iCatraca that does nothing: Bloquear and Liberar ignore the comandas, so no turnstile is driven.
 */
using System.Collections.Generic;

namespace JalbeRix.Orcamento.Catraca
{
    public class SemCatraca : iCatraca
    {
        public void Bloquear(List<string> comandas)
        {
        }

        public void Liberar(List<string> comandas)
        {
        }
    }
}

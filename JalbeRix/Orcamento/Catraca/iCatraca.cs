using System.Collections.Generic;

namespace JalbeRix.Orcamento.Catraca
{
    /// <summary>
    /// Turnstile driver: the point of sale picks one and hands it the tabs to block or release.
    /// </summary>
    public interface iCatraca
    {
        void Bloquear(List<string> comandas);
        void Liberar(List<string> comandas);
    }
}
